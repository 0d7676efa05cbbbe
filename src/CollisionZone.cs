/*
 * Raises OnTriggerEvent whenever any collider enters this object's trigger, whichever collider it
 * is.
 */
using UnityEngine;
using System;
/// <summary>
/// 碰撞区域
/// </summary>
public class CollisionZone : MonoBehaviour {

	public Action OnTriggerEvent;

    void OnTriggerEnter(Collider col)
    {
        if(OnTriggerEvent != null)
        {
            OnTriggerEvent();
        }
    }
}
