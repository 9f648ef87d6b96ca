/*
 * Plays puzzles through taps and hints: building answers from letters, wrong letter pairs and
 * hidden words, spending hints or being offered a video, and the screens and saved progress after
 * a level, a pack or the whole game. It also covers the pack and level lists, the pause menu, the
 * tutorial and the dictionary lookup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// The second text is the word being built.
	/// </summary>
	string Word { get { return Player.Texts()[1]; } }

	string Slot(int i) { return Player.Label(Player.Buttons().First(b => b.name == "Slot" + i)); }

	[Fact]
	public void LettersMakeWordsWrongOnesStartOverHiddenOnesShowAMessage()
	{
		Start();
		// A puzzle with a hidden word that no answer begins with, and an answer that does not
		// begin the hidden word.
		int level = Enumerable.Range(1, 500).First(i => MyDatabase.puzzles[i].hidden.Any(h => !MyDatabase.puzzles[i].words.Any(w => w.StartsWith(h) || h.StartsWith(w))));
		Play(level);
		Puzzle puzzle = Current;
		string hidden = puzzle.hidden.First(h => !puzzle.words.Any(w => w.StartsWith(h) || h.StartsWith(w)));
		// The heading is the part of the pack name after its underscore, then the level, for
		// example "APPLE # 3".
		Assert.Equal(puzzle.pack.Split('_')[1] + " # " + puzzle.level, Player.Texts()[0]);

		Spell(puzzle.words[0]);
		Assert.Equal(puzzle.words[0], Slot(0));
		Assert.Equal("", Word);

		int n = puzzle.letters.Length;
		// Finds a pair whose first letter begins a remaining answer, so it is kept as a one-letter
		// word, but whose two letters together begin no remaining answer or hidden word, so the
		// second tap clears the word.
		var wrong = (from i in Enumerable.Range(0, n) from j in Enumerable.Range(0, n) where i != j select new { i, j })
			.First(p => puzzle.words.Skip(1).Any(x => x[0] == puzzle.letters[p.i]) && !puzzle.words.Skip(1).Concat(puzzle.hidden).Any(x => x.StartsWith("" + puzzle.letters[p.i] + puzzle.letters[p.j])));
		TapLetter(wrong.i);
		Assert.Equal(puzzle.letters[wrong.i].ToString(), Word);
		TapLetter(wrong.j);
		Assert.Equal("", Word);

		Spell(hidden);
		Assert.Equal("MessageScreen", Top);
		Assert.Contains("YOU'RE GOOD!", Player.Texts());
		Tap("Ok");
		Assert.Equal("GameScreen", Top);
		// Slot 1 still shows one underscore per letter.
		Assert.Equal(new string('_', puzzle.words[1].Length), Slot(1));
	}

	[Fact]
	public void HintSpendsACoinOrOffersTheVideo()
	{
		Start();
		Play(40);
		data.SetCoins(1);
		Tap("HintBt");
		Assert.Equal(0, data.GetCoins());
		Assert.Equal(Current.words[0], Slot(0));
		Assert.Equal("0", Player.Label(Player.Buttons().First(b => b.name == "HintBar")));
		Tap("HintBt");
		Assert.Equal("VideoOfferScreen", Top);
		Tap("Back");
		Assert.Equal("GameScreen", Top);
	}

	[Fact]
	public void SolvedLevelShowsLevelCompleteAndNextPlaysOn()
	{
		Start();
		Play(1);
		// Each answer's letters count as points; for example, answers of 3 and 4 letters award 7.
		int award = Current.words.Sum(w => w.Length);
		Solve();
		Assert.Equal("LevelCompleteScreen", Top);
		Assert.Equal(award, data.GetPoints());
		Assert.Equal(new[] { 2, 0, 2 }, new[] { data.GetLevel(), data.GetPack(), data.GetUnlockedLevel() });
		Assert.Contains(award.ToString(), Player.Texts());
		Assert.Contains("BEGINNER", Player.Texts());
		// Solving index 1 moves play to index 2, and the pack ends after index 9, which leaves 8
		// levels.
		Assert.Contains("Next pack unlocks in 8 levels", Player.Texts());
		Tap("Next");
		Assert.Equal("GameScreen", Top);
		Assert.Equal("APPLE # 3", Player.Texts()[0]);
	}

	[Fact]
	public void ReplayingALevelKeepsTheUnlockedLevel()
	{
		// The unlocked level is only ever raised: replaying level 2 leaves it at 5.
		data.SetUnlockedLevel(5);
		Start();
		Play(2);
		Solve();
		Assert.Equal(new[] { 3, 5 }, new[] { data.GetLevel(), data.GetUnlockedLevel() });
	}

	[Fact]
	public void LastLevelOfAPackShowsPackCompleteWithItsBonus()
	{
		Start();
		Play(9);
		Solve();
		Assert.Equal("PackCompleteScreen", Top);
		// Solve adds one coin per answer and spends each one on a hint, so the single coin left is
		// the pack bonus.
		Assert.Equal(new[] { 1, 10, 10 }, new[] { data.GetCoins(), data.GetPack(), data.GetUnlockedLevel() });
		Assert.Contains("PACK COMPLETE", Player.Texts());
		Social.ShowAchievementsUI();
		Assert.Contains("Achievements: BEGINNER", log);
		Tap("Next Pack");
		Assert.Equal("GameScreen", Top);
		Assert.Equal("BERRY # 1", Player.Texts()[0]);
	}

	[Fact]
	public void FinishingTheLastLevelCompletesTheGame()
	{
		data.SetPack(485);
		Start();
		// 485 plus 23 is 508, the 24th level of 22_VIOLET, which is reached here through the level
		// list.
		Play(508);
		Tap("Back");
		Tap("22_VIOLET");
		Tap("24");
		Solve();
		Tap("Next Pack");
		// After the last pack, Next Pack ends the game with a message and a return home instead of
		// opening a new pack.
		Assert.Equal("MessageScreen", Top);
		Assert.Contains("WELL DONE!", Player.Texts());
		Tap("Ok");
		Assert.Equal("HomeScreen", Top);
		Tap("Play");
		Tap("Back");
		Tap("22_VIOLET");
		Assert.Equal("24 Solved", Player.Label(Player.Buttons().First(b => b.name == "24")));
	}

	[Fact]
	public void SolvingTheLastPuzzleShowsLevelCompleteAndKeepsIt()
	{
		Start();
		int last = MyDatabase.puzzles.Count - 1;
		Play(last);
		Solve();
		Assert.Equal("LevelCompleteScreen", Top);
		// The last puzzle shows level complete, and the level stays at the last index.
		Assert.Equal(last, data.GetLevel());
		Tap("Next");
		Assert.Equal("GameScreen", Top);
	}

	[Fact]
	public void PackAndLevelListsUnlockAsPuzzlesAreSolved()
	{
		data.SetPack(10);
		Start();
		Play(10);
		Tap("Back");
		Assert.Equal("PackScreen", Top);
		// Player.Tap returns false on a locked button.
		Assert.False(Player.Tap("03_CHERRY"));
		Assert.Contains("NOVICE", Player.Texts());
		Tap("02_BERRY");
		Assert.Equal("LevelScreen", Top);
		// With the unlocked level at 10, only the first level of BERRY is open.
		Assert.False(Player.Tap("2"));
		Tap("1");
		Assert.Equal("BERRY # 1", Player.Texts()[0]);
		Solve();
		Tap("Next");
		Player.PressKey(KeyCode.Escape);
		Player.Run(1);
		Assert.Equal("LevelScreen", Top);
		Button solved = Player.Buttons().First(b => b.name == "1");
		Assert.Equal("1 Solved", Player.Label(solved));
		Assert.True(solved.transform.FindChild("Medal10").gameObject.activeSelf);
		Tap("2");
		Assert.Equal("BERRY # 2", Player.Texts()[0]);
	}

	[Fact]
	public void SolvingAPackUnlocksTheNextInThePackList()
	{
		Start();
		Play(19);
		Tap("Back");
		Tap("Back");
		Solve();
		Tap("Next Pack");
		Tap("Back");
		Assert.Equal("PackScreen", Top);
		Tap("03_CHERRY");
		Assert.Equal("LevelScreen", Top);
	}

	[Fact]
	public void PauseLeadsToLevelsHomeShareAndSwitches()
	{
		Start();
		Play(12);
		Tap("Pause");
		Tap("Audio On");
		Tap("Music On");
		// The buttons after the first four carry the two switches' labels.
		Assert.Equal(new[] { "Audio Off", "Music Off" }, Player.Buttons().Skip(4).Select(Player.Label));
		Tap("Ask Friend");
		// Asking a friend opens a mail link and stays on the game screen.
		Assert.Contains(log, l => l.StartsWith("OpenURL mailto:"));
		Assert.Equal("GameScreen", Top);
		Tap("Pause");
		Tap("Back");
		Assert.Equal("GameScreen", Top);
		Tap("Pause");
		Tap("Level");
		Assert.Equal("LevelScreen", Top);
		Player.PressKey(KeyCode.Escape);
		Tap("Pause");
		Tap("Home");
		Assert.Equal("HomeScreen", Top);
	}

	[Fact]
	public void TutorialOnTheFirstPuzzleAndFoundWordsLookedUp()
	{
		Start();
		Tap("Play");
		Assert.Equal("TutorialScreen", Top);
		Assert.Contains("Press and drag to make IN", Player.Texts());
		Player.PressKey(KeyCode.Escape);
		Assert.Equal("GameScreen", Top);

		Player.PressKey(KeyCode.Escape);
		Play(40);
		Spell(Current.words[0]);
		// Tapping a found answer's slot opens the web screen and looks up the answer in lower
		// case.
		Tap("Slot0");
		Assert.Equal("WebScreen", Top);
		Assert.Contains("OpenURL https://www.dictionary.com/browse/" + Current.words[0].ToLower(), log);
		Tap("Back");
		Assert.Equal("GameScreen", Top);
	}
}
