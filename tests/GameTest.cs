// Starts the game in-process as the host does, in a temporary data folder, and drives it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Debug.output = null;
		UnityEngine.Random.InitState(0);
	}

	/// <summary>Starts the game as the host does and runs it to the main screen.</summary>
	protected void Launch(bool isTest = false)
	{
		GameHost.Start(data, SystemLanguage.English, isTest);
		Player.Run(3);
	}

	/// <summary>Starts the game as a returning player: a saved game with the tutorials passed, the highest
	/// unit level and the first cells of the board given, plus other saved settings in JSON.</summary>
	protected void LaunchReturning(int maxLvl, string board, string extra)
	{
		Directory.CreateDirectory(data);
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"GameBORN_FLAG_KEY\":1,\"guideStatus\":\"1,1|2,1|3,1|4,1|\",\"Game_MaxThingLvlKey\":\""
			+ maxLvl + "|\",\"Game_SceneThing_0_0\":\"" + board + "|0|0|0|0|0|0|0|0|0|0|\"" + extra + "}");
		Launch();
	}

	protected bool Showing(string window) => Run("windows").Contains(window + " ");
	protected static bool Active(string path) => GameHost.Find(path).activeInHierarchy;

	protected string Run(params string[] commands)
	{
		var output = new StringWriter();
		foreach (var c in commands) GameHost.Execute(c, output);
		return output.ToString();
	}

	/// <summary>Plays the first-launch tutorial to its end as a new user does.</summary>
	protected void PassFirstGuide()
	{
		const string W = "UIEngine(Clone)/windows/", G = W + "GameWindow(Clone)/scene/", talk = "tap " + W + "TalkWindow(Clone)/bg";
		Run(talk, "wait 1", talk, "wait 1",
			"tap " + G + "actor/0", "wait 1", "tap " + G + "actor/1", "wait 2", talk, "wait 1",
			"drag " + G + "actor/0 " + G + "actor/1", "wait 3",
			"tap " + W + "Page_NewRole(Clone)/GameObject/Close", "wait 1", talk, "wait 1",
			"drag " + G + "actor/1 " + G + "platform/enemyZone", "wait 1", talk, "wait 1");
	}

	protected string Label(string path) => GameHost.Find(path).GetComponent<UILabel>().text;

	public void Dispose()
	{
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}
}
