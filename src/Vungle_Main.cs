/*
 * The second ad network's entry point, beside Admob_Main. There is no ad network here, so loading
 * a placement has nothing to do.
 */
using UnityEngine;

public class Vungle_Main : MonoBehaviour
{
    public void onLoadPlacement3()
    {

    }
}
