// Stand-in for the game's ranking server: its answer is read from a JSON file {"list": RankingList, "own": OwnRankingListInfo}.
using System;
using System.IO;
using System.Text.Json;

public static class RankingService
{
	public static string ListJson;
	public static string OwnJson;
	public static event Action Answered;

	public static void AnswerFrom(string file)
	{
		using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
		{
			JsonElement e;
			ListJson = doc.RootElement.TryGetProperty("list", out e) ? e.GetRawText() : null;
			OwnJson = doc.RootElement.TryGetProperty("own", out e) ? e.GetRawText() : null;
		}
		if (Answered != null) Answered();
	}
}
