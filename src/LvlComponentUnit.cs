/*
 * One unit icon that shows or hides its full child. When it is turned on from hidden, it also
 * enables the first child of full.
 */
using UnityEngine;

public class LvlComponentUnit:MonoBehaviour
{

	public GameObject full;

	public void SetEmpty(){
		UtilsGameObject.SetActive (full,false);
	}

	public void SetFull(){
	
		if (full.transform.childCount > 0 && !full.activeSelf) {
			full.transform.GetChild(0).gameObject.SetActive(true);
		}

		UtilsGameObject.SetActive (full,true);
	}

}
