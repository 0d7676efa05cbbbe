/*
 * Replaces the armature of ThingAnimationComponent with an Animator-driven prefab for bosses.
 * ChangeStatus maps ids as the base class does, destroys any previous boss object, and, for
 * isBoss, creates a new one from ThingBossFactory at the spine anchor, hiding the shadow for
 * listed flying ids. Non-boss calls stop after the cleanup. Play forwards to the Animator, and
 * LateUpdate watches for the end of be_attack to return to idle and report through
 * OnComplectedEvent.
 */
using System;
using UnityEngine;
using DragonBones;
/// boss怪物动画管理
public class ThingBossAnimationComponent : ThingAnimationComponent {
    public Animator BossAnimator;
    //飞行怪物数组
    private int[] FlyBossIndex = { 1, 2, 3, 18, 19, 20,22,23,40, 109, 110, 111, 112 };
    //测试用
    int index = 1;
    /// <summary>
    /// Ignores isLoop and skips the base sprite-mode path, so in sprite mode nothing reports
    /// completion here; a null animator makes the call a no-op.
    /// </summary>
    public override void Play(string aniName, bool isLoop)
    {
        if (BossAnimator != null)
        {
            BossAnimator.Play(aniName);
        }
    }
    public override void ChangeStatus(int id, string aniName = null, bool isBoss = false)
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

        // A same-id call returns here, keeping the current boss object.
        if (curRoleId == id)
            return;
        curRoleId = id;

        // Destroys the animator's parent object, then any child still named Boss; Destroy takes
        // effect at the end of the frame, so the new boss briefly coexists with the old one.
        if(BossAnimator!=null)
        {
            UnityEngine.Object.Destroy(BossAnimator.gameObject.transform.parent.gameObject);
            BossAnimator = null;
            if (transform.Find("Boss")!=null)
                UnityEngine.Object.Destroy(transform.Find("Boss").gameObject);
        }

        if (isBoss)
        {
            // The prefab is chosen by the mapped id; for example, id 7 loads Monster/0D7/monster.
            var bossGo = SingerObject<ThingBossFactory>.inst.CreateBoss(curRoleId.ToString());
            BossAnimator = bossGo.GetComponentInChildren<Animator>();
            bossGo.name = "Boss";
            bossGo.transform.SetParent(transform);

            Vector3 spinePos = transform.Find("Spine GameObject (1_1)").localPosition;
            bossGo.transform.localPosition = spinePos + new Vector3(0, 0, -50);
            bossGo.transform.localScale = new Vector3(100, 100, 100);
            // Flying ids cast no shadow: id 19 hides shadowGo, while id 4 shows it.
            bool shadow = true;
            for(int i=0;i<FlyBossIndex.Length;i++)
            {
                if (curRoleId == FlyBossIndex[i])
                {
                    shadow = false;
                    break;
                }
            }
            shadowGo.SetActive(shadow);
        }
        else
        {
            return;
        }
        // Both branches default to idle; the loop flag is passed on, but this class's Play ignores
        // it.
        if (aniName == null)
        {
            if (id < 0)
            {
                aniName = "idle";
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
    /// Returns be_attack to idle and forwards the finished state name to listeners.
    /// </summary>
    protected  void OnComplected(string type)
    {
        if(type=="be_attack")
        {
            BossAnimator.Play("idle");
        }
        UtilsEvent.Excute(OnComplectedEvent, this, type);
    }
    /// <summary>
    /// 动画播完后回调
    /// </summary>
    private void rigisterEvent(Animator _armatureComp)
    {
        BossAnimator = _armatureComp;
    }

    /// <summary>
    /// Polls layer 0 every frame; once be_attack reaches 99% of its normalized time, it plays idle,
    /// which switches the state so later frames stop matching.
    /// </summary>
    private void LateUpdate()
    {
        if (BossAnimator != null)
        {
            AnimatorStateInfo animatorInfo = BossAnimator.GetCurrentAnimatorStateInfo(0);
            if (animatorInfo.normalizedTime >= 0.99f && animatorInfo.IsName("be_attack"))
            {
                OnComplected("be_attack");
            }
        }
    }

    /// <summary>
    /// Editor helper that spawns boss prefabs 1, 2, 3 and so on in turn at the spine anchor without
    /// removing earlier ones.
    /// </summary>
    [ContextMenu("测试——更换英雄")]
    void testChangedMonster()
    {
        var bossGo = SingerObject<ThingBossFactory>.inst.CreateBoss(index.ToString());
        BossAnimator = bossGo.GetComponentInChildren<Animator>();
        bossGo.transform.SetParent(transform);

        Vector3 spinePos = transform.Find("Spine GameObject (1_1)").localPosition;
        bossGo.transform.localPosition = spinePos + new Vector3(0, 0, -50);
        bossGo.transform.localScale = new Vector3(100, 100, 100);
        index++;
    }
}
