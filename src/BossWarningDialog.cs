/*
 * Lazily builds one dialog from a loaded prefab and plays one of two sequences on it: a boss
 * warning, or a new-scene title. Both show paths first switch every effect off through reset, then
 * call Show, then turn on and tween only their own parts. The end handlers wired in DoInit hide
 * the dialog. The title effect's end also starts the next scene: it plays the scene effect, enters
 * a normal battle on the current map and switches the game window's scene.
 */
using UnityEngine;

public class BossWarningDialog : BossWarningDialogBase
{

    /// <summary>
    /// Cached instance; it is null until inst is first read.
    /// </summary>
    private static BossWarningDialog _inst;
    public System.Action newSceneEvent;

    private static string UIPath
    {
        get
        {
            return "BossWarningWindow";
        }
    }

    public static BossWarningDialog inst
    {
        get
        {
            // The prefab is loaded and the component added only on first access, so later reads
            // return the same component.
            if (_inst == null)
            {
                var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<BossWarningDialog>();
            }
            return _inst;
        }
    }

    protected override void DoInit()
    {
        base.DoInit();
        // This must run after base.DoInit, which fills bossComeOn and eff_biaoti; before that call
        // both fields are null.
        bossComeOn.OnEnd = () =>
        {
            Hide();
        };

        // Only the title effect's end leads into NewScene, so the boss warning on its own never
        // changes the scene.
        eff_biaoti.OnEnd = () =>
        {
            Hide();
            NewScene();
        };
    }

    public void NewScene()
    {
        GameWindow.inst.PlayNewSceneEff();
        // The current map is cast to int and passed as the battle's map, so the new battle takes
        // place on whatever map the scene manager holds now.
        SingerMonoObject<BattleMgr>.inst.EnterBattle((int)SingerObject<GameSceneMgr>.inst.curMap, -1, false, BattleMgr.BattleType.Normal, false);
        GameWindow.inst.ChangeScene();
    }

    protected override void DoShow()
    {
    }

    protected override void DoHide()
    {
    }

    public void ShowBossWarning()
    {
        // Clearing first keeps parts left on by the other sequence from showing at the same time.
        reset();
        Show();
        UtilsGameObject.SetActive(bossComeOn, true);
        UtilsNGUI.PlayTween(ta_boss);
        UtilsNGUI.PlayTween(ts_boss);
    }

    public void ShowNewScene(int lvl = 0)
    {
        reset();
        Show();
        UtilsGameObject.SetActive(new_scene, true);
        UtilsGameObject.SetActive(eff_biaoti, true);
        UtilsGameObject.SetActive(eff_biaoti1, true);
        UtilsNGUI.PlayTween(eff_biaoti2.GetComponent<TweenAlpha>());
        eff_biaoti.Reset();
    }

    /// <summary>
    /// Switches off the boss and new-scene roots and both title effects; eff_biaoti2 is left as it
    /// is and only has its tween replayed.
    /// </summary>
    private void reset()
    {
        UtilsGameObject.SetActive(bossComeOn, false);
        UtilsGameObject.SetActive(new_scene, false);
        UtilsGameObject.SetActive(eff_biaoti, false);
        UtilsGameObject.SetActive(eff_biaoti1, false);
    }

    public override void DoPauseKey()
    {
    }

    protected override void ReLoad()
    {
        // Loads the same prefab again, with false where inst passes true, and the result is not
        // kept.
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }
}
