/*
 * Plays one flying currency icon. It shows itself and runs its sprite animation and scale tween,
 * then after aniCd seconds tweens in world space from wherever it now sits to the target.
 * OnMoveEnd is raised when that move finishes, and Play's argument becomes the move's duration.
 */
using UnityEngine;
using System;

public class MoneyMove : MonoBehaviour
{
    public int id;
    public float aniCd = 0.5f;
    public System.Action OnMoveEnd;

    public UISpriteAnimation spAni;
    public TweenPosition tp;
    public TweenScale ts;
    public Transform target;
    CutDown cd;
    bool isFirst = true;
    float sec = 1;
    public void Play(float _sec)
    {
        sec = _sec;
        UtilsGameObject.SetActive(gameObject, true);

        // The finish hook and the world-space end point are set only on the first Play, so the
        // target's position at that moment is used for every later flight.
        if (isFirst)
        {
            isFirst = false;
            tp.from = transform.position;
            tp.to = target.position;
            tp.worldSpace = true;

            UtilsNGUI.SetTweenFinishEvent(tp, (_tw) => {
                UtilsEvent.Excute(OnMoveEnd);
            });
        }
        if (tp != null)
        {
            tp.enabled = false;
        }
        if (ts != null)
        {
            ts.enabled = false;
        }

        UtilsNGUI.PlayAnimatiob(spAni);
        
        if (cd == null)
        {
            cd = gameObject.AddComponent<CutDown>();
        }
        // OnTimeEnd is assigned rather than added, so repeated Play calls keep a single Move
        // callback.
        cd.OnTimeEnd = (_cd) => {
            Move();
        };
        
        UtilsNGUI.PlayTween(ts);
        cd.StartCutDown(aniCd);
    }

    void Move()
    {
        tp.duration = sec;
        tp.from = tp.transform.position;//更新from值
        UtilsNGUI.PlayTween(tp);
    }
}
