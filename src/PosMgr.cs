/*
 * Looks up position markers by index: world position, each marker's DirComponent and a depth
 * value, each with a default when the lookup yields null. Start builds dirs from the markers'
 * DirComponents, so dirs matches poses index for index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PosMgr : MonoBehaviour
{
    public List<Transform> poses;
    public List<DirComponent> dirs;
    public List<IntComponent> depth;

    void Start()
    {
        if (poses != null)
        {
            dirs = new List<DirComponent>();
            UtilsCollections.ListDoSomething(poses, (pos, ind) => { dirs.Add(pos.GetComponent<DirComponent>()); });
        }
    }

    public Vector3 GetPos(int ind)
    {
        var pos = UtilsCollections.GetByIndex(poses, ind);
        if (pos != null)
        {
            return pos.position;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Needs an exact world-position match; it returns 0 when none matches, which looks the same as
    /// a match at index 0.
    /// </summary>
    public int GetPosIndex(Vector3 pos)
    {
        for (int i = 0; i < poses.Count; i++)
        {
            if (pos == poses[i].position)
            {
                return i;
            }
        }

        return 0;
    }

    public DirComponent.DirType GetDir(int ind)
    {
        var dir = UtilsCollections.GetByIndex(dirs, ind);
        if (dir != null)
        {
            return dir.dir;
        }

        return DirComponent.DirType.Left;
    }

    public int GetDepth(int ind)
    {
        var value = UtilsCollections.GetByIndex(depth, ind);
        if (value != null)
        {
            return value.data;
        }

        return 0;
    }

    /// <summary>
    /// Compares each marker's local position, not its world position, and returns the first index
    /// within offset, or -1.
    /// </summary>
    public int GetNearPosIndex(Vector3 pos, float offset)
    {
        for (int i = 0; i < poses.Count; i++)
        {
            if (Vector3.Distance(poses[i].transform.localPosition, pos) <= offset)
            {
                return i;
            }
        }

        return -1;
    }
}
