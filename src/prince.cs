/*
 * Lazily created singleton holding the skill manager, which init takes from the first entry of
 * SceneThingManager's skillManagers; init must run before _skillManager is read.
 */
using UnityEngine;

public class Prince {
    public SkillMgr _skillManager;
    private static Prince instance;
    public static Prince Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Prince();
            }

            return instance;
        }
    }

    public void init()
    {
        _skillManager = SingerObject<SceneThingManager>.inst.skillManagers[0];
    }

    static public string IsUnLockPrince = "IsUnLockPrince";
}
