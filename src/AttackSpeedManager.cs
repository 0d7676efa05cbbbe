/*
 * Keeps a registered set of Spine SkeletonAnimations at the current attack speed. Init gets the
 * base speed for a bmt through GetBaseAtkSpeed, or uses 1 if that delegate is unset, and resets
 * curSpeed to it. OnAtkSpeedChange passes a new speed to each animation's timeScale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttackSpeedManager : SingerObject<AttackSpeedManager>
{
    public Func<int, float> GetBaseAtkSpeed;
    int curBmt = -1;
    public float curSpeed;
    public float baseSpeed;
    public List<Spine.Unity.SkeletonAnimation> animations = new List<Spine.Unity.SkeletonAnimation>();
    public void Init(int bmt)
    {
        // Calling Init again with the same bmt keeps the current speeds. Because curBmt starts at
        // -1, the first call with any other value always runs.
        if (bmt == curBmt) return;
        curBmt = bmt;
        baseSpeed = 1.0f;
        if (GetBaseAtkSpeed != null)
        {
            baseSpeed = GetBaseAtkSpeed(bmt);
        }
        curSpeed = baseSpeed;
    }
    public void OnBaseAtkSpeedChange()
    {
        if (GetBaseAtkSpeed != null)
        {
            baseSpeed = GetBaseAtkSpeed(curBmt);
        }
    }
    public void OnAtkSpeedChange(float speed)
    {
        // Init sets curSpeed without touching timeScale, so a later call with that same speed
        // returns here and does not apply it.
        if (curSpeed == speed) return;
        curSpeed = speed;
        animations.ListDoSomething((ani,ind)=> {
            ani.timeScale = speed;
        });
    }

    public void AddAnimation(Spine.Unity.SkeletonAnimation ani)
    {
        if (ani == null) return;
        if (!animations.Contains(ani))
        {
            animations.Add(ani);
        }
    }
    public void RemoveAnimation(Spine.Unity.SkeletonAnimation ani)
    {
        if (ani == null) return;
        if (animations.Contains(ani))
        {
            animations.Remove(ani);
        }
    }
}
