/*
 * Shows goPanel once a Spine animation finishes. Awake initialises the SkeletonAnimation and
 * subscribes to its Complete event before OnEnable runs. Each time the object is enabled with
 * goPanel assigned, the panel is hidden and the configured animation restarts on track 0 without
 * looping. The Complete event then shows the panel again.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
/// <summary>
/// 脚本需要挂在骨骼动画物体上，当动画播放完成调用监听
/// </summary>
public class SkeEnable : MonoBehaviour
{

    SkeletonAnimation mSkeletonAnimation;

    Spine.AnimationState spineAnimationState;

    public GameObject goPanel;

    private void Awake()
    {
        mSkeletonAnimation = GetComponent<SkeletonAnimation>();
        mSkeletonAnimation.Initialize(true);
        spineAnimationState = mSkeletonAnimation.state;
        spineAnimationState.Complete += onSkeFinish;
    }
    public void onSkeFinish(Spine.TrackEntry trackEntry) {
        Debug.Log("动画播放完");
        if (goPanel !=null) {
            goPanel.SetActive(true);
        }
    }
    private void OnEnable()
    {
        if (goPanel !=null) {
            goPanel.SetActive(false);
            //重新播放动画
            Debug.Log(spineAnimationState);
            spineAnimationState.SetAnimation(0, mSkeletonAnimation.AnimationName, false);
        }
    }
}
