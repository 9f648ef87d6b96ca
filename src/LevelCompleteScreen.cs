/*
 * Builds a level-complete panel once, then refills it on each call with the finished puzzle's
 * pack, level number and grade, a pack-unlock message and an XP counter that counts up to the new
 * total. GetLevelCompleteScreen must run first: on its first call it stores the managers and user
 * data and creates the UI, and on every call it slides the base panel in and starts the
 * UpdatePoints coroutine. While the component is enabled, it hears every GUIBaseClass button
 * click. Pressing Next plays a sound, raises the static next-level event, hides the panel and
 * calls the game manager's back handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelCompleteScreen : MonoBehaviour {

	public delegate void OnNextLevelClickListener ();
	/// <summary>
	/// Static, so subscribers are told of any Next press without needing a reference to this
	/// component.
	/// </summary>
	public static event OnNextLevelClickListener onNextLevelClickListener;

	void NextLevelClickListener ()
	{
		// With no subscribers the delegate is null, and invoking it would throw.
		if (onNextLevelClickListener!=null) {

			onNextLevelClickListener();

		}
	}


	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable means a disabled screen does not react
		// to clicks.
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
	}
	
	void OnDisable()
	{
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
	}
	
	
	
	/// <summary>
	/// Receives clicks from every GUIBaseClass button and acts only on this screen's Next button.
	/// </summary>
	void ButtonClickListener (GameObject go)
	{
		if (go == nextBt)
		{
			gameManager.PlaySound(Audio.Button_Click);
			// Subscribers are notified before the panel is hidden and before the game manager's
			// back handler runs.
			NextLevelClickListener(); 
			levelCompleteScreen.SetActive(false);
			gameManager.BackButtonListener();
		}
	}
		
	/// <summary>
	/// XP awarded for the level just finished, passed in as pa.
	/// </summary>
	int pointsAmount;
	
	int totalPoints;
	
	UserData data;
	
	SkinManager skin;
	
	GUIBaseClass GuiBaseClass;
	
	GameManager gameManager;
	
	float width = 0f, height = 0f;
	
	GameObject levelCompleteScreen, effect;
	
	GameObject Base;
	
	GameObject nextBt;
	
	GameObject points, levels;
	
	GameObject title, headerText;
	
	public GameObject GetLevelCompleteScreen(GameManager gm,GUIBaseClass bc, SkinManager s, UserData d, int pa)
	{
		// Dependencies are stored only on the first call. Later calls reuse the first managers and
		// data, even if they pass different ones.
		if(levelCompleteScreen == null)
		{
			skin = s;
			
			data = d;
			
			GuiBaseClass = bc;
			
			gameManager = gm;
			
			CreateLevelCompleteScreen();
		}

		pointsAmount = pa;

		// Subtracting the award gives the total before this level, so the counter ends at
		// data.GetPoints(). For example, 120 points with pa 20 starts the display at 100.
		totalPoints = data.GetPoints() - pointsAmount;

		int currPack =  data.GetPack();

		int currLevel =  data.GetLevel();

		int unlockedLevel =  data.GetUnlockedLevel();

		// For example, with currPack 10, TotalLevels(10) is 10, and unlockedLevel 15 gives 10 + 10
		// - 15 = 5 levels left. A result of zero or less selects the "already unlocked" text.
		int levelsLeft = currPack + TotalLevels(currPack) - unlockedLevel;

		// currLevel is used as a 1-based index into MyDatabase.puzzles, so level 1 reads element
		// 0.
		string currGrade = MyDatabase.puzzles[currLevel-1].cat.ToString();
		
		string currPack1 = MyDatabase.puzzles[currLevel-1].pack.ToString();

		string currLevel1 = MyDatabase.puzzles[currLevel-1].level.ToString();

		// Only the part after the first underscore is shown. A value with no underscore makes
		// index 1 throw.
		headerText.GetComponent<Text>().text = currPack1.Split('_')[1].ToString()+" # "+ currLevel1.ToString();

		title.GetComponent<Text>().text = currGrade.Split('_')[1];

		points.GetComponent<Text>().text = totalPoints.ToString();

		if (levelsLeft > 0)
		{
			levels.GetComponent<Text>().text = "Next pack unlocks in " +levelsLeft +" levels";
		}
		else
		{
			levels.GetComponent<Text>().text = "Next pack already unlocked";
		}

		levelCompleteScreen.SetActive(true);
		
		// Moves the panel to the end of its parent's children so it draws on top of the UI beside
		// it.
		levelCompleteScreen.transform.SetAsLastSibling();

		// The base starts Constants.height above its resting point and is animated down to the
		// origin.
		Base.transform.localPosition = new Vector3(0f,Constants.height,0f);

		gameManager.AnimatePosition(Base,new Vector3(0f,0f,0f),0f,1f);

		StartCoroutine(UpdatePoints(totalPoints,pointsAmount));

		return levelCompleteScreen;
	}
	
	/// <summary>
	/// Builds the panel hierarchy once. Only Base, points, title, levels, headerText and nextBt are
	/// kept in fields for later updates; the other pieces stay unchanged. Placeholder texts such as
	/// "30" are overwritten by GetLevelCompleteScreen.
	/// </summary>
	GameObject CreateLevelCompleteScreen()
	{
		levelCompleteScreen = GuiBaseClass.CreatePanel("LevelCompleteScreen", skin.darkSemi);
		
		levelCompleteScreen.GetComponent<Image>().sprite = skin.bg;

		levelCompleteScreen.GetComponent<Image>().type = Image.Type.Filled;

		Base = GuiBaseClass.CreateSprite("Base", levelCompleteScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_18, Constants.sWidth_20+Constants.sWidth_7), new Vector3(0f, -Constants.sWidth_7, 0f), skin.white);
		
		Base.GetComponent<Image>().sprite = skin.packCatBase;
		
		Base.GetComponent<Image>().type = Image.Type.Tiled;

		GameObject head = GuiBaseClass.CreateSprite("Head", Base.transform, GUIBaseClass.alignment.TopCenter, skin.rewardFace.rect.size, new Vector3(0f,Constants.sWidth_5, 0f), skin.white);
		
		head.GetComponent<Image>().sprite = skin.rewardFace;

		GameObject headerBase = GuiBaseClass.CreateSprite("Header", Base.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.sWidth_18, Constants.sWidth_9), new Vector3(0f,0f, 0f), skin.blue);


		GameObject leftHand = GuiBaseClass.CreateSprite("LeftHand", Base.transform, GUIBaseClass.alignment.TopRight, skin.rewardLeftHand.rect.size, new Vector3(-(Constants.sWidth_15+Constants.sWidth_16),-Constants.sWidth_10, 0f), skin.white);
		
		leftHand.GetComponent<Image>().sprite = skin.rewardLeftHand;

		GameObject rightHand = GuiBaseClass.CreateSprite("RightHand", Base.transform, GUIBaseClass.alignment.TopLeft, skin.rewardRightHand.rect.size, new Vector3(0f,-Constants.sWidth_5, 0f), skin.white);
		
		rightHand.GetComponent<Image>().sprite = skin.rewardRightHand;

		GuiBaseClass.CreateText("BRAVO!", Base.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_5), new Vector3(0f,Constants.sWidth_2+Constants.sWidth_11,0f), GUIBaseClass.textalign.Middle, Constants.fontSize1, skin.blue);

		GuiBaseClass.CreateText("LEVEL COMPLETE", Base.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_7), new Vector3(0f,Constants.sWidth_3+Constants.sWidth_12,0f), GUIBaseClass.textalign.Middle, skin.inputBoxFontSize, skin.black);

		GameObject rewardCup = GuiBaseClass.CreateSprite("RewardCup", Base.transform, GUIBaseClass.alignment.MiddleCenter, skin.rewardCup_3.rect.size, new Vector3(0f,Constants.sWidth_10, 0f), skin.white);
		
		rewardCup.GetComponent<Image>().sprite = skin.rewardCup_3;

		GameObject blueLine = GuiBaseClass.CreateSprite("BlueLine", Base.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_17, Constants.sWidth_16), new Vector3(0f,-Constants.sWidth_10, 0f), skin.white);
		
		blueLine.GetComponent<Image>().sprite = skin.packBlueLine;

		GuiBaseClass.CreateText("XP Points : ", Base.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_7), new Vector3(-Constants.sWidth_3,-Constants.sWidth_7), GUIBaseClass.textalign.Right, 30, skin.black);

		// This label is restyled on every step of UpdatePoints, so its size of 50 and blue colour
		// must match the values restored there.
		points = GuiBaseClass.CreateText("30", Base.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_7), new Vector3(Constants.sWidth_3,-Constants.sWidth_7), GUIBaseClass.textalign.Left, 50, skin.blue);

		GuiBaseClass.CreateText("Player Title : ", Base.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_7), new Vector3(-Constants.sWidth_3,-Constants.sWidth_4), GUIBaseClass.textalign.Right, 30, skin.black);

		title = GuiBaseClass.CreateText("Title", Base.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_7), new Vector3(Constants.sWidth_3,-Constants.sWidth_4), GUIBaseClass.textalign.Left, 30, skin.blue);

		levels = GuiBaseClass.CreateText("Next pack unlocks in 30 levels", Base.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_7), new Vector3(0f,-(Constants.sWidth_3+Constants.sWidth_13)), GUIBaseClass.textalign.Middle, 25, skin.blue);

		GameObject blueLine1 = GuiBaseClass.CreateSprite("BlueLine", Base.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_17, Constants.sWidth_16), new Vector3(0f,-Constants.sWidth_3, 0f), skin.white);
		
		blueLine1.GetComponent<Image>().sprite = skin.packBlueLine;
		
		headerText = GuiBaseClass.CreateText("Pack Title", headerBase.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.width, Constants.sWidth_7), new Vector3(0f,0f,0f), GUIBaseClass.textalign.Middle, skin.inputBoxFontSize , skin.white);

		nextBt = GuiBaseClass.CreateButton("NextBt", Base.transform, GUIBaseClass.alignment.BottomCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_5), new Vector3(0f,Constants.sWidth_9,0f),skin.white);	
		
		nextBt.gameObject.GetComponent<Image>().sprite = skin.playBt;

		GuiBaseClass.CreateText("Next", nextBt.transform, skin.font [0],  GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1, Constants.sWidth_5), new Vector3(0f,0f,0f), GUIBaseClass.textalign.Middle, 50, skin.white);

		return levelCompleteScreen;
	}

	/// <summary>
	/// The parameters hide the fields of the same name, so the loop changes only its own copies.
	/// After a one-second delay, each pass shows the current value at size 55 in yellow, then
	/// restores size 50 and blue after 0.02 seconds, and waits one frame before counting up.
	/// </summary>
	IEnumerator UpdatePoints(int totalPoints, int pointsAmount)
	{
		yield return new WaitForSeconds(1);

		// The loop runs pointsAmount + 1 times, so the final value is shown. For example, 100 with
		// an award of 3 shows 100, 101, 102 and 103.
		while(pointsAmount >= 0)
		{
			points.GetComponent<Text>().fontSize = 55;

			points.GetComponent<Text>().color = skin.yellow;

			points.GetComponent<Text>().text = totalPoints.ToString();
			
			yield return new WaitForSeconds(0.02f);

			points.GetComponent<Text>().fontSize = 50;

			points.GetComponent<Text>().color = skin.blue;
			
			yield return null;

			totalPoints++;
			
			pointsAmount--;
		}
	}


	/// <summary>
	/// Maps a pack's starting value to its level count: 0 and 10 give 10, 20 gives 15, and any
	/// other value gives 25.
	/// </summary>
	int TotalLevels(int num)
	{
		switch (num) {
		case 0:
			return 10;
		case 10:
			return 10;
		case 20:
			return 15;
			
		default:
			return 25;
		}
	}
}
