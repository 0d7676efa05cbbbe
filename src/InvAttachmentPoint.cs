/*
 * Marks a spot on a model for an equipment slot and keeps one spawned instance of a prefab there.
 * It replaces that instance when a different prefab is attached.
 */
using UnityEngine;

/// <summary>
/// This script is meant to be used with the ItemBonusSpawning scene
/// to show off the effect of equipping items. In your own project
/// you would probably have a more elaborate attachment mechanism.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again does nothing and returns the existing child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Passing null removes the current child without spawning a new one.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation);
				Transform c = mChild.transform;
				c.parent = t;
				// Resetting the local values after parenting places the child exactly at the
				// point, aligned with it and at the parent's scale.
				c.localPosition = Vector3.zero;
				c.localRotation = Quaternion.identity;
				c.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
