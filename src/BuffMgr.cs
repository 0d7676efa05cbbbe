/*
 * Keeps one countdown per buff type on a single persistent GameObject, indexed by the type's
 * integer value, and carries remaining times across sessions. Init runs once: it builds the
 * countdowns, wires their end events and re-adds any saved positive times, which also fires the
 * start event. Every read and change indexes cds directly, so Init must come first. HasBuff also
 * switches the background music based on the AtkSpeed and Three buffs when no boss battle is on.
 * Save writes whole seconds for each type, with the two click buffs stored as zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class BuffMgr : SingerObject<BuffMgr>
{
   

    private bool isInit;
    public System.Collections.Generic.List<BuffCutDown> cds;
    
    /// <summary>
    /// Upper bound in seconds for any buff countdown; Init replaces it only when buffMaxCD is
    /// positive.
    /// </summary>
    public float MaxCD = 9000;

    public BuffType buffType;

    private Action<BuffCutDown> startEvent;

    /// <summary>
    /// The values serve as indexes into cds and as save keys, so reordering them would mismatch
    /// saved times; Max is the count of types, not a buff.
    /// </summary>
    public enum BuffType
    {
        None = 0,
        Double,     //2倍收益
        Five,       //5倍收益
        AtkSpeed,   //毫秒提升
        Three,      //3倍收益
        AtkSpeedEnterClick,     //连击意念增加
        AtkSpeedClick,  //攻击速度玩家点击加成
        Max
    }

    public void Init(Action<BuffCutDown> _startEvent, Action<BuffCutDown> _endEvent, int buffMaxCD = -1, GameState _game = null )
    {
        // Repeat calls are ignored, including any new handlers or a new MaxCD passed to them.
        if(isInit)
        {
            return;
        }
        this.startEvent = _startEvent;

        if (buffMaxCD > 0)
        {
            MaxCD = buffMaxCD;
        }

        isInit = true;
        cds = new List<BuffCutDown>();
        int buffTypeCount = (int)BuffType.Max;
        // Read before the countdowns exist; the keys are buff indexes and the values are saved
        // seconds.
        var _bts = UtilsTableData.GetIntLongDatasFromCache(SAVE_KEY);
        GameObject go = new GameObject("BuffManager");
        UnityEngine.Object.DontDestroyOnLoad(go);
        // The loop includes None and creates Max countdowns, so cds[(int)type] is valid for every
        // type.
        for (int i = 0; i < buffTypeCount; i++)
        {
            BuffCutDown cd = go.AddComponent<BuffCutDown>();
            cd.game = _game;
            cd.buffType = (BuffType)i;

            cds.Add(cd);
            cd.OnTimeEnd = (CutDown _cd) => { UtilsEvent.Excute(_endEvent, _cd as BuffCutDown); };
           
        }

        //读取上次的buff时间
        for (int i = 0; i < buffTypeCount; i++)
        {
            if (_bts.ContainsKey(i) && _bts[i] > 0)
            {
                // Goes through AddBuff, so each restored buff also fires startEvent. For example,
                // a saved 300 for Five resumes a 300-second countdown, capped at MaxCD.
                AddBuff((BuffType)i, (int)_bts[i]);
            }
        }
    }

    public bool HasBuff(BuffType _buffType)
    {
        bool x = GetBuffTimeF(_buffType) > 0;
        // The music is rechecked on every HasBuff call, whichever type is asked about.
        onBgmBuff();

        return GetBuffTimeF(_buffType) > 0;
    }

    public void onBgmBuff()
    {
        // Either AtkSpeed or Three being active selects BGM4; during a boss battle the music is
        // left alone in both branches.
        if (GetBuffTimeF(BuffType.AtkSpeed) > 0 || GetBuffTimeF(BuffType.Three) > 0)
        {
            if (!SingerMonoObject<BattleMgr>.inst.IsBossBattle())
            {
                SingerMonoObject<SoundMgr>.inst.GetPlayBgmClip(SoundClassify.BGMType.BGM4);
                if (!SingerMonoObject<SoundMgr>.inst.bgm.isPlaying)
                {
                    SingerMonoObject<SoundMgr>.inst.bgm.Play();
                }
            }
            return;
        }
        else if (GetBuffTimeF(BuffType.AtkSpeed) <= 0 && GetBuffTimeF(BuffType.Three) <= 0 && !SingerMonoObject<BattleMgr>.inst.IsBossBattle())
        {
            SingerMonoObject<SoundMgr>.inst.GetPlayBgmClip(SoundClassify.BGMType.BGM1);
            if (!SingerMonoObject<SoundMgr>.inst.bgm.isPlaying)
            {
                SingerMonoObject<SoundMgr>.inst.bgm.Play();
            }
        }
    }
    /// <summary>
    /// 获取buff的剩余时间(单位为秒)
    /// </summary>
    /// <param name="_buffType"></param>
    /// <returns></returns>
    public int GetBuffTime(BuffType _buffType)
    {
        BuffCutDown cd = cds[(int)_buffType];
        //通过buff倒计时是否结束判断
        return (int)cd.downCd;
    }

    //浮点数 获取buff时间
    public float GetBuffTimeF(BuffType _buffType)
    {
        BuffCutDown cd = cds[(int)_buffType];
        //通过buff倒计时是否结束判断
        return cd.downCd;
    }

    /// <summary>
    /// 增加buff时间
    /// </summary>
    /// <param name="_buffType"></param>
    /// <param name="value"></param>
    public void AddBuff(BuffType _buffType, int value)
    {
        
        BuffCutDown cd = cds[(int)_buffType];
        cd.AddCD(value);
        
        // startEvent fires on every add, including when the countdown was already running.
        UtilsEvent.Excute(startEvent, cd);
    }

    //重置BUFF时间
    public void ResetBuff(BuffType _buffType, float value)
    {
        BuffCutDown cd = cds[(int)_buffType];
        cd.ResetCD(value);

        UtilsEvent.Excute(startEvent, cd);
    }

    /// <summary>
    /// 不是所有的buff都需要保存
    /// </summary>
    /// <param name="bt"></param>
    /// <returns></returns>
    bool IsUnSaveBuff(int bt)
    {
        // These two types are saved as 0, so Init never restores them.
        return bt == (int)BuffType.AtkSpeedClick ||
                bt == (int)BuffType.AtkSpeedEnterClick;
    }

    private string SAVE_KEY
    {
        get
        {
            // The key depends on the product name, so builds with different names keep separate
            // saves.
            return Application.productName + "_buffTimes";
        }
    }


    public void Save()
    {
        if (!isInit)
        {
            return;
        }

        int buffTypeCount = (int)BuffType.Max;
        Dictionary<int, long> bts = new Dictionary<int, long>();
        for (int i = 0; i < buffTypeCount; i++)
        {
            if (!IsUnSaveBuff(i))
            {
                // Fractional seconds are dropped; negative remaining times are saved as they are,
                // but Init restores only positive ones.
                bts[i] = (long)cds[i].downCd;
            }
            else
            {
                bts[i] = 0;
            }
        }
        
        UtilsTableData.SaveDatas(SAVE_KEY, bts);
    }
}
