/*
 * Scene component that shares open and close animation curves through a static inst set in Awake.
 */
using UnityEngine;
public class AnimationUtils : MonoBehaviour
{

    public static AnimationUtils inst;
    public AnimationCurve animOpen;
    public AnimationCurve animClose;

    void Awake()
    {
        inst = this;
    }
    
}
