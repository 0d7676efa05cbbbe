/*
 * Holds an inspector-assigned list of components for other code to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComponentCollecte : MonoBehaviour {

    public List<Component> CollecteComponents;
}
