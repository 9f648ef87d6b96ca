using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every puzzle, in play order, loaded from Resources/puzzles. downloading stays true until the load
/// has finished.
/// </summary>
public static class MyDatabase
{
	public static List<Puzzle> puzzles = new List<Puzzle>();

	public static bool downloading = true;

	public static IEnumerator LoadPuzzles()
	{
		downloading = true;
		ResourceRequest request = Resources.LoadAsync<TextAsset>("puzzles");
		yield return request;
		List<Puzzle> loaded = new List<Puzzle>();
		foreach (string line in ((TextAsset)request.asset).text.Split('\n'))
		{
			if (line.Trim().Length > 0)
				loaded.Add(new Puzzle(line.Trim()));
		}
		puzzles = loaded;
		downloading = false;
	}
}
