/*
 * Marks an object as a drop target whose flag tells dropped items whether to align with the
 * surface normal.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to create a surface that can receive dragged objects.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Surface (Example)")]
public class ExampleDragDropSurface : MonoBehaviour
{
	public bool rotatePlacedObject = false;
}
