/*
 * Moves an object along waypoints at a fixed speed in local space, one step per fixed update.
 * Awake offsets the waypoints by the starting local position and queues them in curList. StartMove
 * snaps to the first queued point and starts motion, and each step moves toward the head of the
 * queue, dequeuing it once reached. When the queue empties, Loop requeues the path, Pingpong
 * reverses and requeues it, and Onece stops; OnMoveEnd fires in each case.
 */
using System; using System.Collections.Generic; using UnityEngine;

public class PathMove : Game_Element
{
    [Header("移动方式")] public MoveType moveType = MoveType.Onece;
    [Header("速度")] public float speed = 1f;
    [Header("是否开始就播放")] public bool isPlayAwake;
    [Header("是否冻结旋转")] public bool isFreezeRotation = true;

    public Action OnMoveEnd;
    public List<Vector3> paths;
    /// <summary>
    /// Waypoints still to visit; the head is the current target.
    /// </summary>
    private List<Vector3> curList = new List<Vector3>();
    private bool isStop = true;
    private bool isLocal = true;
    private bool isEasyMode = true;

    public void StartMove()
    {
        if (curList == null || curList.Count == 0)
        {
            return;
        }

        var p = curList[0];
        curList.RemoveAt(0);
        if (isLocal)
        {
            transform.localPosition = p;
        }

        isStop = false;
    }


    public void Stop()
    {
        isStop = true;
    }

    public void Continue()
    {
        isStop = false;
    }

    /// <summary>
    /// Refills the queue from paths without moving or resuming; StartMove must follow to snap and
    /// go.
    /// </summary>
    public void Reset()
    {
        curList.Clear();
        curList.AddRange(paths);
    }


    void Awake()
    {
        paths = paths ?? new List<Vector3>();
        if (isLocal)
        {
            // Makes waypoints relative to the start: (0,1,0) with a start of (2,0,0) becomes
            // (2,1,0).
            paths.ListDoSomething((p, ind) => { paths[ind] = p + transform.localPosition; });
        }

        curList.AddRange(paths);
        if (isPlayAwake)
        {
            StartMove();
        }
    }

    protected override void DoFixedUpdate()
    {
        if (isStop)
        {
            return;
        }

        if (curList.Count == 0)
        {
            if (moveType == MoveType.Loop)
            {
                curList.AddRange(paths);
                StartMove();
            }
            else if (moveType == MoveType.Pingpong)
            {
                // Reverses paths in place, so each Pingpong turn flips the stored order; the first
                // point is then the endpoint just reached, so the snap does not move the object.
                ReversePos();
                StartMove();
            }
            else
            {
                isStop = true;
                OnMoveEnd.Excute();
                return;
            }

            OnMoveEnd.Excute();
        }

        if (isEasyMode)
        {
            MoveEasyLogic();
        }
        else
        {
            MoveProLogic();
        }
    }


    void MoveProLogic()
    {
    }

    void MoveEasyLogic()
    {
        var nextPos = GetNextPos();
        if (!isFreezeRotation)
        {
            transform.LookAt(nextPos);
        }

        if (isLocal)
        {
            var offset = nextPos - transform.localPosition;
            // If the remaining distance fits in one step, snaps to the point and dequeues it so
            // the object never overshoots; at speed 1 and a 0.02 s step, a target 0.015 away is
            // snapped.
            if (offset.magnitude <= speed * Time.fixedDeltaTime)
            {
                transform.localPosition = nextPos;
                curList.RemoveAt(0);
            }
            else
            {
                transform.localPosition += offset.normalized * speed * Time.fixedDeltaTime;
            }
        }
    }

    Vector3 GetNextPos()
    {
        return curList[0];
    }

    void ReversePos()
    {
        paths.Reverse();
        curList.AddRange(paths);
    }


    public enum MoveType
    {
        Onece,
        Loop,
        Pingpong
    }
}
