/*
 * When a dragged icon is released over an object carrying ExampleDragDropSurface, spawns the
 * prefab as a child of that surface at the hit point and destroys the icon. Any other release
 * falls back to the base drag-drop behaviour.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to detect a surface below the dragged object.
/// If the surface is not found, this script does nothing. Add this script
/// to a clone of the widget you want to be draggable.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Item (Example)")]
public class ExampleDragDropItem : UIDragDropItem
{
	public GameObject prefab;

	protected override void OnDragDropRelease (GameObject surface)
	{
		if (surface != null)
		{
			ExampleDragDropSurface drop = surface.GetComponent<ExampleDragDropSurface>();

			if (drop != null)
			{
				GameObject go = NGUITools.AddChild(drop.gameObject, prefab);
				go.transform.localScale = drop.transform.localScale;
				Transform trans = go.transform;
				// UICamera's last world position is the point the release raycast hit, so the
				// object lands under the cursor.
				trans.position = UICamera.lastWorldPosition;

				if (drop.rotatePlacedObject)
					trans.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f, 0f, 0f);

				// Destroy this icon as it's no longer needed
				NGUITools.Destroy(gameObject);
				// Returning here skips the base handler, because the icon has already been
				// destroyed.
				return;
			}
		}
		base.OnDragDropRelease(surface);
	}
}
