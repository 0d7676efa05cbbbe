// Stand-in for the Unity engine: the raycast hit (UICamera.lastHit holds one).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 normal;
	}
}
