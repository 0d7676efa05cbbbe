/*
 * At start, builds an item for each listed ID with random quality and level and equips it on this
 * object's InvEquipment, adding that component if it is absent. Then the script removes itself.
 */
using UnityEngine;

/// <summary>
/// Example script that randomly equips items designated by the provided IDs.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			// Creating the component when it is missing means resolved items always have somewhere
			// to go.
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();
			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					// The integer overload of Random.Range excludes its upper bound, so quality is
					// 0 through 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// This runs even when nothing was equipped, so the component does its work exactly once.
		Destroy(this);
	}
}
