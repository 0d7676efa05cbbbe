// Stand-in for the NGUI interface kit's example inventory: InvBaseItem, InvGameItem, InvDatabase, InvEquipment.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Head, Hands, Feet }

	public int id16;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Q0, Q1, Q2, Q3, Q4, Q5, Q6, Q7, Q8, Q9, Q10, Q11 }

	public Quality quality;
	public int itemLevel = 1;
	public InvBaseItem baseItem;

	public InvGameItem(int id, InvBaseItem bi)
	{
		baseItem = bi;
	}
}

/// <summary>A list of base items; list holds the databases in the scene.</summary>
public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return Object.FindObjectsOfType<InvDatabase>(); } }

	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem it in db.items)
				if (it.id16 == id) return it;
		return null;
	}
}

/// <summary>One item a slot; equipping replaces and returns the slot's previous item.</summary>
public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return null;
		InvGameItem prev;
		mItems.TryGetValue(item.baseItem.slot, out prev);
		mItems[item.baseItem.slot] = item;
		return prev;
	}
}
