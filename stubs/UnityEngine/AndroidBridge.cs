// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): the game's Java side answers SDKManager's calls by message to "sdkManager" one frame later.
using System;
using System.Collections;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		// Billing answers unpaid; only tests may set this to have it answer paid.
		public static bool AnswerPaid;
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Dispose() { }

		public T GetStatic<T>(string fieldName) { return Make<T>(fieldName); }
		public void Call(string methodName, params object[] args) { Log(methodName, args, null); }
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args, null); return Make<T>(methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args, null); return Make<T>(methodName); }

		// Ads, toasts and the like are logged; a video, a payment and the exit are answered.
		public void CallStatic(string methodName, params object[] args)
		{
			string reply = methodName == "showVideoAd" ? "VideoSuccessCallBack"
				: methodName == "doPay" ? (AnswerPaid ? "PaySuccessCallBack" : "PayFailourCallBack")
				: methodName == "exitMyGame" ? "QuitCallBack" : null;
			Log(methodName, args, reply);
			var target = reply == null ? null : GameObject.Find("sdkManager");
			if (target == null) return;
			var runner = target.GetComponent<AndroidBridgeReply>();
			if (runner == null) runner = target.AddComponent<AndroidBridgeReply>();
			runner.StartCoroutine(Reply(target, reply));
		}

		static IEnumerator Reply(GameObject target, string reply)
		{
			yield return null;
			if (target != null) target.SendMessage(reply, "", SendMessageOptions.DontRequireReceiver);
		}

		void Log(string methodName, object[] args, string reply)
		{
			Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")" + (reply == null ? "" : " -> " + reply));
		}

		static T Make<T>(string name)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// Runs the bridge's answers as coroutines on the object they go to.
	internal class AndroidBridgeReply : MonoBehaviour
	{
	}
}
