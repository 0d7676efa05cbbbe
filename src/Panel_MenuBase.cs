/*
 * Base for the menu bar that finds its controls by child path under Container when initialised.
 * Each button node supplies both its ButtonState and its UISprite, and the cost label sits under
 * Buy.
 */
using UnityEngine;

public class Panel_MenuBase : Window {
	public ButtonState Task;
	public UISprite TaskSprite;
	public ButtonState Speed;
	public UISprite SpeedSprite;
	public ButtonState Buy;
	public UISprite BuySprite;
	public UILabel Money;
	public ButtonState Shop;
	public UISprite ShopSprite;
	public ButtonState Upgrade;
	public UISprite UpgradeSprite;

	/// <summary>
	/// Panel_Menu calls this before its own DoInit body, which reads these fields, so a renamed or
	/// moved child in the prefab makes the matching Find fail here.
	/// </summary>
	protected override void DoInit ()
	{
		Task = transform.Find("Container/Task").GetComponent<ButtonState>();
		TaskSprite = transform.Find ("Container/Task").GetComponent<UISprite> ();
		Speed = transform.Find("Container/Speed").GetComponent<ButtonState>();
		SpeedSprite = transform.Find ("Container/Speed").GetComponent<UISprite> ();
		Buy = transform.Find("Container/Buy").GetComponent<ButtonState>();
		BuySprite = transform.Find ("Container/Buy").GetComponent<UISprite> ();
		Money = transform.Find ("Container/Buy/Label").GetComponent<UILabel> ();
		Shop = transform.Find("Container/Shop").GetComponent<ButtonState>();
		ShopSprite = transform.Find ("Container/Shop").GetComponent<UISprite> ();
		Upgrade = transform.Find("Container/Upgrade").GetComponent<ButtonState>();
		UpgradeSprite = transform.Find ("Container/Upgrade").GetComponent<UISprite> ();
	}
}
