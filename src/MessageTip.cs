/*
 * Shows a short toast message. inst loads the MessageTip prefab on first use, places it under the
 * UI manager's message parent and sets it to message depth. Show resets the tweens, plays the in
 * tween, sets the background sprite and the text, and starts a CutDown timer for showTime. When
 * the timer ends the out tween plays; when that tween finishes, the object is hidden and the
 * pending callback runs once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageTip:MonoBehaviour
{

	#region 实例化
	private static MessageTip _inst;
	public static MessageTip inst {
		get{
			if(_inst == null){
				GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(tipPath);
				UtilsGameObject.SetParent(go, SingerObject<UIManager>.inst.messageParent);
				_inst = go.GetComponent<MessageTip>();
				_inst.panel.depth = (int)UIManager.DepthType.Message;
				go.transform.localPosition = new Vector3(0,0,-350);
			}
			return _inst;
		}
	}
	#endregion

	private System.Action callBack;

	/// <summary>
	/// 默认MessageTip 背景类型
	/// </summary>
	public const string MessageType1 = "Warning";
	public const string MessageType2 = "Warning_2";

	public const string tipPath = "UI/MessageTip";

	public UIWidget self;
	public UIPanel panel;
	public UISprite sp;
	public UILabel tip;
	public UITweener inTw;
	public UITweener outTw;

	private List<UITweener> tws;

	public float showTime = 1;

	/// <summary>
	/// string txt   提示语
	/// string bgSP  背景图片类型可以选默认两种：MessageType1,MessageType2
	/// </summary>
	public void Show(string txt,string bgSp = null,System.Action _callBack = null){

		init ();
		reset ();
		
		// A null callback leaves in place any callback still pending from an earlier Show. That
		// callback then runs when this message closes.
		if(_callBack!=null)
			callBack =_callBack;

		UtilsGameObject.SetActive (gameObject, true);
		UtilsNGUI.PlayTween (inTw,false);
		
		if(string.IsNullOrEmpty(bgSp))
			bgSp = MessageType1;
		
		UtilsNGUI.SetSprite (sp,bgSp);
		UtilsNGUI.SetText (tip,txt);
		
		if (cd == null) {
			cd = UtilsGameObject.MayComponent<CutDown>(gameObject);
			cd.OnTimeEnd = (CutDown _cd)=>{
				UtilsNGUI.PlayTween(outTw,false);
			};
		}
		
		cd.StartCutDown (showTime,false);
		
	}

	private void init(){
	
		if (tws == null) {
			tws = new List<UITweener>();
			tws.Add (inTw);
			tws.Add (outTw);

			// On the first Show, showTime is replaced by the game setting's value.
			inst.showTime = SceneProjectEntry.gameSetting.tips0_time;

			UtilsNGUI.SetTweenFinishEvent (outTw, (UITweener _tw)=>{
				UtilsGameObject.SetActive (gameObject, false);
				UtilsEvent.Excute(callBack);
				callBack = null;
			});
		}
		
		if (self == null) {
			self = gameObject.GetComponentInChildren<UIWidget>();
		}

	}

	private void reset(){
	
		// Stops tweens left over from an earlier message before the new one plays.
		UtilsNGUI.DisabledTweens (tws);

		if (self != null) {
			self.alpha = 1;
		}

		// Restores the alpha and scale that the tweens may have changed.
		gameObject.transform.localScale = Vector3.one;

	}

	private CutDown cd;

}
