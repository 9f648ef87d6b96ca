/*
 * Plays one puzzle at a time. GetGameScreen builds the layout on the first call, then ShowPuzzle
 * loads MyDatabase.puzzles[data.GetLevel()], resets the word and the found answers, and rebuilds
 * the slot and letter buttons. GUIBaseClass raises its click events to every subscriber, so each
 * handler here compares the sender with its own buttons. Owned clicks carry a letter or slot
 * index; unowned ones are the bar buttons and the hint. Letter taps build word, CheckWord decides
 * whether it is an answer, a hidden word or a dead end, and Found and Solve record progress in
 * UserData and open the complete screens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The puzzle at data.GetLevel(): one slot per answer word, the word being made, one button per
/// letter and the hint. Built once; the slots and letters are made again for every puzzle.
/// </summary>
public class GameScreen : MonoBehaviour
{
	/// <summary>
	/// Raised at the end of Solve with the level just saved, after the complete screen has opened.
	/// </summary>
	public delegate void OnPuzzleSolvedListener(int level);
	public static event OnPuzzleSolvedListener onPuzzleSolvedListener;

	const string dictionary = "https://www.dictionary.com/browse/";

	UserData data;
	SkinManager skin;
	GUIBaseClass GuiBaseClass;
	GameManager gameManager;

	GameObject gameScreen, backBt, hintBar, hintText, pauseBt, hintBt, title, wordText, slots, letters;
	/// <summary>
	/// Text of each slot, in the same order as puzzle.words, so an answer's index finds its slot.
	/// </summary>
	List<Text> slotTexts = new List<Text>();

	Puzzle puzzle;
	/// <summary>
	/// Answers found in the current puzzle; ShowPuzzle clears it.
	/// </summary>
	List<string> found = new List<string>();
	// Indices of the letters in the word being made; each letter is used once a word.
	List<int> used = new List<int>();
	/// <summary>
	/// The letters tapped so far, in tap order; its k-th character is puzzle.letters[used[k]].
	/// </summary>
	string word = "";

	void PuzzleSolvedListener(int level)
	{
		if (onPuzzleSolvedListener != null)
			onPuzzleSolvedListener(level);
	}

	/// <summary>
	/// ShowPuzzle also runs on the level and pack complete screens' next-level events, and coin
	/// changes from purchases and reward videos refresh the hint counter.
	/// </summary>
	void OnEnable()
	{
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
		GUIBaseClass.onButtonClickCallBackEvent += ButtonClickCallBackEvent;
		LevelCompleteScreen.onNextLevelClickListener += ShowPuzzle;
		PackCompleteScreen.onNextLevelClickListener += ShowPuzzle;
		IAPScreen.onPurchaseListener += UpdateMyCounter;
		MyAds.onVideoAdCloseListener += UpdateMyCounter;
	}

	void OnDisable()
	{
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
		GUIBaseClass.onButtonClickCallBackEvent -= ButtonClickCallBackEvent;
		LevelCompleteScreen.onNextLevelClickListener -= ShowPuzzle;
		PackCompleteScreen.onNextLevelClickListener -= ShowPuzzle;
		IAPScreen.onPurchaseListener -= UpdateMyCounter;
		MyAds.onVideoAdCloseListener -= UpdateMyCounter;
	}

	void ButtonClickListener(GameObject go)
	{
		if (go == backBt)
		{
			gameManager.PlaySound(Audio.Navigation_Click);
			gameManager.GetPckScreen(gameManager, GuiBaseClass, skin, data);
		}
		if (go == hintBar)
		{
			gameManager.PlaySound(Audio.Button_Click);
			gameManager.GetIAPScreen(gameManager, GuiBaseClass, skin, data);
		}
		if (go == pauseBt)
		{
			gameManager.PlaySound(Audio.Button_Click);
			gameManager.GetPauseScreen(gameManager, GuiBaseClass, skin, data);
		}
		// A hint costs one coin and shows the first answer not yet found; with no coins the free
		// hint video is offered.
		if (go == hintBt)
		{
			gameManager.PlaySound(Audio.Button_Click);
			if (data.GetCoins() > 0)
			{
				data.SetCoins(data.GetCoins() - 1);
				UpdateMyCounter(true);
				// The first answer in puzzle.words order that is not yet found is revealed, which
				// fills its slot and can solve the puzzle. Letters already tapped for the current
				// word stay as they are.
				Found(puzzle.words.First(w => !found.Contains(w)));
			}
			else
			{
				gameManager.GetVideoOfferScreen(gameManager, GuiBaseClass, skin, data);
			}
		}
	}

	/// <summary>
	/// Letters are owned by the game screen and slots by their container; index is the letter's or
	/// the answer's position.
	/// </summary>
	void ButtonClickCallBackEvent(GameObject go, int index)
	{
		// Letter buttons carry gameScreen as owner and the letter's index. An index already in
		// used is ignored, so each tile counts once per word.
		if (go == gameScreen && !used.Contains(index))
		{
			gameManager.PlaySound(Audio.Button_Click);
			used.Add(index);
			word += puzzle.letters[index];
			wordText.GetComponent<Text>().text = word;
			CheckWord();
		}
		// Slot taps act only once that answer is found, opening the web screen on the dictionary
		// address followed by the lowercased word.
		if (go == slots && found.Contains(puzzle.words[index]))
		{
			gameManager.PlaySound(Audio.Button_Click);
			gameManager.GetWebScreen(gameManager, GuiBaseClass, skin, data, dictionary + puzzle.words[index].ToLower());
		}
	}

	/// <summary>
	/// An answer not yet found fills its slot and a hidden word shows its message; after either, or
	/// once no answer left or hidden word begins with the letters made, the word starts again.
	/// </summary>
	void CheckWord()
	{
		// The word is copied before any branch runs, since ClearWord resets word.
		string made = word;
		if (puzzle.words.Contains(made) && !found.Contains(made))
		{
			ClearWord();
			Found(made);
		}
		else if (puzzle.hidden.Contains(made))
		{
			// A hidden word that is also an unfound answer is taken by the first branch instead.
			ClearWord();
			gameManager.GetMessageScreen(gameManager, GuiBaseClass, skin, data);
			// The event is raised after the message screen opens, the same order the shop keeps
			// for purchase results.
			gameManager.HiddenWordListener();
		}
		else if (!puzzle.words.Except(found).Concat(puzzle.hidden).Any(w => w.StartsWith(made)))
		{
			ClearWord();
		}
	}

	void ClearWord()
	{
		word = "";
		used.Clear();
		wordText.GetComponent<Text>().text = word;
	}

	void Found(string answer)
	{
		found.Add(answer);
		// IndexOf gives the slot of the answer's first place in puzzle.words.
		slotTexts[System.Array.IndexOf(puzzle.words, answer)].text = answer;
		// Solving is checked on every find, whether the answer was typed or came from a hint.
		if (found.Count == puzzle.words.Length)
			Solve();
	}

	/// <summary>
	/// Points grow by the letters of the answers; level moves on, but not past the last puzzle, and pack
	/// too when the next puzzle starts a new pack, which also pays one bonus coin and shows the pack
	/// complete screen.
	/// </summary>
	void Solve()
	{
		// Points are the total length of all answers: CAT, ACT and TACT give 3 + 3 + 4 = 10, and
		// the same award is passed to the complete screen.
		int award = puzzle.words.Sum(w => w.Length);
		// On the last puzzle next equals the current level, so the same puzzle stays and no new
		// pack is seen; with 10 puzzles at level 9, next is 9.
		int next = System.Math.Min(data.GetLevel() + 1, MyDatabase.puzzles.Count - 1);
		bool newPack = MyDatabase.puzzles[next].pack != puzzle.pack;
		// Progress is saved before either complete screen opens and before the event fires.
		data.SetPoints(data.GetPoints() + award);
		data.SetLevel(next);
		if (newPack)
			data.SetPack(next);
		// The unlocked level only grows, so replaying an earlier puzzle does not lower it.
		if (next > data.GetUnlockedLevel())
			data.SetUnlockedLevel(next);
		if (newPack)
		{
			// Finishing a pack pays one coin on top of the points.
			data.SetCoins(data.GetCoins() + 1);
			gameManager.GetPackCompleteScreen(gameManager, GuiBaseClass, skin, data, award);
		}
		else
		{
			gameManager.GetLevelCompleteScreen(gameManager, GuiBaseClass, skin, data, award);
		}
		PuzzleSolvedListener(next);
	}

	void UpdateMyCounter(bool status)
	{
		// Purchases and video ads can change coins before this screen has been built, and hintText
		// exists only after CreateGameScreen. The status argument is not used.
		if (gameScreen != null)
			hintText.GetComponent<Text>().text = data.GetCoins().ToString();
	}

	/// <summary>
	/// Only the first call stores the dependencies; every call shows the puzzle at data.GetLevel().
	/// </summary>
	public GameObject GetGameScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d)
	{
		if (gameScreen == null)
		{
			skin = s;
			data = d;
			GuiBaseClass = bc;
			gameManager = gm;
			CreateGameScreen();
		}
		ShowPuzzle();
		gameScreen.SetActive(true);
		// Moving the panel to the last sibling under the canvas draws it above the screens created
		// earlier.
		gameScreen.transform.SetAsLastSibling();
		return gameScreen;
	}

	void ShowPuzzle()
	{
		puzzle = MyDatabase.puzzles[data.GetLevel()];
		found.Clear();
		ClearWord();
		UpdateMyCounter(true);
		// The pack name must contain an underscore; the text between the first and second
		// underscore is shown. A pack named a_Nature at level 3 shows "Nature # 3".
		title.GetComponent<Text>().text = puzzle.pack.Split('_')[1] + " # " + puzzle.level;

		// The old buttons are destroyed from the last child back, so each index stays valid while
		// the loop runs.
		for (int i = slots.transform.childCount - 1; i >= 0; i--)
			Destroy(slots.transform.GetChild(i).gameObject);
		for (int i = letters.transform.childCount - 1; i >= 0; i--)
			Destroy(letters.transform.GetChild(i).gameObject);
		slotTexts.Clear();

		for (int i = 0; i < puzzle.words.Length; i++)
		{
			// Slots are owned by the slots container and carry the answer's index. They stack 150
			// apart from the top, so slot 2 sits at y -300 and measures 540 by 120.
			GameObject slot = GuiBaseClass.CreateButton("Slot" + i, slots.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.sWidth_2, Constants.itemHeight1), new Vector3(0, -i * Constants.itemHeight, 0), skin.white, slots, i);
			slot.GetComponent<Image>().sprite = skin.packCatBase;
			GameObject text = GuiBaseClass.CreateText(new string('_', puzzle.words[i].Length), slot.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_2, Constants.itemHeight1), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize4, skin.black);
			slotTexts.Add(text.GetComponent<Text>());
		}

		// The letter row is split evenly: 6 letters give 972 / 6 = 162, so each button is 142
		// square at x 0, 162, 324 and so on. Integer division drops any remainder.
		int step = Constants.scrollWidth / puzzle.letters.Length;
		for (int i = 0; i < puzzle.letters.Length; i++)
		{
			string letter = puzzle.letters[i].ToString();
			// Owned by gameScreen with index i, which ButtonClickCallBackEvent reads as the
			// letter's position in puzzle.letters.
			GameObject letterBt = GuiBaseClass.CreateButton(letter, letters.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(step - Constants.itemHeight6, step - Constants.itemHeight6), new Vector3(i * step, 0, 0), skin.white, gameScreen, i);
			letterBt.GetComponent<Image>().sprite = skin.playBt;
			GuiBaseClass.CreateText(letter, letterBt.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(step, step), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize3, skin.white);
		}
	}

	void CreateGameScreen()
	{
		// Built once. The buttons kept in fields are the ones ButtonClickListener compares senders
		// with, and slots and letters are the containers ShowPuzzle empties and refills.
		gameScreen = GuiBaseClass.CreatePanel("GameScreen", skin.white);
		gameScreen.GetComponent<Image>().sprite = skin.bg;
		gameScreen.GetComponent<Image>().type = Image.Type.Tiled;

		GameObject topBar = GuiBaseClass.CreateSprite("TopBar", gameScreen.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.width, Constants.sWidth_9), new Vector3(0, -Constants.sHeight_12, 0), skin.trans);
		backBt = GuiBaseClass.CreateButton("Back", topBar.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(Constants.sWidth_6, Constants.sWidth_10), new Vector3(Constants.sWidth_7, 0, 0), skin.white);
		backBt.GetComponent<Image>().sprite = skin.backBt;
		title = GuiBaseClass.CreateText("Pack # Level", topBar.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize5, skin.black);
		hintBar = GuiBaseClass.CreateButton("HintBar", topBar.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(-Constants.sWidth_4, 0, 0), skin.white);
		hintBar.GetComponent<Image>().sprite = skin.hints;
		// The hint counter text, written with the coin count by UpdateMyCounter.
		hintText = GuiBaseClass.CreateText("0", hintBar.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(-10, 0, 0), GUIBaseClass.textalign.Middle, 30, skin.white);
		pauseBt = GuiBaseClass.CreateButton("Pause", topBar.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.sWidth_10, Constants.sWidth_10), new Vector3(-Constants.sWidth_15, 0, 0), skin.white);
		pauseBt.GetComponent<Image>().sprite = skin.settBt;

		slots = GuiBaseClass.CreateSprite("Slots", gameScreen.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.scrollWidth, Constants.sHeight_3), new Vector3(0, -Constants.sHeight_7, 0), skin.trans);
		wordText = GuiBaseClass.CreateText("Word", gameScreen.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.scrollWidth, Constants.itemHeight), new Vector3(0, -Constants.sHeight_12, 0), GUIBaseClass.textalign.Middle, Constants.fontSize1, skin.blue);
		letters = GuiBaseClass.CreateSprite("Letters", gameScreen.transform, GUIBaseClass.alignment.BottomCenter, new Vector2(Constants.scrollWidth, Constants.sWidth_5), new Vector3(0, Constants.sHeight_4, 0), skin.trans);

		hintBt = GuiBaseClass.CreateButton("HintBt", gameScreen.transform, GUIBaseClass.alignment.BottomCenter, new Vector2(Constants.sWidth_3, Constants.sWidth_9), new Vector3(0, Constants.sHeight_13, 0), skin.white);
		hintBt.GetComponent<Image>().sprite = skin.playBt;
		GuiBaseClass.CreateText("Hint", hintBt.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_3, Constants.sWidth_9), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize4, skin.white);
	}
}
