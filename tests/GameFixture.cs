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

	protected GameTest() { Debug.output = null; }

	/// <summary>Starts the game as the host does and runs it to the main screen.</summary>
	protected void Launch(bool isTest = false)
	{
		GameHost.Start(data, SystemLanguage.English, isTest);
		Player.Run(3);
	}

	protected string Run(params string[] commands)
	{
		var output = new StringWriter();
		foreach (var c in commands) GameHost.Execute(c, output);
		return output.ToString();
	}

	protected string Label(string path) => GameHost.Find(path).GetComponent<UILabel>().text;

	public void Dispose()
	{
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}
}
