/*
 * Shows a task window where tasks whose rewards are ready can be claimed. Init keeps one unclaimed
 * task per type, puts the claimable ones first, and passes their ids to listView. The display
 * callback then reads each task back from TaskManager by id. Claiming a reward or the share
 * callback runs Init again to rebuild the list, and isClose guards the back key as in the other
 * panels.
 */
using UnityEngine;
using System.Collections.Generic;
public class Panel_Task : Panel_TaskBase
{
	static Panel_Task _inst;
	bool isClose = false;
	/// <summary>
	/// Rebuilt by each Init; holds at most one task per type.
	/// </summary>
	List<Task> tasklist = new List<Task>();

	static string UIPath { get { return "Page_Task"; } }
	public static Panel_Task inst
	{
		get
		{
			if (_inst == null)
			{
				var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
				_inst = obj.AddComponent<Panel_Task>();
			}

			return _inst;
		}
	}

	protected override void DoInit()
	{
		base.DoInit();

		if (UIUtils.CanClose)
		{
			Shadow.OnClick = (GameObject go) =>
			{
				isClose = true;
				UIUtils.CloseWindows(Tp, this, Shadow2, null);
			};
		}

		Close.OnClick = (GameObject go) =>
		{
			isClose = true;
			UIUtils.CloseWindows(Tp, this, Shadow2, null);
		};

		// Runs for a list item to cache its child widgets under string keys that the display
		// callback reads back.
		listView.OnInitItemEvent = (ListItem it) =>
		{
			it.AddCustomObj("desc", it.transform.Find("desc").GetComponent<UILabel>());
			it.AddCustomObj("descLan", it.transform.Find("desc").GetComponent<LanguageComponent>());
			it.AddCustomObj("type", it.transform.Find("type").GetComponent<UISprite>());
			it.AddCustomObj("award", it.transform.Find("award").GetComponent<UILabel>());
			it.AddCustomObj("claim", it.transform.Find("claim").GetComponent<ButtonState>());
			it.AddCustomObj("lan", it.transform.Find("claim/Label").GetComponent<LanguageComponent>());
			it.AddCustomObj("lanLabel", it.transform.Find("claim/Label").GetComponent<UILabel>());
			it.AddCustomObj("total", it.transform.Find("total/bg").GetComponent<UISprite>());
			it.AddCustomObj("totalLabel", it.transform.Find("total/Label").GetComponent<UILabel>());
		};

		listView.OnDisplayItemEvent = (ListItem it, object obj) =>
		{
			int i = obj.TransformObj<int>();
			// The item is named after the task id, so the claim handler can get the id back from
			// the button's parent name.
			it.name = i.ToString();
			SetText(it.GetCustomObj<UILabel>("desc"), SingerObject<TaskManager>.inst.GetDesc(SingerObject<TaskManager>.inst.tasks[i]));
			SetText(it.GetCustomObj<UILabel>("totalLabel"), SingerObject<TaskManager>.inst.GetTypeValue(SingerObject<TaskManager>.inst.tasks[i].type) + "/" + SingerObject<TaskManager>.inst.tasks[i].value);
			// Progress is current divided by target as a float: a type value of 3 against a target
			// of 10 shows "3/10" and a fill of 0.3.
			it.GetCustomObj<UISprite>("total").fillAmount = SingerObject<TaskManager>.inst.GetTypeValue(SingerObject<TaskManager>.inst.tasks[i].type) / (float)SingerObject<TaskManager>.inst.tasks[i].value;
			SetText(it.GetCustomObj<UILabel>("award"), "x" + SingerObject<TaskManager>.inst.tasks[i].rewardCount);
			SetSprite(it.GetCustomObj<UISprite>("type"), SingerObject<TaskManager>.inst.tasks[i].rewardId.ToString());

			if (SingerObject<TaskManager>.inst.CanGetAward(SingerObject<TaskManager>.inst.tasks[i]))
			{
				it.GetCustomObj<ButtonState>("claim").gameObject.SetActive(true);
				SetText(it.GetCustomObj<UILabel>("lanLabel"), SingerObject<LanguageManager>.inst.GetTxt(it.GetCustomObj<LanguageComponent>("lan").key));
				// Reassigned each time the item is displayed; it reads the id from the parent's
				// name at click time instead of capturing i.
				it.GetCustomObj<ButtonState>("claim").OnClick = (GameObject go) =>
				{
					SingerObject<TaskManager>.inst.GetTaskAward(SingerObject<TaskManager>.inst.tasks[int.Parse(go.transform.parent.name)]);
					// Rebuilds the list so the claimed task drops out and the next task of its
					// type can appear.
					Init();
				};
			}
			else
			{
				it.GetCustomObj<ButtonState>("claim").gameObject.SetActive(false);
			}
		};
	}

	protected override void DoShow()
	{
		AdsManager.Instance.onShowBanner();

		isClose = false;
		UIUtils.OpenWindows(Tp, this, Shadow2, null, true);

		SetText(Title.gameObject.GetComponent<UILabel>(), (SingerObject<LanguageManager>.inst.GetTxt(Title.key)));

		Init();
	}

	protected override void ReLoad()
	{
		SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
	}

	void Init()
	{
		List<int> ListDateSource = new List<int>();
		tasklist = new List<Task>();
		// Reads tasks by keys 1 to Count and skips those whose reward was already taken.
		for (int n = 1; n <= SingerObject<TaskManager>.inst.tasks.Count; n++)
		{
			if (!SingerObject<TaskManager>.inst.IsGetAward(SingerObject<TaskManager>.inst.tasks[n]))
				CheckTask(SingerObject<TaskManager>.inst.tasks[n]);
		}

		for (int n = 0; n < tasklist.Count; n++)
		{
			// Claimable tasks are inserted at the front. With claimable ids 4 then 7 and an
			// unclaimable id 2, the order becomes 7, 4, 2.
			if (SingerObject<TaskManager>.inst.CanGetAward(tasklist[n]))
				ListDateSource.Insert(0, tasklist[n].id);
			else
				ListDateSource.Add(tasklist[n].id);
		}

		listView.SetData(ListDateSource);
		// Switching the list object off and on runs Unity's disable and enable callbacks on it and
		// its children.
		listView.gameObject.SetActive(false);
		listView.gameObject.SetActive(true);
	}

	/// <summary>
	/// Keeps one task per type, the one with the smaller target. With targets 10 then 50 for one
	/// type, 10 stays; with 50 then 10, 50 is removed and 10 added at the end. With equal targets,
	/// the later task replaces the earlier one.
	/// </summary>
	void CheckTask(Task _task)
	{
		for (int i  = 0; i < tasklist.Count; i++)
		{
			if (tasklist[i].type == _task.type)
			{
				if(tasklist[i].value < _task.value)
					return;

				tasklist.RemoveAt(i);
				tasklist.Add(_task);
				return;
			}
		}

		tasklist.Add(_task);
	}

	/// <summary>
	/// 后退键关闭
	/// </summary>
	public override void DoPauseKey()
	{
		if (!isClose)
		{
			isClose = true;
			UIUtils.CloseWindows(Tp, this, Shadow2, null);
		}
	}

	protected override void DoHide()
	{
		base.DoHide();

		SDKManager.Instance.Banner(false);
	}

	public void FBCallBack()
	{
		// The FB cache flag makes this reward one-time. The first call grants the diamonds from
		// the first settings entry, saves FB_Share, hides the share item and rebuilds the list;
		// later calls do nothing.
		if (Cache.instance.FB == 0)
		{
			Cache.instance.FB = 1;
			UI_GetMoney.inst.SetDataAndShow(GameSettingInfoList.inst.list[0].shareDiamonsd.ToString(), SLongMoneyMgr.MoneyType.Diamond);
			PlayerPrefs.SetInt("FB_Share", 1);
			ShareTaskItem.gameObject.SetActive(false);
			Init();
		}
	}
}

public class Panel_TaskBase : Window
{
	public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenPosition Tp;
	public  LanguageComponent Title;
	public ButtonState Close;
	public  ListView listView;
	public  GameObject Container;
	public ListItem ShareTaskItem;

	protected override void DoInit()
	{
		Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2 = transform.Find("Shadow2").gameObject;
		Tp = transform.Find("GameObject").GetComponent<TweenPosition>();
		Title = transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
		Close = transform.Find("GameObject/BG/Sprite/Close").GetComponent<ButtonState>();
		listView = transform.Find("GameObject/listView").GetComponent<ListView>();
		Container = transform.Find("GameObject/Container").gameObject;

		// Takes the first ListItem found under the page, inactive ones included.
		ShareTaskItem = gameObject.GetComponentInChildren<ListItem>(true);
	}

}
