// Stand-in for the Unity engine: what the NGUI stand-in needs that the engine stand-in lacks (the raycast hit UICamera.lastHit holds).
namespace UnityEngine
{
	public partial struct RaycastHit
	{
		public Vector3 normal;
	}
}
