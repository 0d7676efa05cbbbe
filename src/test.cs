/*
 * Debug hotkeys that work only when the scene entry's IsTest flag is set: M plays a prince unlock,
 * N shows the prince and the help tween, B opens the grid-unlock panel, V shows a money popup, and
 * C toggles a blank object on and off.
 */
using UnityEngine;

public class test : MonoBehaviour {
    GameObject go;
	// Use this for initialization
	void Start () {
        go = new GameObject("go");
	}
	
	// Update is called once per frame
	void Update () {
        if (!SceneProjectEntry.inst.IsTest)
            return;
        if (Input.GetKeyDown(KeyCode.M))
        {
            Panel_PrinceUnLockPanel.inst.PlayPrinceUnLock(3, true);
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            GameWindow.inst.princeSkeletonAnimation.gameObject.SetActive(true);
            GameWindow.inst.helps.gameObject.SetActive(true);
            GameWindow.inst.helps.GetComponent<HelpManager>().PlayTween();
        }
        if(Input.GetKeyDown(KeyCode.B))
        {
            Panel_BattleGridUnlockPanel.inst.Show();
        }
        if(Input.GetKeyDown(KeyCode.V))
        {
            // Shows the string product of 1000000 and 5 as Money1.
            UI_GetMoney.inst.SetDataAndShow(SLongNumberCalculator.multiply("1000000",5), SLongMoneyMgr.MoneyType.Money1);
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            go.SetActive(true);
            go.SetActive(false);
        }
    }
}
