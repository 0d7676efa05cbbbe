/*
 * Helpers for cloning, reparenting, activating and locating scene objects. Each method does
 * nothing, or returns null or an empty string, when given a null object, so callers can skip their
 * own checks.
 */
using UnityEngine;

public static class UtilsGameObject
{
    #region 克隆go c
    
    /// <summary>
    /// 克隆go
    /// </summary>
    /// <param name="go"></param>
    /// <param name="sameParent"></param>
    /// <returns></returns>
    public static GameObject Clone(this GameObject go, bool sameParent = false)
    {
        if (go == null)
            return null;

        // The clone joins the original's parent only when asked and when a parent exists;
        // otherwise it is placed at the scene root.
        if (sameParent && go.transform.parent != null)
            return GameObject.Instantiate(go, go.transform.parent);

        return GameObject.Instantiate(go);
    }

    public static void SetEnabled(MonoBehaviour wid, bool flag)
    {
        if (wid != null)
        {
            wid.enabled = flag;
        }
    }
    #endregion

    #region 修改gameObject
    /// <summary>
    /// 根据go isActive
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isActive"></param>
    public static void SetActive(GameObject go, bool isActive)
    {
        if (go != null)
            go.SetActive(isActive);
    }

    public static void SetActive(Component com, bool isActive)
    {
        if (com != null)
            com.gameObject.SetActive(isActive);
    }


    /// <summary>
    /// 设置go的父对象
    /// </summary>
    /// <param name="go"></param>
    /// <param name="parent"></param>
    /// <param name="isSameLayer"></param>
    public static void SetParent(GameObject go, GameObject parent, bool isSameLayer = true)
    {
        if (go != null && parent != null)
        {
            // Local scale and position are saved because assigning transform.parent keeps the
            // world pose and rewrites them; restoring them keeps the object's layout relative to
            // the new parent.
            var localScale = go.transform.localScale;
            var localPos = go.transform.localPosition;

            go.transform.parent = parent.transform;

            go.transform.localScale = localScale;
            go.transform.localPosition = localPos;

            //是否同层
            if (isSameLayer)
            {
                // Only this object's layer changes; its children keep theirs.
                go.layer = parent.layer;
            }
        }
    }

    /// <summary>
    /// 获取go的场景路径
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static string GetScenePath(GameObject go)
    {
        if (go != null)
        {
            var tans = go.transform;
            var path = tans.name;
            // Prepends each ancestor's name, so a button under Panel under Root gives
            // Root/Panel/button.
            while (tans.parent != null)
            {
                path = tans.parent.name + "/" + path;
                tans = tans.parent;
            }
            return path;
        }
        return string.Empty;
    }

    public static T MayComponent<T>(GameObject go) where T : Component
    {
        if (go != null)
        {
            T ret = go.GetComponent<T>();

            // Adds the component only when the object lacks one, so repeated calls return the same
            // instance.
            if (ret == null)
                ret = go.AddComponent<T>();

            return ret;
        }

        return null;
    }

    public static void SetPosition(GameObject go, Vector3 pos, bool isLocal)
    {
        if (go != null)
        {
            // isLocal chooses between the position relative to the parent and the world position.
            if (isLocal)
            {
                go.transform.localPosition = pos;
            }
            else
            {
                go.transform.position = pos;
            }
        }
    }
    #endregion
}
