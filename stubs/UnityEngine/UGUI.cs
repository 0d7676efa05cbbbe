// Stand-in for Unity's UI system (UnityEngine.UI, UnityEngine.EventSystems) and scene loading: only the graphic base classes src/ builds on.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasRenderer : Component
	{
		public bool cull;
		public void SetMesh(Mesh mesh) { }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public enum CanvasUpdate { PreRender }

	public class VertexHelper
	{
		public void Clear() { }
	}

	public abstract class Graphic : UIBehaviour
	{
		public virtual Material material { get; set; }
		public virtual Texture mainTexture { get { return null; } }
		public CanvasRenderer canvasRenderer
		{
			get
			{
				var r = GetComponent<CanvasRenderer>();
				return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
			}
		}
		public virtual void SetMaterialDirty() { }
		public virtual void Rebuild(CanvasUpdate update) { }
		protected virtual void OnPopulateMesh(VertexHelper vh) { }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// One scene here: loading another is only logged.
		public static void LoadScene(int sceneBuildIndex) { Debug.Log("LoadScene " + sceneBuildIndex); }
	}
}
