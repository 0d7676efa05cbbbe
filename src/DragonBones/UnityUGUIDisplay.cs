/*
 * Draws a mesh supplied from outside inside a Unity UI canvas. OnPopulateMesh builds no geometry
 * of its own, so what appears is only sharedMesh, which both the PreRender rebuild and every
 * Update push to the CanvasRenderer. Setting texture marks the material dirty, and mainTexture
 * falls back to the material's texture while none is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        [HideInInspector]
        public Mesh sharedMesh;

        Texture _texture;

        public override Texture mainTexture
        {

            get
            {
                if (_texture == null)
                {
                    return material.mainTexture;
                }

                return _texture;
            }
        }

        public Texture texture
        {
            get
            {
                return _texture;
            }

            set
            {
                if (_texture == value)
                {
                    return;
                }

                _texture = value;
                // Marking the material dirty makes the canvas read mainTexture again on its next
                // update, which is how the new texture shows.
                SetMaterialDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);

            // A culled renderer gets no new mesh from the rebuild.
            if (canvasRenderer.cull)
            {
                return;
            }

            if (update == CanvasUpdate.PreRender)
            {
                canvasRenderer.SetMesh(this.sharedMesh);
            }
        }

        void Update()
        {
            canvasRenderer.SetMesh(this.sharedMesh);
        }
    }
}
