// The host: it does Unity's part. It builds what the scene held, runs frames and carries out the
// commands (wait, tap, drag, key, show, windows, pause, resume, quit). The tests use it too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameHost
{
	/// <summary>Clears the engine and the game's singletons, then builds the scene as Unity's scene held it.</summary>
	public static void Start(string dataDir, SystemLanguage lang = SystemLanguage.English, bool isTest = false)
	{
		Player.Reset();
		ClearSingletons();
		Application.persistentDataPath = dataDir;
		Application.systemLanguage = lang;

		var scene = new List<GameObject>();
		GameObject Make(string name, params Type[] types)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			foreach (var t in types) go.AddComponent(t);
			scene.Add(go);
			return go;
		}
		// The entry wakes first: Cache's Awake reads the player's saved state, which the entry loads.
		Make("SceneProjectEntry", typeof(SceneProjectEntry)).GetComponent<SceneProjectEntry>().IsTest = isTest;
		var ads = Make("Admobs_Manager", typeof(Admobs_Manager), typeof(Admob_Main), typeof(Vungle_Main));
		ads.GetComponent<Admobs_Manager>().admob_Main = ads.GetComponent<Admob_Main>();
		ads.GetComponent<Admobs_Manager>().vungle_Main = ads.GetComponent<Vungle_Main>();
		Make("Common_Callback", typeof(Common_Callback));
		Make("Cache", typeof(Cache));
		Make("AdsManager", typeof(AdsManager));
		Make("Sender_Statistics", typeof(Sender_Statistics));
		Make("IAPManager", typeof(IAPManager));
		var anim = Make("AnimationUtils", typeof(AnimationUtils)).GetComponent<AnimationUtils>();
		anim.animOpen = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.1f), new Keyframe(1, 1));
		anim.animClose = AnimationCurve.Linear(0, 0, 1, 1);
		Make("test", typeof(test));

		Player.Start();
		foreach (var go in scene) go.SetActive(true);
		Player.Frame();
	}

	/// <summary>The game keeps its state in static singletons; a new start begins without them.</summary>
	static void ClearSingletons()
	{
		foreach (var t in typeof(SceneProjectEntry).Assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition) continue;
			foreach (var f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType == t || f.Name.Contains("inst", StringComparison.OrdinalIgnoreCase)))
					f.SetValue(null, null);
		}
		foreach (var t in SingletonTypes())
			t.GetField("_inst", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, null);
	}

	static IEnumerable<Type> SingletonTypes()
	{
		var asm = typeof(SceneProjectEntry).Assembly;
		foreach (var t in asm.GetTypes())
			for (var b = t.BaseType; b != null; b = b.BaseType)
				if (b.IsGenericType && (b.GetGenericTypeDefinition() == typeof(SingerObject<>) || b.GetGenericTypeDefinition() == typeof(SingerMonoObject<>)))
					yield return b;
		foreach (var t in asm.GetTypes())
			if (!t.IsGenericTypeDefinition && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && !typeof(UnityEngine.Object).IsAssignableFrom(t))
				yield return typeof(SingerObject<>).MakeGenericType(t);
	}

	static string rankFile;
	/// <summary>The ranking service stand-in answers from the file once the game listens for it.</summary>
	public static void AnswerRanking(string file)
	{
		rankFile = file;
		RankingService.Answered -= Deliver;
		RankingService.Answered += Deliver;
	}
	static void Deliver() { Common_Callback.instance.OnRankinglistCallback(); }

	/// <summary>Finds an existing object by its scene path, as `show` prints it; null when there is none.</summary>
	public static GameObject Find(string path)
	{
		var parts = path.Split('/');
		var t = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(r => r.parent == null && r.name == parts[0]);
		foreach (var part in parts.Skip(1))
			t = t == null ? null : Enumerable.Range(0, t.childCount).Select(t.GetChild).FirstOrDefault(c => c != null && c.name == part);
		return t == null ? null : t.gameObject;
	}

	public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	/// <summary>The active objects under the path with what a person would see, one a line.</summary>
	public static IEnumerable<string> Show(string path = null)
	{
		var roots = path == null
			? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject)
			: new[] { Find(path) }.Where(g => g != null);
		foreach (var root in roots)
			foreach (var t in root.GetComponentsInChildren<Transform>())
			{
				var seen = new List<string>();
				foreach (var c in t.gameObject.GetComponents<Component>())
				{
					if (c is UILabel l && l.enabled) seen.Add("\"" + l.text + "\"");
					else if (c is UISprite s && s.enabled && !string.IsNullOrEmpty(s.spriteName)) seen.Add("[" + s.spriteName + "]");
					else if (c is UITexture x && x.enabled && x.mainTexture != null) seen.Add("<" + x.mainTexture.name + ">");
					else if (c is UIProgressBar p) seen.Add("(" + p.value.ToString("0.00") + ")");
				}
				if (seen.Count > 0) yield return PathOf(t) + " " + string.Join(" ", seen);
			}
		if (path == null)
			foreach (var text in GUI.drawn) yield return "GUI \"" + text + "\"";
	}

	/// <summary>Carries out one command line; what it prints goes to output.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		GameObject Target(int i)
		{
			var go = words.Length > i ? Find(words[i]) : null;
			if (go == null) output.WriteLine("no object " + (words.Length > i ? words[i] : ""));
			return go;
		}
		switch (words[0])
		{
			case "wait":
				Player.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "tap":
				var tapped = Target(1);
				if (tapped != null && !UICamera.Tap(tapped)) output.WriteLine("not active " + words[1]);
				break;
			case "drag":
				var from = Target(1);
				var to = Target(2);
				if (from != null && to != null && !UICamera.Drag(from, to)) output.WriteLine("not active " + words[1]);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Player.Frame();
				break;
			case "show":
				if (words.Length > 1 && Target(1) == null) break;
				foreach (var l in Show(words.Length > 1 ? words[1] : null)) output.WriteLine(l);
				break;
			case "windows":
				foreach (var w in UnityEngine.Object.FindObjectsOfType<Window>().Where(w => w.isShowing).OrderBy(w => w.depth))
					output.WriteLine(w.GetType().Name + " " + PathOf(w.transform));
				break;
			case "pause":
				Player.Pause(true);
				break;
			case "resume":
				Player.Pause(false);
				break;
			case "quit":
				Player.Pause(true);
				Player.Quit();
				return false;
			default:
				output.WriteLine("unknown command " + words[0]);
				break;
		}
		if (rankFile != null && Common_Callback.instance != null && Common_Callback.instance.OnRankinglistCallback != null)
		{
			RankingService.AnswerFrom(rankFile);
			rankFile = null;
		}
		if (Player.quitRequested)
		{
			Player.Pause(true);
			Player.Quit();
			return false;
		}
		return true;
	}
}
