/*
 * Lets a sprite be drawn in grey by swapping its material for one that uses the Unlit/Grey UI
 * shader on the atlas texture. All sprites on the same atlas share one grey material through a
 * static dictionary that counts its users. Each sprite adds itself in Awake (or, when its atlas is
 * set later, at the first read of material) and removes itself in OnDestroy, and the last one out
 * destroys the material. A change to isGrey takes effect the next time material is read, which
 * re-registers the sprite so the panel rebuilds with the new material.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Holds one atlas's shared grey material and the number of sprites using it.
/// </summary>
public class GrayAtlasCounter
{
    public int count = 0;
    public Material meterial;

    public GrayAtlasCounter()
    {

    }
}

[ExecuteInEditMode]
public  class GreyableSprite : UISprite
{
    private Material greyMat = null;
    private Material normalMat = null;

    /// <summary>
    /// An entry is removed once its count drops to zero or below.
    /// </summary>
    static Dictionary<UIAtlas, GrayAtlasCounter> grayAtlas = new Dictionary<UIAtlas, GrayAtlasCounter>();

    [HideInInspector]
    [SerializeField]
    public bool  isGrey = false;
    bool lastSet = false;
    UIPanel panel;
    protected override void Awake ()
    {
        base.Awake ();
        Initialize();
    }

    private void Initialize()
    {
        // Without an atlas yet, the first read of material after one is set initializes.
        if (this.atlas == null)
            return;
        normalMat = this.atlas.spriteMaterial;
        if ( grayAtlas.ContainsKey(this.atlas ))
        {
            greyMat = grayAtlas[this.atlas].meterial;
            grayAtlas[this.atlas].count++;
        }
        else
        {
            greyMat = new Material(Shader.Find("Unlit/Grey UI"));
            greyMat.mainTexture = normalMat.mainTexture;
            grayAtlas[this.atlas] = new GrayAtlasCounter(){meterial = greyMat,count = 1};
        }
        // Recording the current state means no refresh happens until isGrey actually changes.
        lastSet = isGrey;
    }
    public override Material material
    {
        get
        {
            if (greyMat == null)
                Initialize();
            UpdatePanel();
            if (isGrey)
                return greyMat;
            else
                return normalMat;
        }
    }
    private void UpdatePanel()
    {
        if (lastSet == isGrey)
        {
            return;
        }
        lastSet = isGrey;
        // Running the base disable and then enable handlers re-registers the widget, so the
        // material it now reports is picked up.
        base.OnDisable ();
        base.OnEnable ();
        
    }
    private void OnDestroy()
    {
        if (greyMat == null)
            return;
        if (grayAtlas.ContainsKey( this.atlas ))
        {
            grayAtlas[this.atlas].count-- ;
            if (grayAtlas[this.atlas].count <= 0)
            {
                grayAtlas.Remove(this.atlas );
                // DestroyImmediate is used because the script runs in edit mode, where Destroy is
                // not allowed.
                Object.DestroyImmediate(greyMat);
            }
        }
        else
        {
            Object.DestroyImmediate(greyMat);
        }
        greyMat = null;
        
    }

}
