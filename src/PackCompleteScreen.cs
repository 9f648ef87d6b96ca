/*
 * Shows the reward screen after a pack is finished. It counts the player's points up from their
 * earlier total, unlocks an achievement for the pack's category, and offers sharing for a bonus.
 * GetPackCompleteScreen builds the UI once and then, on every call, resets the share area, sets
 * the starting points, slides two panels in and starts the UpdatePoints coroutine. The Next button
 * either opens the message screen and raises onGameCompleteListener, or raises
 * onNextLevelClickListener. A share success event reaches DoubleHits, which adds a coin and swaps
 * the Share button for Rate Us.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PackCompleteScreen : MonoBehaviour {
    
	public delegate void OnGameCompleteListener();
	public static event OnGameCompleteListener onGameCompleteListener;

	public delegate void OnNextLevelClickListener();
	public static event OnNextLevelClickListener onNextLevelClickListener;

	private int pointsAmount;
	private int totalPoints;
    /// <summary>
    /// The Next button treats any level number above this count as the end of the game.
    /// </summary>
    private int totalPuzzles = 508;

    private MyFacebook facebook;
	
	private UserData data;
	private SkinManager skin;
	private GUIBaseClass GuiBaseClass;
	private GameManager gameManager;
	private float width;
	private float height;
	private int currentLevel;
	
	private GameObject packCompleteScreen;
	private GameObject effect;
	private GameObject Base;
	private GameObject nextBt;
	private GameObject shareBt;
    private GameObject rateBt;
	private GameObject points;
	private GameObject title;
	private GameObject headerText;
	private GameObject ShareBase;
	private GameObject shareTxt;
	private GameObject x2Hints;

	/// <summary>
	/// Both raisers check for null because a static event with no subscribers is null, and invoking
	/// it would throw.
	/// </summary>
	private void NextLevelClickListener(){
		if (onNextLevelClickListener != null) {
			onNextLevelClickListener ();
		}
	}

	private void GameCompleteListener(){
		if (onGameCompleteListener != null) {
			onGameCompleteListener ();
		}
	}

	private void OnEnable(){
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
		MyFacebook.onGameSharedListener += DoubleHits;
	}

	private void OnDisable(){
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
		MyFacebook.onGameSharedListener -= DoubleHits;
	}

	/// <summary>
	/// The level is read before the screen hides. For example, level 509 exceeds 508, so the
	/// message screen is opened first and then onGameCompleteListener is raised. That order matters
	/// because MessageScreen writes its completion text only once its panel exists. At 508 or
	/// below, the next-level event is raised instead.
	/// </summary>
	private void ButtonClickListener(GameObject go){
		if(go == nextBt){
			gameManager.PlaySound (Audio.Button_Click);
			currentLevel = data.GetLevel ();
			packCompleteScreen.SetActive (false);
            gameManager.BackButtonListener();
			if (currentLevel > totalPuzzles) {
				gameManager.GetMessageScreen (gameManager, GuiBaseClass, skin, data); 
				GameCompleteListener ();
			} else {
				NextLevelClickListener ();
			}
		}
		// Sharing only starts the Facebook flow; the bonus is granted later in DoubleHits when
		// MyFacebook raises its shared event.
		if(go == shareBt){
			gameManager.PlaySound (Audio.Button_Click);
			facebook.Share ();
		}
		if(go == rateBt){
			gameManager.PlaySound (Audio.Button_Click);
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensalix.wordstine");
		}
	}		
	
	/// <summary>
	/// The managers are stored and the UI is built only on the first call. The MyFacebook component
	/// is looked up on the same GameObject, so it must be attached there for sharing to work.
	/// </summary>
	public GameObject GetPackCompleteScreen(GameManager gm,GUIBaseClass bc, SkinManager s, UserData d, int pa){
		if (packCompleteScreen == null) {
			skin = s;
			data = d;
			GuiBaseClass = bc;
			gameManager = gm;
			CreatePackCompleteScreen ();
			facebook = GetComponent<MyFacebook> ();
		}
		// Restores the share state on every show, undoing any swap DoubleHits made during an
		// earlier pack.
		x2Hints.SetActive (true);
		shareBt.SetActive (true);
		rateBt.SetActive (false);
		shareTxt.GetComponent<Text> ().text = "Brag about your progress and\ndouble your bonus!";
		pointsAmount = pa;
		// GetPoints is taken to already include this pack's reward, so the count starts below it.
		// For example, 130 points with pa 30 starts the label at 100.
		totalPoints = data.GetPoints () - pointsAmount;
		// The category name is split on '_' and its second part names the achievement, so "A_B"
		// unlocks "B". A name without an underscore makes index 1 throw.
		string cat = MyDatabase.puzzles [data.GetLevel ()].cat.ToString ();
		gameManager.UnlockAchivement (cat.Split ('_') [1]);
		points.GetComponent<Text>().text = totalPoints.ToString ();
		packCompleteScreen.SetActive (true);
		packCompleteScreen.transform.SetAsLastSibling ();
		// Base drops from one screen height above and ShareBase rises from one screen height below
		// into their resting positions.
		Base.transform.localPosition = new Vector3 (0, Constants.height, 0);
		ShareBase.transform.localPosition = new Vector3 (0, -Constants.height, 0);
		gameManager.AnimatePosition (Base, new Vector3 (0, Constants.sWidth_7, 0), 0, 1);
		gameManager.AnimatePosition (ShareBase, new Vector3 (0, -(Constants.sWidth_1 - Constants.sWidth_13), 0), 0, 1);

		// The coroutine takes the values as parameters, so its counting never changes the fields
		// of the same name.
		StartCoroutine(UpdatePoints (totalPoints, pointsAmount));
		return packCompleteScreen;
	}		
		
	private GameObject CreatePackCompleteScreen(){
		packCompleteScreen = GuiBaseClass.CreatePanel ("PackCompleteScreen", skin.darkSemi);
        packCompleteScreen.GetComponent<Image>().sprite = skin.bg;
        packCompleteScreen.GetComponent<Image> ().type = Image.Type.Tiled;


		Base = GuiBaseClass.CreateSprite ("Base", packCompleteScreen.transform, GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_18, Constants.sWidth_1 + Constants.sWidth_2), new Vector3 (0, Constants.sWidth_7, 0), skin.white);
		Base.GetComponent<Image> ().sprite = skin.packCatBase;
		Base.GetComponent<Image> ().type = Image.Type.Sliced;

		GameObject head = GuiBaseClass.CreateSprite ("Head", Base.transform, GUIBaseClass.alignment.TopCenter, 
			skin.rewardFace.rect.size, new Vector3 (0, Constants.sWidth_5, 0), skin.white);
		head.GetComponent<Image> ().sprite = skin.rewardFace;

        GameObject header = GuiBaseClass.CreateSprite ("Header", Base.transform, GUIBaseClass.alignment.TopCenter, 
			new Vector2 (Constants.sWidth_18, Constants.sWidth_9), new Vector3 (0, 0, 0), skin.blue);

		GameObject LeftHand = GuiBaseClass.CreateSprite ("LeftHand", Base.transform, GUIBaseClass.alignment.TopRight, 
			skin.rewardLeftHand.rect.size, new Vector3 (- (Constants.sWidth_15 + Constants.sWidth_16), -Constants.sWidth_10, 0), skin.white);
		LeftHand.GetComponent<Image> ().sprite = skin.rewardLeftHand;

		GameObject RightHand = GuiBaseClass.CreateSprite ("RightHand", Base.transform, GUIBaseClass.alignment.TopLeft, 
			skin.rewardRightHand.rect.size, new Vector3 (0, -Constants.sWidth_5, 0), skin.white);
		RightHand.GetComponent<Image> ().sprite = skin.rewardRightHand;

		GuiBaseClass.CreateText ("GREAT!", Base.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.width, Constants.sWidth_5), new Vector3 (0, (Constants.sWidth_3) + Constants.sWidth_13, 0), GUIBaseClass.textalign.Middle, Constants.fontSize1, skin.blue);

		GameObject cup = GuiBaseClass.CreateSprite ("RewardCup", Base.transform, GUIBaseClass.alignment.MiddleCenter, 
			skin.rewardCup_1.rect.size, new Vector3 (0, Constants.sWidth_10, 0), skin.white);
		cup.GetComponent<Image> ().sprite = skin.rewardCup_1;

		GuiBaseClass.CreateText ("XP Points : ", Base.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_1, Constants.sWidth_7), new Vector3 (-Constants.sWidth_3, -Constants.sWidth_7, 0), GUIBaseClass.textalign.Right, 30, skin.black);
		
		points = GuiBaseClass.CreateText ("30", Base.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_1, Constants.sWidth_7), new Vector3 (Constants.sWidth_3, -Constants.sWidth_7, 0), GUIBaseClass.textalign.Left, 50, skin.blue);

		GuiBaseClass.CreateText ("Bonus : ", Base.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_1, Constants.sWidth_7), new Vector3 (-Constants.sWidth_3, -Constants.sWidth_4, 0), GUIBaseClass.textalign.Right, 30, skin.black);
	
		GuiBaseClass.CreateText ("1 Hint", Base.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_1, Constants.sWidth_7), new Vector3 (Constants.sWidth_3, -Constants.sWidth_4, 0), GUIBaseClass.textalign.Left, 50, skin.blue);

		headerText = GuiBaseClass.CreateText ("PACK COMPLETE", header.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.width, Constants.sWidth_7), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, skin.inputBoxFontSize, skin.white);




		// Sits on Base, so it slides in with the reward panel.
		nextBt = GuiBaseClass.CreateButton ("NextBt", Base.transform, GUIBaseClass.alignment.BottomCenter, 
			new Vector2 (Constants.sWidth_1, Constants.sWidth_5), new Vector3 (0, Constants.sWidth_9, 0), skin.white);
		nextBt.gameObject.GetComponent<Image> ().sprite = skin.playBt;
		GuiBaseClass.CreateText ("Next Pack", nextBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_1, Constants.sWidth_5), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, 50, skin.white);

		ShareBase = GuiBaseClass.CreateSprite ("ShareBase", packCompleteScreen.transform, GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_18, Constants.sWidth_2), new Vector3 (0, -(Constants.sWidth_1 + Constants.sWidth_4), 0), skin.white);
		ShareBase.GetComponent<Image> ().sprite = skin.packCatBase;
		ShareBase.GetComponent<Image> ().type = Image.Type.Sliced;
		string shareTxt_ = "Brag about your progress and\ndouble your bonus!";
		shareTxt = GuiBaseClass.CreateText (shareTxt_, ShareBase.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_17, Constants.sWidth_4), new Vector3 (0, (Constants.sWidth_10), 0), GUIBaseClass.textalign.Middle, 30, skin.black);

		shareBt = GuiBaseClass.CreateButton ("shareBt", ShareBase.transform, GUIBaseClass.alignment.BottomCenter, 
			new Vector2 (Constants.sWidth_2 + Constants.sWidth_7, Constants.sWidth_6), new Vector3 (0, Constants.sWidth_9, 0), skin.white);
		shareBt.gameObject.GetComponent<Image> ().sprite = skin.shareBt;
		GuiBaseClass.CreateText ("Share", shareBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_2, Constants.sWidth_6), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, 50, skin.white);

		// Placed exactly where shareBt is; GetPackCompleteScreen and DoubleHits keep only one of
		// the two active at a time.
		rateBt = GuiBaseClass.CreateButton ("rateBt", ShareBase.transform, GUIBaseClass.alignment.BottomCenter, 
			new Vector2 (Constants.sWidth_2 + Constants.sWidth_7, Constants.sWidth_6), new Vector3 (0, Constants.sWidth_9, 0), skin.white);
		rateBt.gameObject.GetComponent<Image> ().sprite = skin.shareBt;
		GuiBaseClass.CreateText ("Rate Us", rateBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_2, Constants.sWidth_6), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, 50, skin.white);

		x2Hints = GuiBaseClass.CreateSprite ("x2Hints", ShareBase.transform, GUIBaseClass.alignment.MiddleCenter, 
			skin.x2Hints.rect.size, new Vector3 (Constants.sWidth_2, -Constants.sWidth_9, 0), skin.white);
		x2Hints.GetComponent<Image> ().sprite = skin.x2Hints;


		return packCompleteScreen;
	}

	/// <summary>
	/// After a one-second pause, each step flashes the label at size 55 in yellow for 0.02 s,
	/// restores size 50 in blue, waits a frame and then increments.
	/// </summary>
	private IEnumerator UpdatePoints(int totalPoints, int pointsAmount){
		yield return new WaitForSeconds (1f);
		// The loop runs pointsAmount plus one times. With 100 and 30 it shows 100 through 130
		// inclusive. A negative amount skips the loop and leaves the label as
		// GetPackCompleteScreen set it.
		while (pointsAmount>=0) {
			points.GetComponent<Text> ().fontSize = 55;
			points.GetComponent<Text> ().color = skin.yellow;
			points.GetComponent<Text>().text = totalPoints.ToString();
			yield return new WaitForSeconds(0.02f);
			points.GetComponent<Text> ().fontSize = 50;
			points.GetComponent<Text> ().color = skin.blue;
			yield return null;
			totalPoints++;
			pointsAmount--;
		}
	}

	/// <summary>
	/// Runs on every shared event while the component is enabled, adding one coin each time. It
	/// hides the x2 badge and Share button and shows Rate Us in their place.
	/// </summary>
	private void DoubleHits(){
		x2Hints.SetActive (false);
		shareBt.SetActive (false);
		rateBt.SetActive (true);
		data.SetCoins (data.GetCoins () + 1);
		shareTxt.GetComponent<Text> ().text = "CONGRATULATIONS!\nYour bonus is doubled.";
	}
}
