// The start: dotnet run --project host -- [--data DIR] [--lang en|zh] [--rank FILE] [script]
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string data = Path.Combine(Environment.CurrentDirectory, "save"), script = null, rank = null;
		var lang = SystemLanguage.English;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--lang") lang = args[++i] == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
			else if (args[i] == "--rank") rank = args[++i];
			else script = args[i];
		}
		GameHost.Start(data, lang);
		if (rank != null) GameHost.AnswerRanking(rank);
		var input = script == null ? Console.In : new StreamReader(script);
		string line;
		while ((line = input.ReadLine()) != null)
			if (!GameHost.Execute(line, Console.Out)) break;
		return 0;
	}
}
