/*
 * When clicked, picks a random item from the first item database, gives it a random quality and
 * level, and equips it on the assigned equipment.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to randomly equip an item using the equipment system. The code is different since the item is not a spell.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick()
	{
		if (equipment == null) return;
		// Only the first database in the list is consulted.
		InvDatabase db = InvDatabase.list[0];
		if (db.items.Count == 0) return;
		int maxQuality = 12;

		// Select a random item
		int index = Random.Range(0, db.items.Count);
		InvBaseItem baseItem = db.items[index];

		// The position in the database is what is passed as the item's ID.
		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
