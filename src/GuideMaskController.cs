/*
 * Drives a circular mask shader: the material's center gets the target's x and y, and its radius
 * gets the given value, which Hide sets to 0.
 */
using UnityEngine;

public class GuideMaskController : MonoBehaviour
{
    public Material mat;
    public UITexture tex;

    /// <summary>
    /// Only x and y are written; z and w stay at their initial zero.
    /// </summary>
    Vector4 center = new Vector4();

    public void SetTransform(Vector3 pos, float radius)
    {
        center.x = pos.x;
        center.y = pos.y;
    
        if (mat != null)
        {
            mat.SetVector("_Center", center);
            mat.SetFloat("_Silder", radius);
            // Nothing is pushed when no material is assigned.
            applay();
        }      
    }

    public void Hide()
    {
        if (mat != null)
        {
            mat.SetFloat("_Silder", 0f);
            applay();
        }
    }

    void applay()
    {
        // Setting null first makes the second assignment a change of reference, so the texture
        // takes the updated material again.
        tex.material = null;
        tex.material = mat;
    }


}
