/*
 * Plays three HelpTween objects one after another, starting each one 0.33 seconds after the
 * previous, so the last starts about 0.66 seconds in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelpManager : MonoBehaviour
{
    public HelpTween t0, t1, t2;

    void Start()
    {
    }

    void Update()
    {
    }


    public void PlayTween()
    {
        StartCoroutine(PlayTweens());

    }

    IEnumerator PlayTweens()
    {
        t0.PlayTween();
        yield return new WaitForSeconds(0.33f);

        t1.PlayTween();
        yield return new WaitForSeconds(0.33f);

        t2.PlayTween();
        yield return new WaitForSeconds(0.33f);
    }
}
