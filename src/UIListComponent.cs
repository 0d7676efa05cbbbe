/*
 * A list of components set in the inspector, read back by index and type, like ComponentCollecte.
 * GetComponent<T>(index) gives null when the index is out of range or the entry is not a T.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIListComponent : MonoBehaviour
{
    public List<Component> components;

    public T GetComponent<T>(int index) where T : Component
    {
        return components.GetByIndex(index) as T;
    }
}
