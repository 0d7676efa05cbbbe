/*
 * Drives the look of one scene unit, either as a flat NGUI sprite when IsUseTempSp is set or as a
 * DragonBones armature loaded per role id. ChangeStatus maps the id to a sprite or armature: 0
 * hides the unit, and negative ids collapse to -1, -2 or -3. Play starts a named animation and,
 * for attacks, adds a movement or magic-effect coroutine. Armature loop-complete events return
 * through OnComplected, which chains follow-up animations and forwards each finished name to
 * OnComplectedEvent. In sprite mode, Play reports the name as finished at once.
 */
using UnityEngine;
using System.Collections;
using DragonBones;
using System;

public class ThingAnimationComponent : MonoBehaviour {
    /// <summary>
    /// Resource data of the armature currently loaded; CreateAtocr reads its names.
    /// </summary>
    UnityDragonBonesData data;
    /// <summary>
    /// Listeners receive this component and the name of the animation that finished; a finished
    /// loop also produces an extra 'open' call first.
    /// </summary>
    public Action<ThingAnimationComponent, string> OnComplectedEvent;

    public UISprite tempSp, battleSp;
    public GameObject battleGo;
    public GameObject shadowGo;

    /// <summary>
    /// Armature built by CreateAtocr and assigned in rigisterEvent.
    /// </summary>
    public UnityArmatureComponent sp_animation;
    /// <summary>
    /// Set from the data name in CreateAtocr; it picks which attack coroutine Play starts.
    /// </summary>
    private RoleType roleType = RoleType.none;

    private enum RoleType
    {
        none,
        soldier,
        magic
    }

    GameObject goDao;

    // 模拟贴图角色时使用的变量
    protected string spPrev;
    /// <summary>
    /// Last applied id after the negative-id mapping; armature mode skips rebuilding when the new
    /// mapped id equals it.
    /// </summary>
    protected int curRoleId = 0;
    // 因为主角不存在，通过指定主角使用的后几位来进行区别
    protected const int buyIdOffset = 1000;

    /// <summary>
    /// 模拟贴图的素材-用来取代下面的表现
    /// </summary>
    public bool IsUseTempSp = true;

    [Header("是否奖励宝箱")]
    public bool isAwardBox = false;

    public int intData = 0;

    private Vector3 BossPosition;

    //活动boss 特殊更换动作问题
    protected string spPrevActor = "role_";
    /// <summary>
    /// Sprite name prefixes chosen by isBoss, with the id appended; for example, 'monster_' and 7
    /// give 'monster_7'.
    /// </summary>
    protected string spPrevEnemy = "monster_";
    void Awake()
    {
        if (isAwardBox && !IsUseTempSp)
        {
        }
    }

    // Use this for initialization
    void Start()
    {
        // The dao child is only looked up when there are at least five children, so smaller
        // hierarchies leave goDao null.
        if (transform.childCount < 5)
            return;
        goDao = transform.Find("dao").gameObject;
    }

    /// <summary>
    /// Shows the battle object and hides the idle visual; in armature mode the armature is only
    /// toggled once a nonzero role is set.
    /// </summary>
    public virtual void ToBattle(bool flag)
    {
        UtilsGameObject.SetActive(battleGo, flag);
        if (IsUseTempSp)
            UtilsGameObject.SetActive(tempSp, !flag);
        else if(curRoleId!=0)
            UtilsGameObject.SetActive(sp_animation, !flag);
    }
    /// <summary>
    /// Only the temporary sprite has a depth to set; armature mode ignores the call.
    /// </summary>
    public void SetDepth(int depth)
    {
        if (IsUseTempSp)
        {
            if (tempSp != null)
                tempSp.depth = depth;
        }
        else
        {

        }
    }
    /// <summary>
    /// Updates the battle sprite in both modes, then hands sprite mode to tempChange. In armature
    /// mode, id 0 clears the unit and hides the armature and shadow. A non-boss id that maps to
    /// something other than curRoleId reloads hero data and builds a new armature before the
    /// animation plays.
    /// </summary>
    public virtual void ChangeStatus(int id, string aniName = null, bool isBoss = false)
    {
        UtilsGameObject.SetActive(shadowGo, true);
        spPrev = isBoss ? spPrevEnemy : spPrevActor;
        UtilsNGUI.SetSprite(battleSp, spPrev + id);
        if (IsUseTempSp)
        {
            tempChange(id, aniName);
            return;
        }
        // 隐藏模拟动画和骨骼
        UtilsGameObject.SetActive(tempSp, false);
        if (id == 0)
        {
            curRoleId = id;
            UtilsGameObject.SetActive(sp_animation, false);
            UtilsGameObject.SetActive(shadowGo, false);
            return;
        }

        // The rare offset becomes -3, ids below -1000 become -2 and other negatives become -1; for
        // example, -1500 gives -2 and -5 gives -1. Positive ids pass through unchanged.
        if (id == SceneThingManager.rareIdOffset)
        {
            id = -3;
        }
        else if (id < -buyIdOffset)
        {
            id = -2;
        }
        else if (id < 0)
        {
            id = -1;
        }

        // Runs before the same-id check: an inactive armature is disposed unless this unit's
        // parent is named actor.
        if (sp_animation != null && !sp_animation.gameObject.activeSelf && !transform.parent.name.Equals("actor"))
            sp_animation.Dispose(true);
        if (curRoleId == id)
            return;
        curRoleId = id;

        // Detaches the loop handler from the outgoing armature before it is disposed and replaced.
        if (sp_animation != null && sp_animation.HasEventListener(EventObject.LOOP_COMPLETE))
        {
            sp_animation.RemoveDBEventListener(EventObject.LOOP_COMPLETE, OnComplected);
        }
        if (!isBoss)
        {
            // For example, id 3 gives Thing/Hero_3/jinzhan3_Data.
            string dataPath = String.Format("Thing/Hero_{0}/jinzhan{1}_Data", "" + curRoleId, "" + curRoleId);

            // These role ids load yuancheng data instead of jinzhan data.
            if (curRoleId == 14 || curRoleId == 15 || curRoleId == 16 || curRoleId == 17 || curRoleId == 47 || curRoleId == 48 || curRoleId == 49 || curRoleId == 50 || curRoleId == 51 ||curRoleId ==52)
            {
                dataPath = dataPath.Replace("jinzhan", "yuancheng");
            }

            data = SingerObject<ResourcesMgr>.inst.Load<UnityDragonBonesData>(dataPath);

            // Registers the data with the shared factory only when its atlas is not yet known, so
            // a repeated role reuses it.
            if (UnityFactory.factory.GetTextureAtlasData(data.dataName) == null)
            {
                UnityFactory.factory.LoadData(data);
            }

            if (sp_animation != null)
            {
                sp_animation.Dispose();
            }
            Debug.Log("ROLE->" + data.dataName);
            CreateAtocr(isBoss);
        }

        // Without an explicit name, negative ids play drop once, and its completion chains to loop
        // in OnComplected; other ids loop idle.
        if (aniName == null)
        {
            if (id < 0)
            {
                aniName = "drop";
                Play(aniName, false);
                return;
            }
            else
            {
                aniName = "idle";
            }
        }
        Play(aniName, true);
    }

    /// <summary>
    /// Builds the armature on a new child object, on the UI layer at scale 20, and hooks its loop
    /// event. The armature name comes from the JSON asset name and roleType from the data name,
    /// each decided by whether it contains jinzhan.
    /// </summary>
    void CreateAtocr(bool isBoss)
    {
        Vector3 spinePos = transform.Find("Spine GameObject (1_1)").position;
        GameObject go = new GameObject("1");
        string path = data.dragonBonesJSON.name.Contains("jinzhan") ? "jinzhan" : "yuancheng";
        roleType = data.dataName.Contains("jinzhan") ? RoleType.soldier : RoleType.magic;
        UnityFactory.factory.BuildArmatureComponent(path, data.dataName, string.Empty, string.Empty, go);
        go.transform.position = spinePos;
        go.transform.SetParent(transform);
        go.transform.localScale = new Vector3(20, 20, 20);
        go.layer = LayerMask.NameToLayer("UI");
        // Set after parenting, so this offset of 60 above the spine anchor decides the final
        // position over the world position assigned earlier.
        go.transform.localPosition = transform.Find("Spine GameObject (1_1)").localPosition + new Vector3(0, 60, 0);
        go.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("UI");
        rigisterEvent(go.GetComponent<UnityArmatureComponent>());
    }

    /// <summary>
    /// attack and be_attack return to idle, drop moves to loop, and a finished loop first reports
    /// 'open'; the finished name is then reported in every case.
    /// </summary>
    protected void OnComplected(string type, EventObject eventObject)
    {
        if (eventObject.animationState.name == "attack")
        {
            sp_animation.animation.Play("idle", -1);
        }
        else if (eventObject.animationState.name == "be_attack")
        {
            sp_animation.animation.Play("idle", -1);
        }
        else if(eventObject.animationState.name =="drop")
        {
            sp_animation.animation.Play("loop", -1);
        }
        else if(eventObject.animationState.name=="loop")
        {
            UtilsEvent.Excute(OnComplectedEvent, this, "open");
        }
        UtilsEvent.Excute(OnComplectedEvent, this, eventObject.animationState.name);
    }

    public void Play(string aniName)
    {
        Play(aniName, false);
    }

    /// <summary>
    /// In armature mode, an attack also moves the unit (soldier) or launches a magic sprite (magic)
    /// according to roleType; a none roleType only plays the animation. Nothing happens when no
    /// armature exists.
    /// </summary>
    public virtual void Play(string aniName, bool isLoop)
    {
        if (IsUseTempSp)
        {
            tempPlay(aniName, isLoop);
            return;
        }
        if (sp_animation != null)
        {
            if (aniName.Equals("attack"))
            {
                switch (roleType)
                {
                    case RoleType.soldier:
                        // Both coroutines head for world point (0, 0.35, 0); the soldier then
                        // returns to where it stood when the attack started.
                        StartCoroutine(TweenAttack(new Vector3(0, 0.35f, 0), transform.position, 1));
                        break;
                    case RoleType.magic:
                        StartCoroutine(MagicAttack(new Vector3(0, 0.35f, 0), transform.position, 1));
                        break;
                }
            }
            sp_animation.animation.Play(aniName, -1);
        }
    }

    /// <summary>
    /// Moves toward BossPos at 1.5 times moveSpeed per second, then back at 0.8 times; with
    /// moveSpeed 1 that is 1.5 and 0.8 units per second. Each loop ends on exact equality, which
    /// MoveTowards reaches once the remaining distance fits within one step.
    /// </summary>
    IEnumerator TweenAttack(Vector3 BossPos, Vector3 MyPos, float moveSpeed)
    {
        while (transform.position != BossPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, BossPos, moveSpeed * 1.5f * Time.deltaTime);
            yield return null;
        }
        while (transform.position != MyPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, MyPos, moveSpeed * 0.8f * Time.deltaTime);
            yield return null;
        }
    }


    /// <summary>
    /// Takes an effect object from MagicFactory and places it 43 left and 30 up from the armature
    /// in local space. It flies the effect to BossPos at moveSpeed per second, switches its sprite,
    /// and hides it 0.2 seconds later.
    /// </summary>
    IEnumerator MagicAttack(Vector3 BossPos, Vector3 MyPos, float moveSpeed)
    {
        GameObject Effect = SingerObject<MagicFactory>.inst.getMagicEffect();
        Effect.SetActive(true);
        Effect.transform.position = MyPos;
        Effect.transform.SetParent(transform);
        Effect.transform.localScale = new Vector3(0.2f, 1, 0.5f);
        Effect.transform.localPosition = sp_animation.transform.localPosition + new Vector3(-43, 30, 0);
        Effect.GetComponent<UISprite>().spriteName = "magic";
        while (Effect.transform.position != BossPos)
        {
            Effect.transform.position = Vector3.MoveTowards(Effect.transform.position, BossPos, moveSpeed * 1f * Time.deltaTime);
            yield return null;
        }
        Effect.GetComponent<UISprite>().spriteName = "spash";
        yield return new WaitForSeconds(0.2f);
        Effect.SetActive(false);
    }

    // 换UISprite的图片
    protected void tempChange(int id, string aniName = null)
    {
        // Id 0 stores the id, sets the sprite and hides both sprite and shadow. Other ids are
        // mapped as in ChangeStatus and shown as prefix plus mapped id, so 'role_' and -5 give
        // 'role_-1'. No same-id skip applies here.
        if (id == 0)
        {
            curRoleId = id;
            UtilsNGUI.SetSprite(tempSp, spPrev + id);
            UtilsGameObject.SetActive(tempSp, false);
            UtilsGameObject.SetActive(shadowGo, false);
            return;
        }

        if (id == SceneThingManager.rareIdOffset)
        {
            id = -3;
        }
        else if (id < -buyIdOffset)
        {
            id = -2;
        }
        else if (id < 0)
        {
            id = -1;
        }
        curRoleId = id;
        UtilsGameObject.SetActive(tempSp, true);
        UtilsNGUI.SetSprite(tempSp, spPrev + id);
    }

    // 播动画
    protected void tempPlay(string aniName, bool isLoop)
    {
        // There is no sprite animation to wait for, so the name is reported as finished
        // immediately.
        UtilsEvent.Excute(OnComplectedEvent, this, aniName);
    }

    /// <summary>
    /// 动画播完后回调
    /// </summary>
    private void rigisterEvent(UnityArmatureComponent _armatureComp)
    {
        // Stores the new armature and subscribes OnComplected to its loop-complete event.
        sp_animation = _armatureComp;
        sp_animation.AddDBEventListener(EventObject.LOOP_COMPLETE, OnComplected);
    }
}
