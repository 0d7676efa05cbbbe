/*
 * In Awake, hooks the object's click so that it plays a sound when hasClickSe is set and then
 * raises OnClick with this object. A set clip ac takes priority over seType. OnClick is read at
 * click time, so it can be assigned after Awake.
 */
using UnityEngine;
using System;
public class ButtonState : MonoBehaviour
{

    [Header("hasClickSe为true才有效")]
    public AudioClip ac;
    [Header("hasClickSe为true且ac为空时才有效")]
    public SoundClassify.SeType seType;
    public Action<GameObject> OnClick;
    [Header("是否有点击音效")]
    public bool hasClickSe = true;

    private void Awake()
    {
        UtilsNGUI.SetOnClick(gameObject, (GameObject go) =>
        {
            if (hasClickSe)
            {
                if (ac != null)
                {
                    SingerMonoObject<SoundMgr>.inst.PlaySe(ac);
                }
                else
                {
                    SingerMonoObject<SoundMgr>.inst.PlaySe(seType);
                }
            }
            UtilsEvent.Excute(OnClick, gameObject);
        });
    }
}
