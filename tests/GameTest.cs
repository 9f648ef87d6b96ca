using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, as the example does, with its own saved state; a logged error
// (an exception in a callback) fails it.
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	protected readonly UserData data = new UserData();
	protected GameObject game;
	readonly List<string> errors = new List<string>();
	readonly string dir = Path.Combine(Path.GetTempPath(), "wordpuzzle-" + Guid.NewGuid());

	protected GameTest()
	{
		Player.Reset();
		Environment.SetEnvironmentVariable("WORDPUZZLE_DATA", dir);
		Application.logMessageReceived += Logged;
	}

	void Logged(string message, string stackTrace, LogType type)
	{
		(type == LogType.Error ? errors : log).Add(message);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Logged;
		Player.Reset();
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Assert.Empty(errors);
	}

	// Claimed today already, unless the reward is wanted, so that the game starts at home.
	protected void Start(bool reward = false)
	{
		if (!reward && PlayerPrefs.GetString("todayDate") == "")
		{
			PlayerPrefs.SetString("installDate", DateTime.Now.ToBinary().ToString());
			PlayerPrefs.SetString("todayDate", DateTime.Now.ToBinary().ToString());
		}
		game = new GameObject("GameManager");
		game.AddComponent<GameManager>();
		Player.Run(2);
	}

	protected string Top { get { return Player.TopScreen().name; } }

	protected Puzzle Current { get { return MyDatabase.puzzles[data.GetLevel()]; } }

	protected void Tap(string label, float seconds = 1.5f)
	{
		Assert.True(Player.Tap(label), label + " is locked");
		Player.Run(seconds);
	}

	protected void TapLetter(int index)
	{
		Player.Tap(Player.Buttons().Where(b => b.transform.parent.gameObject.name == "Letters").ElementAt(index));
	}

	// Taps the letters of the word on the game screen, each letter once.
	protected void Spell(string word)
	{
		List<int> used = new List<int>();
		foreach (char c in word)
		{
			int i = Enumerable.Range(0, Current.letters.Length).First(j => !used.Contains(j) && Current.letters[j] == c);
			used.Add(i);
			TapLetter(i);
		}
		Player.Run(1.5f);
	}

	// Solves the current puzzle with hints, one per answer.
	protected void Solve()
	{
		int words = Current.words.Length;
		data.SetCoins(data.GetCoins() + words);
		for (int i = 0; i < words; i++) Player.Tap("HintBt");
		Player.Run(3);
	}

	protected void Play(int level)
	{
		data.SetLevel(level);
		data.SetUnlockedLevel(Math.Max(level, data.GetUnlockedLevel()));
		Tap("Play");
		if (Top == "TutorialScreen") Player.PressKey(KeyCode.Escape);
	}
}
