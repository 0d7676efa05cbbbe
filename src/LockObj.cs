/*
 * Every frame, places this object at the target's position plus a fixed offset, in local or world
 * space, and can also turn it to face the target.
 */
using UnityEngine;

public class LockObj:MonoBehaviour
{

	public Transform target;
	public Vector3 distance;
	/// <summary>
	/// 是否需要始终对自身看向目标物体
	/// </summary>
	public bool isLookAt = false;
	public bool isLocalPosition = true;

	void Update() {
	
		if (isLocalPosition) {
			// Local mode only lines up when both objects share the same parent space.
			transform.localPosition = target.localPosition + distance;
		} else {
			transform.position = target.position + distance;
		}

		if(isLookAt){
			transform.LookAt(target);
		}

	}

}
