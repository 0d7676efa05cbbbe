/*
 * Plays one merge animation. The two item images tween toward each other, then give way to the
 * merged image, which scales; after that the whole object hides and asks CombineManager to release
 * it. PlayEffect sets up and starts the sequence, while Start wires the handlers. Releasing calls
 * back into ExcuteEnd, which raises this component's OnCombineEnd and the manager's with the same
 * data and scene index.
 */
using UnityEngine;
using System;

public class CombineComponent : MonoBehaviour
{

    public Action<int, int> OnCombineEnd;
    public TweenPosition leftTw; //左边移动Tween
    public TweenPosition rightTw;    //右边移动Tween
    public TweenScale ts; //播放时放大缩小Tween
    public ThingAnimationComponent leftAni;  //左边图片
    public ThingAnimationComponent rightAni; //右边图片
    public ThingAnimationComponent bigAni;   //合成之后的图片
    public GameObject maskGo; //遮罩

    /// <summary>
    /// The key under which CombineManager tracks this component; it is passed back on release.
    /// </summary>
    int intData;
    int sceneIndex;

    // Use this for initialization
    void Start()
    {
        // Only the left tween's end moves the sequence on; the right tween's end is not listened
        // to.
        UtilsNGUI.SetTweenFinishEvent(leftTw, (UITweener _tw) =>
        {
            playEff();
            UtilsGameObject.SetActive(leftAni, false);
            UtilsGameObject.SetActive(rightAni, false);
            UtilsGameObject.SetActive(bigAni, true);
            UtilsNGUI.PlayTween(ts);
        });

        UtilsNGUI.SetTweenFinishEvent(ts, (UITweener _tw) =>
        {
            UtilsGameObject.SetActive(gameObject, false);
            UtilsGameObject.SetActive(maskGo, false);
            UtilsGameObject.SetActive(bigAni, false);
            // RemoveEff calls back into ExcuteEnd before this object is pooled.
            SingerObject<CombineManager>.inst.RemoveEff(intData);
        });
    }

    /// <summary>
    /// 播放合成动画
    /// </summary>
    /// <param name="data">合成所需数据</param>
    public void PlayEffect(Vector3 pos, int data, int lId, int rId, int _sceneIndex)
    {
        intData = data;
        sceneIndex = _sceneIndex;
        UtilsGameObject.SetActive(gameObject, true);
        this.transform.position = pos;
        // The merged image shows the status after the right item's; for example, rId 4 shows
        // status 5.
        bigAni.ChangeStatus(rId + 1);
        // The merged image stays hidden until the side tweens finish.
        UtilsGameObject.SetActive(bigAni, false);
        UtilsNGUI.PlayTween(leftTw);
        UtilsNGUI.PlayTween(rightTw);
        UtilsGameObject.SetActive(maskGo, true);
        leftAni.ChangeStatus(lId);
        rightAni.ChangeStatus(rId);
        SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Combine);
    }

    public void ExcuteEnd()
    {
        UtilsEvent.Excute(OnCombineEnd, intData, sceneIndex);
        SingerObject<CombineManager>.inst.ExcuteEnd(intData, sceneIndex);
    }

    void playEff()
    {
        // The merge effect is placed under this object's parent at its current position.
        SingerObject<EffectMgr>.inst.PlayEffectOnece(SingerObject<EffectMgr>.inst.hechengEff, transform.parent.gameObject, transform.position);
    }
}
