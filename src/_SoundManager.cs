/*
 * Plays sound effects and looping background music, and saves their on/off switches. SoundClassify
 * turns effect and music enums into resource paths. SoundMgr needs Init before use; it plays
 * effects through a growing pool of AudioSources on its own object and music through one looping
 * source, and reads the switches from PlayerPrefs. SoundManagerExtends wraps a native Android
 * sound pool, which looks sounds up by name once ReloadSound has loaded them. With IsOneToggle
 * set, the effects switch also controls music.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundClassify
{
    /// <summary>
    /// Each value's number is the clip file name under sound/, so Attack (9) loads "sound/9". Win
    /// and Fail end at 14, and the explicit 16 and 17 skip 15, so renumbering any value breaks its
    /// lookup.
    /// </summary>
    public enum SeType
    {
        Click1 = 0,
        Click2,
        Close,
        Buy,
        Combine,
        GetBuff,
        RoleGetMoney,
        OpenEgg,
        GetBuffNew,
        Attack,             //攻击音效
        Slider,             //收集金币
        GetItem,            //抽奖领取
        CoinMove,            //个位数增加动画里的音效
        Win,                //===胜利和失败由于音效资源命名不是递增的这里要额外定义下
        Fail,
        BOSSJK = 16,//boss见面

        SkillLevelUp = 17,//技能升级
    }

    public enum BGMType
    {
        BGM1 = 0,
        BGM2,
        BGM3,
        BGM4
    }

    private string[] seNames = new string[]{
            "按键",
            "消除",
        };

    public static AudioClip GetSe(SeType seType)
    {
        return SingerObject<ResourcesMgr>.inst.Load<AudioClip>("sound/" + (int)seType);
    }

    /// <summary>
    /// BGM1 loads "sound/bgm0", BGM2 loads "sound/bgm1", and so on.
    /// </summary>
    public static AudioClip GetBGM(BGMType bgmType)
    {
        return SingerObject<ResourcesMgr>.inst.Load<AudioClip>("sound/bgm" + (int)bgmType);
    }

    public static bool IsCannotDelaySe(SeType se)
    {
        switch (se)
        {
            case SeType.Attack:
            case SeType.Close:
            case SeType.Slider:
            case SeType.CoinMove:
                return false;
            default:
                return false;
        }
    }
}

public class SoundManagerExtends : SingerObject<SoundManagerExtends>
{
    AndroidJavaClass unityActivityClass;
    AndroidJavaObject activityObj;
    AndroidJavaObject soundObj;
    /// <summary>
    /// Maps a sound name to the id returned by the native loader; only names stored here can be
    /// played.
    /// </summary>
    Dictionary<string, int> dic;
    public SoundManagerExtends()
    {
        Init();
    }
    void playSound(int soundId, float volume)
    {
        soundObj.Call("playSound", new object[] { soundId, volume });
    }
    int loadSound(string soundName)
    {
        return soundObj.Call<int>("loadSound", new object[] { soundName });
    }
    void unloadSound(int soundId)
    {
        soundObj.Call("unloadSound", new object[] { soundId });
    }

    void Init()
    {
        unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activityObj = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
        soundObj = new AndroidJavaObject("com.garrabex.unityplugin.CKSoundManager", 5, activityObj);
        dic = new Dictionary<string, int>();
    }

    public void ReloadSound(string soundName)
    {
        // Names already in the map are skipped, so each file is loaded at most once.
        if (dic.ContainsKey(soundName))
        {
            return;
        }

        int soundId = this.loadSound(soundName + ".mp3");
        // A result of -1 means the native loader found no file; the name stays unmapped, and
        // PlaySound logs an error for it.
        if (soundId == -1)
        {
            Debug.LogError("找不到对应音频,soundName=" + soundName);
            return;
        }
        dic[soundName] = soundId;
    }

    public void PlaySound(string soundName, float vol = 1f)
    {
        if (dic.ContainsKey(soundName))
        {
            playSound(dic[soundName], vol);
        }
        else
            Debug.LogError("找不到对应音频,soundName=" + soundName);
    }
}

public class SoundMgr : SingerMonoObject<SoundMgr>
{
    /// <summary>
    /// When true, IsOpenSe is the only switch: IsOpenBGM reads and writes it, and toggling it also
    /// stops or resumes music.
    /// </summary>
    public bool IsOneToggle = false;

    bool isOpenSe;
    bool isOpenBGM;

    public bool IsOpenSe
    {
        get { return this.isOpenSe; }
        set
        {
            isOpenSe = value;
            PlayerPrefs.SetInt(Application.productName + "_IsOpenSe", value ? 1 : 0);

            if (IsOneToggle)
            {
                if (!value)
                    StopBgm();
                else
                    PlayBgmPrev();
            }
        }
    }
    public bool IsOpenBGM
    {
        get { return IsOneToggle ? IsOpenSe : this.isOpenBGM; }
        set
        {
            if (IsOneToggle)
            {
                IsOpenSe = value;
                return;
            }

            isOpenBGM = value;

            PlayerPrefs.SetInt(Application.productName + "_IsOpenBGM", value ? 1 : 0);

            if (!value)
                StopBgm();
            else
                PlayBgmPrev();
        }
    }

    public AudioSource bgm;
    private List<AudioSource> ses;

    public void Init(bool isOneToggle = false)
    {
        ses = new List<AudioSource>();

        IsOneToggle = isOneToggle;
        // Both switches default to on (1) when no saved value exists.
        isOpenSe = PlayerPrefs.GetInt(Application.productName + "_IsOpenSe", 1) == 1;
        isOpenBGM = PlayerPrefs.GetInt(Application.productName + "_IsOpenBGM", 1) == 1;
        bgm = UtilsGameObject.MayComponent<AudioSource>(gameObject);
        bgm.loop = true;
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySe(SoundClassify.SeType type)
    {
        // A false result plays the clip through the AudioSource pool. A true result goes to the
        // native pool, which needs the enum number loaded as a name through ReloadSound first.
        if (SoundClassify.IsCannotDelaySe(type) == false)
        {
            AudioClip ac = SoundClassify.GetSe(type);
            PlaySe(ac);
        }
        else
        {
            if (IsOpenSe == false) return;
            SingerObject<SoundManagerExtends>.inst.PlaySound("" + (int)type, 1);
        }
    }

    public void PlaySe(AudioClip ac)
    {
        if (IsOpenSe == false) return;
        AudioSource auSe;
        // The first idle source is reused; a new one is added only when all are busy. The pool
        // therefore grows to the peak number of overlapping effects and is never trimmed.
        for (int i = 0; i < ses.Count; i++)
        {
            auSe = ses[i];
            if (auSe.isPlaying == false)
            {
                auSe.clip = ac;
                auSe.Play();
                return;
            }
        }

        auSe = gameObject.AddComponent<AudioSource>();
        auSe.clip = ac;
        ses.Add(auSe);
        ses[ses.Count - 1].Play();
    }

    public void onBossAudio()
    {
    }

    SoundClassify.BGMType _type;
    public void PlayBgm(SoundClassify.BGMType type = SoundClassify.BGMType.BGM1)
    {
        // The type is stored even while music is off, so PlayBgmPrev can start the last requested
        // track once music is switched back on.
        _type = type;
        if (IsOpenBGM == false)
        {
            return;
        }

        AudioClip ac = SoundClassify.GetBGM(type);
        if (ac != null && bgm != null)
        {
            bgm.clip = ac;

            if (bgm.isPlaying == false)
                bgm.Play();

            // Volume is restored because StopBgm sets it to zero.
            bgm.volume = 1f;
        }

    }
    /// <summary>
    /// Loads and assigns the clip without playing it or checking the music switch.
    /// </summary>
    public void GetPlayBgmClip(SoundClassify.BGMType type = SoundClassify.BGMType.BGM1)
    {
        AudioClip ac = SoundClassify.GetBGM(type);
        if (ac != null && bgm != null)
        {
            bgm.clip = ac;
        }
    }

    void PlayBgmPrev()
    {
        PlayBgm(this._type);
    }

    public void StopBgm()
    {
        if (bgm != null)
        {
            bgm.Stop();
            bgm.volume = 0f;
        }
    }
}
