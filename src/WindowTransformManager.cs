/*
 * Plays the slide that brings a window to the top. Init makes, under the interface root, one
 * WindowTf_Move per TransformType (LeftToRight: the content comes in from the screen's left edge)
 * and topGo, an input blocker that stays active while a slide runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowTransformManager : SingerObject<WindowTransformManager>
{
    public enum TransformType
    {
        LeftToRight,
    }

    public GameObject topGo;
    Dictionary<TransformType, WindowTransformBase> transforms = new Dictionary<TransformType, WindowTransformBase>();

    public void Init(UIRoot root)
    {
        topGo = new GameObject("topGo");
        UtilsGameObject.SetParent(topGo, root.gameObject);
        UtilsGameObject.SetActive(topGo, false);

        var move = new GameObject(TransformType.LeftToRight.ToString());
        UtilsGameObject.SetParent(move, root.gameObject);
        var tf = move.AddComponent<WindowTf_Move>();
        tf.from = new Vector3(-SingerObject<UIManager>.inst.ScreenWidth, 0, 0);
        tf.to = Vector3.zero;
        transforms[TransformType.LeftToRight] = tf;
    }

    public void PlayTransform(Window win, Action onEnd, TransformType tfType)
    {
        transforms[tfType].Play(win, onEnd);
    }
}
