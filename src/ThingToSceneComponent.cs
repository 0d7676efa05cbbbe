/*
 * Flies a unit from a start position to a target's world position: MoveToTarget sets the unit's
 * look, shows it and plays the position and scale tweens. When the position tween finishes, the
 * object hides itself and calls OnEnd.
 */
using UnityEngine;
using System;

public class ThingToSceneComponent : MonoBehaviour {

    public Action OnEnd;
    public ThingAnimationComponent ani;
    public TweenPosition tp;
    public TweenScale ts;
	// Use this for initialization
	void Start () {
        // World-space mode is set here, so the from and to values below are world positions.
        tp.worldSpace = true;
        tp.SetTweenFinishEvent(_tw =>
        {
            UtilsGameObject.SetActive(gameObject, false);
            UtilsEvent.Excute(OnEnd);
        });
    }
	
	/// <summary>
    /// lvlId 怪物ID
    /// startPos 我当前再世界坐标的位置
    /// target 我要移动到的目标挂点 宝箱位置
    /// </summary>
	public void MoveToTarget(int lvlId, Vector3 startPos, GameObject target)
    {
        //播放怪物动画
        ani.ChangeStatus(lvlId);
        UtilsGameObject.SetActive(gameObject, true);

        // 设定我自己的起始点
        gameObject.transform.position = startPos;

        tp.transform.localPosition = Vector3.one;
        tp.from = startPos;

        tp.to = target.transform.position;
        tp.PlayTween();

        ts.PlayTween();
    }
}
