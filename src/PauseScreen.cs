/*
 * Builds a pause menu once and shows it again on each request, with buttons that hand their
 * actions to GameManager. GetPauseScreen stores the four shared objects and builds the UI on its
 * first call only. On every call it syncs the audio and music rows with UserData, brings the panel
 * to the front and slides it into place. Clicks arrive through the static
 * GUIBaseClass.onButtonClickListener event while the component is enabled. ButtonClickListener
 * matches the clicked object against the stored button references, so those references are only
 * meaningful after GetPauseScreen has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour {

	/// <summary>
	/// data, skin, GuiBaseClass and gameManager are assigned only while pauseScreen is still null,
	/// so arguments passed to later GetPauseScreen calls are ignored.
	/// </summary>
	UserData data;

	SkinManager skin;
	GUIBaseClass GuiBaseClass;
	GameManager gameManager;

	float width;
	float height;

	/// <summary>
	/// pauseScreen is the root panel and also serves as the built-once flag checked in
	/// GetPauseScreen.
	/// </summary>
	GameObject pauseScreen;
	GameObject content;
	GameObject Base;
	GameObject backBt;
	GameObject homeBt;
	GameObject levelBt;
	GameObject tutorialBt;
	GameObject askBt;
	GameObject quitBt;
	GameObject audioBt;
	GameObject musicBt;
	GameObject audioTxt;
	GameObject musicTxt;
	GameObject audioIcon;
	GameObject musicIcon;
	GameObject askIcon;
	GameObject homeIcon;
	GameObject levelIcon;

	/// <summary>
	/// These hold the last known on/off state, read from UserData when the screen opens and
	/// replaced by the return value of each toggle call.
	/// </summary>
	bool musicState ;
	bool audioState;

	/// <summary>
	/// The event is static and shared, so this handler receives clicks from any button that raises
	/// it and must filter by reference.
	/// </summary>
	void OnEnable()
	{
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
	}


	/// <summary>
	/// Unsubscribing mirrors OnEnable, so re-enabling the component does not add the handler twice
	/// and a disabled one stops receiving clicks.
	/// </summary>
	void OnDisable()
	{
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
	}


	// These are the listeners will be invoked when a button will be clicked

	void ButtonClickListener(GameObject go)
	{
		if (go == backBt) {
			gameManager.PlaySound (Audio.Button_Click);
			gameManager.BackButtonListener ();
		}
		
		// BackButtonListener is called before GetHomeScreen, and the home screen receives the same
		// four objects this screen was given.
		if (go == homeBt) {
			gameManager.PlaySound (Audio.Button_Click);
			gameManager.BackButtonListener ();
			gameManager.GetHomeScreen (gameManager, GuiBaseClass, skin, data);
		}
		
		// Opens the level screen for whatever pack data.GetPack() returns at the moment of the
		// click.
		if (go == levelBt) {
			gameManager.PlaySound (Audio.Button_Click);
			gameManager.BackButtonListener ();
			gameManager.GetLevelScreen (gameManager, GuiBaseClass, skin, data, data.GetPack ());
		}
		
		// This branch only plays the click sound and takes no further action.
		if (go == tutorialBt) {
			gameManager.PlaySound (Audio.Button_Click);
		}
		
		// Calls BackButtonListener first, then ShareGame.
		if (go == askBt) {
			gameManager.PlaySound (Audio.Button_Click);
			gameManager.BackButtonListener ();
			gameManager.ShareGame ();
		}

		if (go == audioBt) {
			gameManager.PlaySound (Audio.Button_Click);
			// The label and icon follow the state returned by ChangeAudioStatus rather than
			// flipping the local bool, so the display matches GameManager even if the two had
			// drifted apart.
			audioState = gameManager.ChangeAudioStatus ();
			if(audioState){
				audioTxt.GetComponent<Text>().text = "Audio On";
				audioIcon.GetComponent<Image> ().sprite = skin.audioOnIcon;
			}else{
				audioTxt.GetComponent<Text>().text = "Audio Off";
				audioIcon.GetComponent<Image> ().sprite = skin.audioOffIcon;
			}
		}
		
		if (go == musicBt) {
			gameManager.PlaySound (Audio.Button_Click);
			// Same pattern as the audio row: ChangeMusicStatus returns the new state, and the text
			// and sprite are set from it.
			musicState = gameManager.ChangeMusicStatus ();
			if(musicState){
				musicTxt.GetComponent<Text>().text = "Music On";
				musicIcon.GetComponent<Image> ().sprite = skin.musicOnIcon;
			}else{
				musicTxt.GetComponent<Text>().text = "Music Off";
				musicIcon.GetComponent<Image> ().sprite = skin.musicOffIcon;
			}
		}
	}



	/// <summary>
	/// Returns the root panel. The first call builds it, and every call refreshes the toggles and
	/// replays the entry animation.
	/// </summary>
	public GameObject GetPauseScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d){
		
		
		if (pauseScreen == null) {
			skin = s;
			data = d;
			GuiBaseClass = bc;
			gameManager = gm;
			CreatePauseScreen ();
		}

		// Settings are read again on each opening because they may have changed since the panel
		// was last shown.
		audioState = data.GetAudioStatus ();
		musicState = data.GetMusicStatus ();
			
			
		// This repeats the branch in ButtonClickListener, so the wording and sprites here must
		// stay in step with it.
		if(audioState){
			audioTxt.GetComponent<Text>().text = "Audio On";
			audioIcon.GetComponent<Image> ().sprite = skin.audioOnIcon;
		}else{
			audioTxt.GetComponent<Text>().text = "Audio Off";
			audioIcon.GetComponent<Image> ().sprite = skin.audioOffIcon;
		}
		
		if(musicState){
			musicTxt.GetComponent<Text>().text = "Music On";
			musicIcon.GetComponent<Image> ().sprite = skin.musicOnIcon;
		}else{
			musicTxt.GetComponent<Text>().text = "Music Off";
			musicIcon.GetComponent<Image> ().sprite = skin.musicOffIcon;
		}
		
		// SetActive reveals a panel that may have been hidden, and SetAsLastSibling moves it to
		// the end of its parent's child list so it draws over earlier siblings.
		pauseScreen.SetActive(true);
		pauseScreen.transform.SetAsLastSibling();
		// Base is placed Constants.height above its resting point and then animated back to the
		// origin, so it appears to move in on every opening.
		Base.transform.localPosition = new Vector3 (0, Constants.height, 0);
		
		gameManager.AnimatePosition (Base,new  Vector3 (0, 0, 0), 0, 1);
		
		return pauseScreen;
	}
	
	
	
	/// <summary>
	/// Builds the hierarchy: a panel, then a Base card, then a close button, a header with the
	/// PAUSE title and a scrollable content area containing five rows.
	/// </summary>
	void CreatePauseScreen(){
		
		// The panel gets a tiled background sprite on top of the semi-dark colour given to
		// CreatePanel.
		pauseScreen = GuiBaseClass.CreatePanel ("PauseScreen", skin.darkSemi);
		pauseScreen.GetComponent<Image> ().sprite = skin.bg;
		pauseScreen.GetComponent<Image> ().type = Image.Type.Tiled;
		
		Base = GuiBaseClass.CreateSprite ("Base", pauseScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.sWidth_19, Constants.width+Constants.sWidth_2), new Vector3 (0, 0, 0), skin.white);
		Base.GetComponent<Image> ().sprite = skin.packCatBg;
		
		backBt = GuiBaseClass.CreateButton ("Back", Base.transform, GUIBaseClass.alignment.TopRight, new Vector2 (Constants.sWidth_7, Constants.sWidth_7), new Vector3 (-Constants.sWidth_12, -Constants.sWidth_12, 0), skin.white);
		backBt.gameObject.GetComponent<Image> ().sprite = skin.closeBt;
		
		GameObject header = GuiBaseClass.CreateSprite ("Header", Base.transform, GUIBaseClass.alignment.TopCenter, new Vector2 (Constants.sWidth_19 - Constants.sWidth_12, Constants.itemHeight11), new Vector3 (-Constants.sWidth_16, -Constants.sWidth_5, 0), skin.blue);
		
		GuiBaseClass.CreateText ("PAUSE", header.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.width - Constants.itemHeight, Constants.itemHeight), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize3, skin.white);
		
		// The content area is made scrollable and given a vertical layout group before the rows
		// are added as its children.
		GameObject content = GuiBaseClass.CreateSprite ("content", Base.transform, GUIBaseClass.alignment.TopCenter, new Vector2 (Constants.sWidth_19 - Constants.sWidth_12, Constants.width), new Vector3 (0, -(Constants.sWidth_17 + Constants.sWidth_12), 0));
		content.GetComponent<Image> ().sprite = skin.packCatBase;
		content.GetComponent<Image> ().type = Image.Type.Sliced;
		GuiBaseClass.MakeItemScrollable (content, 0);
		GuiBaseClass.AddVerticalLayoutGroup (content);
		
		// Every row follows the same pattern: a transparent button with zero size and zero offset
		// whose arrangement is left to the content's layout group, then an icon, a label and a
		// line sprite along its bottom. The row buttons take their name from name, the GameObject
		// name of this component.
		levelBt = GuiBaseClass.CreateButton (name, content.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (0, 0), new Vector3 (0, 0, 0), skin.white);	
		levelBt.GetComponent<Image> ().color = skin.trans;
		
		levelIcon = GuiBaseClass.CreateSprite ("levelIcon", levelBt.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.sWidth_7, Constants.sWidth_7), new Vector3 (-Constants.sWidth_3, Constants.sWidth_15, 0));
		levelIcon.GetComponent<Image> ().sprite = skin.levelIcon;
		levelIcon.GetComponent<Image> ().type=Image.Type.Simple;
		// The label is a child of the button, so clicks on the text area land inside the button.
		GuiBaseClass.CreateText ("Level", levelBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.width, Constants.itemHeight), new Vector3 (0, Constants.sWidth_15, 0), GUIBaseClass.textalign.Middle, Constants.fontSize4, skin.black);
		GameObject levelLine = GuiBaseClass.CreateSprite ("BlueLine", levelBt.transform, GUIBaseClass.alignment.BottomLeft, new Vector2 (Constants.sWidth_19 - Constants.itemHeight11, Constants.itemHeight8), new Vector3 (Constants.sWidth_2 + Constants.sWidth_8, Constants.sWidth_15, 0), skin.white);
		levelLine.GetComponent<Image> ().sprite = skin.packBlueLine;
		
		homeBt = GuiBaseClass.CreateButton (name, content.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (0, 0), new Vector3 (0, 0, 0), skin.white);	
		homeBt.GetComponent<Image> ().color = skin.trans;
		
		homeIcon = GuiBaseClass.CreateSprite ("homeIcon", homeBt.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.sWidth_7, Constants.sWidth_7), new Vector3 (-Constants.sWidth_3, Constants.sWidth_15, 0));
		homeIcon.GetComponent<Image> ().sprite = skin.homeIcon;
		homeIcon.GetComponent<Image> ().type=Image.Type.Simple;
		GuiBaseClass.CreateText ("Home", homeBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.width, Constants.itemHeight), new Vector3 (0, Constants.sWidth_15, 0), GUIBaseClass.textalign.Middle, Constants.fontSize4, skin.black);
		GameObject homeLine = GuiBaseClass.CreateSprite ("BlueLine", homeBt.transform, GUIBaseClass.alignment.BottomLeft, new Vector2 (Constants.sWidth_19 - Constants.itemHeight11, Constants.itemHeight8), new Vector3 (Constants.sWidth_2 + Constants.sWidth_8, Constants.sWidth_15, 0), skin.white);
		homeLine.GetComponent<Image> ().sprite = skin.packBlueLine;
		
		askBt = GuiBaseClass.CreateButton (name, content.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (0, 0), new Vector3 (0, 0, 0), skin.white);	
		askBt.GetComponent<Image> ().color = skin.trans;
		
		askIcon = GuiBaseClass.CreateSprite ("askIcon", askBt.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.sWidth_7, Constants.sWidth_7), new Vector3 (-Constants.sWidth_3, Constants.sWidth_15, 0));
		askIcon.GetComponent<Image> ().sprite = skin.askFriendIcon;
		askIcon.GetComponent<Image> ().type=Image.Type.Simple;
		GuiBaseClass.CreateText ("Ask Friend", askBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.width, Constants.itemHeight), new Vector3 (0, Constants.sWidth_15, 0), GUIBaseClass.textalign.Middle, Constants.fontSize4, skin.black);
		GameObject askLine = GuiBaseClass.CreateSprite ("BlueLine", askBt.transform, GUIBaseClass.alignment.BottomLeft, new Vector2 (Constants.sWidth_19 - Constants.itemHeight11, Constants.itemHeight8), new Vector3 (Constants.sWidth_2 + Constants.sWidth_8, Constants.sWidth_15, 0), skin.white);
		askLine.GetComponent<Image> ().sprite = skin.packBlueLine;
		
		// The audio row keeps references to its icon and label so the toggle code can rewrite them
		// later.
		audioBt= GuiBaseClass.CreateButton (name, content.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (0, 0), new Vector3 (0, 0, 0), skin.white);	
		audioBt.GetComponent<Image> ().color = skin.trans;
		
		audioIcon = GuiBaseClass.CreateSprite ("audioIcon", audioBt.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.sWidth_7, Constants.sWidth_7), new Vector3 (-Constants.sWidth_3, Constants.sWidth_15, 0));
		// The off icon is only a placeholder, because GetPauseScreen sets the real state right
		// after building.
		audioIcon.GetComponent<Image> ().sprite = skin.audioOffIcon;
		audioIcon.GetComponent<Image> ().type=Image.Type.Simple;
		// audioTxt stores the object returned by CreateText, and its Text component is what both
		// toggle paths update.
		audioTxt=	GuiBaseClass.CreateText ("Audio", audioBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.width, Constants.itemHeight), new Vector3 (0, Constants.sWidth_15, 0), GUIBaseClass.textalign.Middle, Constants.fontSize4, skin.black);
		GameObject audioLine = GuiBaseClass.CreateSprite ("BlueLine", audioBt.transform, GUIBaseClass.alignment.BottomLeft, new Vector2 (Constants.sWidth_19 - Constants.itemHeight11, Constants.itemHeight8), new Vector3 (Constants.sWidth_2 + Constants.sWidth_8, Constants.sWidth_15, 0), skin.white);
		audioLine.GetComponent<Image> ().sprite = skin.packBlueLine;
		
		musicBt= GuiBaseClass.CreateButton (name, content.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (0, 0), new Vector3 (0, 0, 0), skin.white);	
		musicBt.GetComponent<Image> ().color = skin.trans;
		
		
		// The music row mirrors the audio row. Its icon and label likewise start as placeholders
		// and are overwritten on every GetPauseScreen call.
		musicIcon = GuiBaseClass.CreateSprite ("musicIcon", musicBt.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.sWidth_7, Constants.sWidth_7), new Vector3 (-Constants.sWidth_3, Constants.sWidth_15, 0));
		musicIcon.GetComponent<Image> ().sprite = skin.musicOffIcon;
		musicIcon.GetComponent<Image> ().type=Image.Type.Simple;
		musicTxt=	GuiBaseClass.CreateText ("Music", musicBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, new Vector2 (Constants.width, Constants.itemHeight), new Vector3 (0, Constants.sWidth_15, 0), GUIBaseClass.textalign.Middle, Constants.fontSize4, skin.black);
		GameObject musicLine = GuiBaseClass.CreateSprite ("BlueLine", musicBt.transform, GUIBaseClass.alignment.BottomLeft, new Vector2 (Constants.sWidth_19 - Constants.itemHeight11, Constants.itemHeight8), new Vector3 (Constants.sWidth_2 + Constants.sWidth_8, Constants.sWidth_14, 0), skin.white);
		musicLine.GetComponent<Image> ().sprite = skin.packBlueLine;
	}
}
