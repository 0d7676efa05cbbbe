/*
 * Lays out a level progress strip made of a start marker, a row of evenly spaced unit icons, a bar
 * and an end marker. Init sets up the ListView callbacks and caches the bar widget and half the
 * width of the start marker. SetData hands the layout to a coroutine, which places the markers
 * around count units set unitSpace apart. It then fills the units up to the current index and sets
 * the bar's fill fraction.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvlComponent:MonoBehaviour
{

	public Transform start;
	public Transform end;
	public UILabel labStart;
	public UILabel labEnd;
	public UIProgressBar bar;
	private UIWidget barWid;
	public LvlComponentUnit unitSrc;
	public ListView listUnit;

	public int unitSpace = 70;

	public Vector3 startEndSpace = new Vector3(30,0,0);
	
	private int curIndex;

	private float y;
	private Vector3 wid;

	public void Init(){
	
		listUnit.OnInitItemEvent = (ListItem _it)=>{
			LvlComponentUnit lcu = _it.GetComponent<LvlComponentUnit>();
			_it.AddCustomObj("lcu",lcu);
		};
		listUnit.OnDisplayItemEvent = (ListItem _it,object _data)=>{
			int ind = (int)_data;
			LvlComponentUnit lcu = _it.GetCustomObj<LvlComponentUnit>("lcu");
			if(lcu == null)
				return;
			// Units up to and including the current index show as full.
			if(ind<=curIndex){
				lcu.SetFull();
			}else{
				lcu.SetEmpty();
			}
		};

		if (listUnit.grid != null) {
			listUnit.grid.cellWidth = unitSpace;
		}

		tfBar = bar.transform;
		barWid = bar.GetComponent<UIWidget> ();

		y = start.localPosition.y;
		wid = new Vector3 (start.GetComponent<UIWidget>().width/2-5,0,0);
	
	}

	public void SetData(int _start,int _end,int count,int _curIndex){
		StartCoroutine (waitToDo(_start,_end,count,_curIndex));
	}
		
	private System.Collections.IEnumerator waitToDo(int _start,int _end,int count,int _curIndex){
		// Yielding a float waits one frame, not one second.
		yield return 1f;
		
		// Centres the units. Example: count 5, unitSpace 70 and startEndSpace.x 30 give x =
		// -(2*70+30) = -170, minus half the start marker's width.
		start.localPosition = new Vector3 (-((count-1)/2f*(unitSpace)+startEndSpace.x),y,0) - wid;
		tfBar.localPosition = start.localPosition + wid;
		
		if (barWid != null) {
			// Same example: 4*70 + 30*2 = 340.
			barWid.width = (count-1)*unitSpace + (int)startEndSpace.x*2;
		}

		listUnit.transform.localPosition = tfBar.localPosition + startEndSpace;
		
		end.localPosition = tfBar.localPosition + new Vector3 ((barWid != null ? barWid.width : 0)+wid.x,0,0);
		
		curIndex = _curIndex;
		
		data.Clear ();
		for (int i = 0; i < count; i++) {
			data.Add(i);
		}
		
		listUnit.SetData<int>(data);
		
		UtilsNGUI.SetText (labStart, _start);
		UtilsNGUI.SetText (labEnd, _end);
		
		// The extra 1 in both numbers keeps the bar short of full at the last unit. Example: index
		// 2 of 5 gives 3/6 = 0.5, and index 4 gives 5/6.
		bar.value = (float)(_curIndex+1)/(float)(count+1);
	}

	private Transform  tfBar;
	private List<int> data = new List<int>();

}
