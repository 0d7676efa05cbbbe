// Stand-in for the NGUI interface kit: UICamera (event system and the Tap/Drag input dispatch), UIEventListener, UIDragDropItem, NGUITools.
using UnityEngine;

/// <summary>
/// Input comes from the host and tests through Tap and Drag, which name the object under the pointer.
/// Only active objects take input, and no object whose UIButton is disabled. The pointer sits at the
/// object's screen position (the UI camera's, or world + half the screen size without a camera).
/// </summary>
public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	/// <summary>The host stands for a phone.</summary>
	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static System.Action onSchemeChange;
	public static Camera currentCamera;
	public static GameObject hoveredObject;
	public static RaycastHit lastHit;
	public static Vector3 lastWorldPosition;

	public bool allowMultiTouch = true;

	const int dragFrames = 6;

	public static bool Tap(GameObject go)
	{
		if (!TakesInput(go)) return false;
		currentCamera = FindCamera();
		Vector3 pos = ScreenPos(go);
		Over(go);
		Input.SetPointer(pos, true);
		Send(go, "OnPress", true);
		Player.Frame();
		Send(go, "OnPress", false);
		Send(go, "OnClick", null);
		Input.SetPointer(pos, false);
		return true;
	}

	/// <summary>Drags from onto to's position: from gets the press, drag and release messages, to gets OnDrop(from).</summary>
	public static bool Drag(GameObject from, GameObject to)
	{
		if (!TakesInput(from) || to == null || !to.activeInHierarchy) return false;
		currentCamera = FindCamera();
		Vector3 a = ScreenPos(from);
		Vector3 b = ScreenPos(to);
		Over(from);
		// Input.mousePosition follows the pointer at the next frame, so each move runs a frame first.
		Input.SetPointer(a, true);
		Player.Frame();
		Send(from, "OnPress", true);
		Send(from, "OnDragStart", null);
		Vector3 last = a;
		for (int i = 1; i <= dragFrames; i++)
		{
			Vector3 p = Vector3.Lerp(a, b, (float)i / dragFrames);
			Input.SetPointer(p, true);
			Player.Frame();
			Send(from, "OnDrag", new Vector2(p.x - last.x, p.y - last.y));
			last = p;
		}
		Over(to);
		Send(from, "OnDragEnd", null);
		Send(to, "OnDrop", from);
		Send(from, "OnPress", false);
		Input.SetPointer(b, false);
		return true;
	}

	static bool TakesInput(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton[] bs = go.GetComponents<UIButton>();
		for (int i = 0; i < bs.Length; i++)
			if (!bs[i].isEnabled) return false;
		return true;
	}

	static void Over(GameObject go)
	{
		hoveredObject = go;
		lastWorldPosition = go.transform.position;
		lastHit = new RaycastHit { normal = Vector3.back };
	}

	static void Send(GameObject go, string message, object arg)
	{
		if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static Vector3 ScreenPos(GameObject go)
	{
		Vector3 w = go.transform.position;
		if (currentCamera != null) return currentCamera.WorldToScreenPoint(w);
		return new Vector3(w.x + Screen.width / 2f, w.y + Screen.height / 2f, w.z);
	}

	static Camera FindCamera()
	{
		Camera cam = null;
		UICamera ui = Object.FindObjectOfType<UICamera>();
		if (ui != null)
		{
			Camera[] cams = ui.GetComponents<Camera>();
			if (cams.Length > 0) cam = cams[0];
		}
		if (cam == null) cam = Camera.main;
		if (cam == null) cam = Object.FindObjectOfType<Camera>();
		return cam;
	}
}

/// <summary>Turns the input messages of its object into delegates.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	[System.NonSerialized] public VoidDelegate onClick;
	[System.NonSerialized] public VoidDelegate onDragStart;
	[System.NonSerialized] public VectorDelegate onDrag;
	[System.NonSerialized] public VoidDelegate onDragEnd;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener[] found = go.GetComponents<UIEventListener>();
		return found.Length > 0 ? found[0] : go.AddComponent<UIEventListener>();
	}
}

/// <summary>An item that can be dragged and dropped: on release it hands over the object under the pointer.</summary>
public class UIDragDropItem : MonoBehaviour
{
	void OnDragEnd() { OnDragDropRelease(UICamera.hoveredObject); }

	protected virtual void OnDragDropRelease(GameObject surface) { }
}

public static class NGUITools
{
	/// <summary>A copy of prefab under parent, at its origin, unrotated, unscaled, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void Destroy(Object obj)
	{
		if (obj != null) Object.Destroy(obj);
	}

	/// <summary>min..max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}
}
