/*
 * Flies the object back and forth between startPos and endPos using an added PathMove. It hides
 * the object and fires OnEnd when the path ends or StopMove is called. The path and speed are
 * built once in Awake, so startPos, endPos, flyTimes and speed must be set before then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyRoundLineComponent : MonoBehaviour
{
    public System.Action OnEnd = null;

    public Transform startPos;
    public Transform endPos;
    private PathMove move;
    [Header("飞行次数")]
    public int flyTimes = 2;
    [Header("是否回到开头结束")]
    public bool isBackStart = true;
    [Header("速度")]
    public int speed = 150;
    private bool isFirst = true;
    void Awake()
    {
        UtilsGameObject.SetActive(gameObject, false);
        move = gameObject.AddComponent<PathMove>();
        move.speed = speed;
        move.OnMoveEnd = () =>
        {
            UtilsEvent.Excute(OnEnd);
            UtilsGameObject.SetActive(gameObject, false);
        };
        move.paths = new List<Vector3>();
        // With flyTimes 2 and isBackStart set, the path is start, end, start, end, start: five
        // points.
        for (int i = 0; i < flyTimes; i++)
        {
            move.paths.Add(startPos.localPosition);
            move.paths.Add(endPos.localPosition);
        }
        if (isBackStart)
        {
            move.paths.Add(startPos.localPosition);
        }
    }
    public void StopMove()
    {
        move.Stop();
        UtilsGameObject.SetActive(gameObject, false);
        UtilsEvent.Excute(OnEnd);
    }
    public void StartMove()
    {
        if (isFirst)
        {
            isFirst = false;
            UtilsGameObject.SetActive(gameObject, true);
            move.Reset();
            move.StartMove();

        }
        else
        {
            // Activated before StartCoroutine, which needs an active object. Later runs snap to
            // the start and wait one frame before restarting the move.
            UtilsGameObject.SetActive(gameObject, true);
            gameObject.transform.localPosition = startPos.localPosition;
            StartCoroutine(waitToMove());
        }
    }
    IEnumerator waitToMove()
    {
        yield return null;
        move.Reset();
        move.StartMove();
    }
}
