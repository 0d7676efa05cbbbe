/*
 * A CutDown that carries one extra integer for its callers.
 */
using UnityEngine;
public class CutDownHasData : CutDown
{
    public int data = 0;
}
