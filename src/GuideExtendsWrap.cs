/*
 * Carries out tutorial steps read from TableGuide rows. Handle either shows a text hint or pauses
 * or resumes the game. The other static helpers spawn a thing, point the guide at an actor or
 * slide target, close windows down to the game window, or register known windows with GuideMgr.
 * The static handle must be assigned before any step runs, because the helpers dereference it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Guide
{
	public int id;
	public List<TableGuide> steps;
}

public class GuideExtendsWrap {

	private static char[] split = new char[]{ '|' };
	private static string[] ss;

    public static GuideHandler handle;
    
	public const string GameWindowName = "GameWindow";
	public const string GameActorPath = "scene/actor/";

	public static void Handle(GuideType.HandleType ty, GuideMgr manager, TableGuide gStep)
    {
		switch (ty)
        {
			case GuideType.HandleType.GuideTxt:
				// handle_value1 has the form "window|path", and handle_value2 has the form
				// "x|y|textKey". A failed parse leaves 0, so "120|abc|key" places the hint at 120,
				// 0. Fewer parts than are read throws.
				ss = gStep.handle_value1.Split(split);
				GameObject go = handle.GetWindowGo(ss[0], ss[1]);
				if (go != null) {
					ss = gStep.handle_value2.Split(split);
					int _x = 0;
					int _y = 0;
					int.TryParse (ss [0], out _x);
					int.TryParse (ss [1], out _y);
					UI_Guide.inst.ShowGuideTxt (go, _x, _y, SingerObject<LanguageManager>.inst.GetTxt(ss[2]));
					handle.SetGuidingGo(UI_Guide.inst.guideToken.gameObject);
				}
				break;
			case GuideType.HandleType.StopGame:
				// Only "0" pauses; any other value resumes. The step then calls CheckToNext at
				// once, which the text step does not do.
				if (gStep.handle_value1 == "0") {
					SceneProjectEntry.inst.game.Stop ();
				} else {
					SceneProjectEntry.inst.game.Continue ();
				}
				manager.CheckToNext ();				
				break;
		}
	}

	public static bool DropEgg(TableGuide gStep){
		int id;
		if (!int.TryParse (gStep.handle_value1, out id)) id = 1;
		SceneAndIndex ai = SingerObject<GameSceneMgr>.inst.ProduceNewThing (id);
		if (ai != null) {
			// The produced position object goes straight back to its pool; only whether it was
			// produced matters.
			SingerObject<ObjectPoolMgr>.inst.ReturnPool<SceneAndIndex> (ai);
			return true;
		}
		return false;
	}

	public static void DrogToBattle(GuideMgr manager, TableGuide gStep){
        handle.SetGuidingGo(GameWindowName, handle.GetActorPath(gStep.handle_value1));
        UI_Guide.inst.ShowDrag(manager.guildingGo, handle.GetBattleZone(), handle.GetGameWindowGo());
	}

	public static void ReToHome(GuideMgr manager, TableGuide gStep) {
        handle.SetGuidingGo(GameWindowName, handle.GetActorPath(gStep.handle_value1));
        UI_Guide.inst.ShowClick(manager.guildingGo);
	}

	public static void Slide(GuideMgr manager, TableGuide gStep){
        handle.SetGuidingGo(gStep.handle_value1, gStep.handle_value2);
        UI_Guide.inst.ShowSlide(manager.guildingGo);
	}

	public static void UIDrag(GuideMgr manager){
	}

	public static void CloseAllWindow(){
		// Hides the top window repeatedly until GameWindow is on top or no window is left.
		while (!WindowManager.inst.IsWindowTop<GameWindow>() && WindowManager.inst.topWindow != null) {
			WindowManager.inst.topWindow.Hide ();
		}
	}

	public static void AddGuideWindow(string winName){
		Dictionary<string, Window> dic = SingerObject<GuideMgr>.inst.guideWindows;
		if(dic==null){return;}
		// Existing entries are kept, and names outside the listed cases add nothing.
		if(!dic.ContainsKey(winName)){
			switch (winName) {
			case GameWindowName:
				dic [GameWindowName] = GameWindow.inst;
				break;
			case "Page_Shop":
				dic["Page_Shop"] = Panel_Shop.inst;
				break;
			case "Page_NewRole":
				dic["Page_NewRole"] = Panel_NewRole.inst;
				break;
			case "Page_Skill":
				dic["Page_Skill"] = Panel_Skill.inst;
				break;
			case "Page_BattleGridUnlockPanel":
				dic["Page_BattleGridUnlockPanel"] = Panel_BattleGridUnlockPanel.inst;
				break;
			}
			if (!string.IsNullOrEmpty (winName)) {
				Type type = Type.GetType (winName);
			}
		}
	}



}
