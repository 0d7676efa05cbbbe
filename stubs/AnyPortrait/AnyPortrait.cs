// Stand-in for the AnyPortrait plug-in: src/ only imports its namespace, so it holds just the portrait component.
using UnityEngine;

namespace AnyPortrait
{
	public class apPortrait : MonoBehaviour
	{
	}
}
