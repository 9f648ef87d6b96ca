/*
 * Builds a settings panel the first time GetSettingScreen runs, then on every call refreshes the
 * audio, music and notification rows from UserData and slides the panel's base in from above.
 * Clicks come through the static GUIBaseClass.onButtonClickListener event, which the component
 * listens to only while enabled. ButtonClickListener matches the clicked object against the stored
 * button references. Toggle rows ask GameManager to flip a setting and redraw their text and icon
 * from the returned state. The back, privacy and rate buttons all end in
 * GameManager.BackButtonListener; privacy and rate first open a web page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SettingScreen : MonoBehaviour {

	/// <summary>
	/// Source of the stored audio, music and notification states, read again each time the screen
	/// opens.
	/// </summary>
	UserData data;
	SkinManager skin;
	GUIBaseClass GuiBaseClass;
	GameManager gameManager;
	float width, height;
	GameObject settingScreen;
	/// <summary>
	/// These three cached states are overwritten from UserData on open and from GameManager's
	/// return value on each toggle.
	/// </summary>
	bool musicState;
	bool audioState;
	bool notifState;
	/// <summary>
	/// Filled in by CreateSettingScreen; until the first GetSettingScreen call these references are
	/// null, so no click can match a button.
	/// </summary>
	GameObject content,Base,backBt,rateBt,notificationBt,policyBt,tutorialBt,quitBt,audioBt,musicBt,audioTxt,musicTxt,notifTxt,audioIcon,musicIcon,askIcon,homeIcon,levelIcon,notifIcon,privacyIcon;
	/// <summary>
	/// Subscribing on enable and removing on disable keeps the static event from calling this
	/// handler while the component is disabled.
	/// </summary>
	void OnEnable()
	{
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
	}

	void OnDisable()
	{
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
	}

	/// <summary>
	/// Receives every button click raised through GUIBaseClass, including clicks on other screens.
	/// Each branch compares object identity, so foreign buttons match nothing, and since the
	/// buttons are distinct objects at most one branch runs.
	/// </summary>
	void ButtonClickListener(GameObject go)
	{
		if(go == backBt)
		{
			gameManager.BackButtonListener();
		}
		// Opens the external privacy page, then takes the same path as the back button.
		if(go == policyBt)
		{
			Application.OpenURL("http://www.privacy-host.example/Privacy-Policy.html");
			gameManager.BackButtonListener();
		}
		// Opens the store listing in the browser, then leaves through the back button path.
		if(go == rateBt)
		{
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.wordgame");
			gameManager.BackButtonListener();
		}
		if(go == notificationBt)
		{
			Debug.Log("notificationBt");
			// The click sound plays before the toggle. ChangeNotifStatus returns the new state,
			// which alone picks label and icon: a stored off becomes true, giving "Notification
			// On" and notifOnIcon.
			gameManager.PlaySound(Audio.Button_Click);
			notifState = gameManager.ChangeNotifStatus ();
			if(notifState)
			{ notifTxt.GetComponent<Text>().text = "Notification On";
				notifIcon.GetComponent<Image>().sprite = skin.notifOnIcon;
			}
			else
			{ notifTxt.GetComponent<Text>().text = "Notification Off";
				notifIcon.GetComponent<Image>().sprite = skin.notifOffIcon;
			}
		}

		// Same pattern as the notification row: the returned state, not the cached one, drives the
		// row's display.
		if(go == audioBt)
		{
			gameManager.PlaySound(Audio.Button_Click);
			audioState = gameManager.ChangeAudioStatus ();
			if(audioState)
			{ audioTxt.GetComponent<Text>().text="Audio On";
			audioIcon.GetComponent<Image>().sprite = skin.audioOnIcon;}
			else
			{audioTxt.GetComponent<Text>().text="Audio Off";
				audioIcon.GetComponent<Image>().sprite = skin.audioOffIcon;
			}
		}
		// Music toggles the same way, through ChangeMusicStatus.
		if(go == musicBt)
		{
			gameManager.PlaySound(Audio.Button_Click);
			musicState = gameManager.ChangeMusicStatus ();
			if(musicState)
			{musicTxt.GetComponent<Text>().text="Music On"; 
			musicIcon.GetComponent<Image>().sprite = skin.musicOnIcon;}
			else
			{musicTxt.GetComponent<Text>().text="Music Off"; 
				musicIcon.GetComponent<Image>().sprite = skin.musicOffIcon;
			}
		}
	}

	/// <summary>
	/// The dependencies are stored only on the first call, while the panel does not exist yet;
	/// later calls reuse the same panel and ignore the arguments passed.
	/// </summary>
	public GameObject GetSettingScreen(GameManager gm,GUIBaseClass bc,SkinManager s,UserData d)
	{
		if(settingScreen == null)
		{
			skin = s;data=d;GuiBaseClass=bc;gameManager=gm;
			CreateSettingScreen();
		}
		// The states are re-read from UserData on every open, so the labels match what is saved
		// even if it changed since the last visit.
		audioState= data.GetAudioStatus ();
		musicState= data.GetMusicStatus ();
		notifState= data.GetNotifStatus ();

		if(audioState)
		{ audioTxt.GetComponent<Text>().text="Audio On"; audioIcon.GetComponent<Image>().sprite = skin.audioOnIcon;}
		else
		{audioTxt.GetComponent<Text>().text="Audio Off"; audioIcon.GetComponent<Image>().sprite = skin.audioOffIcon;}

		if(musicState)
		{musicTxt.GetComponent<Text>().text="Music On"; musicIcon.GetComponent<Image>().sprite = skin.musicOnIcon;}
		else
		{musicTxt.GetComponent<Text>().text="Music Off"; musicIcon.GetComponent<Image>().sprite = skin.musicOffIcon;}


		if(notifState)
		{ notifTxt.GetComponent<Text>().text = "Notification On";
			notifIcon.GetComponent<Image>().sprite = skin.notifOnIcon;
		}
		else
		{ notifTxt.GetComponent<Text>().text = "Notification Off";
			notifIcon.GetComponent<Image>().sprite = skin.notifOffIcon;
		}

		// SetAsLastSibling moves the panel to the end of its parent's children, so it is drawn
		// above the other UI panels.
		settingScreen.SetActive(true);
		settingScreen.transform.SetAsLastSibling ();
		// The base is placed Constants.height above the centre and animated back to the origin,
		// which produces the drop-in on each open.
		Base.transform.localPosition = new Vector3 (0,Constants.height,0);
		gameManager.AnimatePosition (Base, new Vector3 (0,0,0), 0, 1);
		return settingScreen;
	}

	/// <summary>
	/// Builds the hierarchy in order: a full-screen panel, the Base card, a close button, a header,
	/// a scrollable content area with four rows, and a rate button.
	/// </summary>
	void CreateSettingScreen()
	{
		settingScreen=GuiBaseClass.CreatePanel("SettingScreen",skin.darkSemi);
		settingScreen.GetComponent<Image>().sprite =skin.bg;
		settingScreen.GetComponent<Image>().type = Image.Type.Filled;
		Base = GuiBaseClass.CreateSprite ("Base", settingScreen.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_19,Constants.width+Constants.sWidth_2),new Vector3(0,0,0),skin.white);
		Base.GetComponent<Image>().sprite = skin.packCatBg;
		//back
		backBt = GuiBaseClass.CreateButton("Back",Base.transform,GUIBaseClass.alignment.TopRight,new Vector2(Constants.sWidth_7,Constants.sWidth_7),new Vector3(-Constants.sWidth_12,-Constants.sWidth_12,0),skin.white);
		backBt.gameObject.GetComponent<Image>().sprite=skin.closeBt;
		GameObject header = GuiBaseClass.CreateSprite ("Header", Base.transform,GUIBaseClass.alignment.TopCenter,new Vector2(Constants.sWidth_19-Constants.sWidth_12,Constants.itemHeight11),new Vector3(-Constants.sWidth_16,-Constants.sWidth_5,0),skin.blue);
		GuiBaseClass.CreateText("SETTINGS",header.transform,skin.font[0],GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.width-Constants.itemHeight,Constants.itemHeight),new Vector3(0,0,0),GUIBaseClass.textalign.Middle,Constants.fontSize3,skin.white);

		// This local content shadows the field of the same name, so the field stays unassigned.
		GameObject content = GuiBaseClass.CreateSprite ("content", Base.transform,GUIBaseClass.alignment.TopCenter,new Vector2(Constants.sWidth_19-Constants.sWidth_12,Constants.width),new Vector3(0,-Constants.sWidth_17-Constants.sWidth_12,0));
		content.GetComponent<Image>().sprite = skin.packCatBase;
		content.GetComponent<Image>().type = Image.Type.Tiled;
		// The content is made scrollable and given a vertical layout group. The rows below are
		// therefore created with zero size and position, and their arrangement is left to the
		// layout.
		GuiBaseClass.MakeItemScrollable(content,0);
		GuiBaseClass.AddVerticalLayoutGroup(content);
		// The transparent row background leaves only the icon, the label and the separator
		// visible. The off icon set here is replaced by GetSettingScreen before the row is shown.
		musicBt = GuiBaseClass.CreateButton(this.name,content.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(0,0),new Vector3(0,0,0),skin.white);
		musicBt.GetComponent<Image>().color =skin.trans;
		musicIcon = GuiBaseClass.CreateSprite ("musicIcon", musicBt.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_7,Constants.sWidth_7),new Vector3(-Constants.sWidth_3,0,0));
		musicIcon.GetComponent<Image>().sprite = skin.musicOffIcon;
		musicIcon.GetComponent<Image>().type = Image.Type.Simple;

		musicTxt = GuiBaseClass.CreateText("Music",musicBt.transform,skin.font[0],GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.width,Constants.itemHeight),new Vector3(0,0,0),GUIBaseClass.textalign.Middle,Constants.fontSize4,skin.black);
		// A separator sprite anchored to the bottom-left of the row; the same shape is repeated
		// under each of the four rows.
		GameObject line = GuiBaseClass.CreateSprite ("BlueLine", musicBt.transform,GUIBaseClass.alignment.BottomLeft,new Vector2(Constants.sWidth_19-Constants.itemHeight11,Constants.itemHeight8),new Vector3(Constants.sWidth_2+Constants.sWidth_8,Constants.sWidth_15,0),skin.white);
		line.GetComponent<Image>().sprite = skin.packBlueLine;

		audioBt = GuiBaseClass.CreateButton(this.name,content.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(0,0),new Vector3(0,0,0),skin.white);
		audioBt.GetComponent<Image>().color =skin.trans;
		 audioIcon = GuiBaseClass.CreateSprite ("audioIcon", audioBt.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_7,Constants.sWidth_7),new Vector3(-Constants.sWidth_3,0,0));
		audioIcon.GetComponent<Image>().sprite = skin.audioOffIcon;
		audioIcon.GetComponent<Image>().type = Image.Type.Simple;

		audioTxt = GuiBaseClass.CreateText("Audio",audioBt.transform,skin.font[0],GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.width,Constants.itemHeight),new Vector3(0,0,0),GUIBaseClass.textalign.Middle,Constants.fontSize4,skin.black);
		GameObject line1 = GuiBaseClass.CreateSprite ("BlueLine", audioBt.transform,GUIBaseClass.alignment.BottomLeft,new Vector2(Constants.sWidth_19-Constants.itemHeight11,Constants.itemHeight8),new Vector3(Constants.sWidth_2+Constants.sWidth_8,Constants.sWidth_15,0),skin.white);
		line1.GetComponent<Image>().sprite = skin.packBlueLine;

		notificationBt = GuiBaseClass.CreateButton(this.name,content.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(0,0),new Vector3(0,0,0),skin.white);
		notificationBt.GetComponent<Image>().color =skin.trans;
		notifIcon = GuiBaseClass.CreateSprite ("notifIcon", notificationBt.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_7,Constants.sWidth_7),new Vector3(-Constants.sWidth_3,0,0));
		// Starts with the on icon, but GetSettingScreen overwrites it from the stored state
		// anyway.
		notifIcon.GetComponent<Image>().sprite = skin.notifOnIcon;
		notifIcon.GetComponent<Image>().type = Image.Type.Simple;
		notifTxt = GuiBaseClass.CreateText("Notification",notificationBt.transform,skin.font[0],GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.width,Constants.itemHeight),new Vector3(0,0,0),GUIBaseClass.textalign.Middle,Constants.fontSize4,skin.black);
		GameObject line2 = GuiBaseClass.CreateSprite ("BlueLine", notificationBt.transform,GUIBaseClass.alignment.BottomLeft,new Vector2(Constants.sWidth_19-Constants.itemHeight11,Constants.itemHeight8),new Vector3(Constants.sWidth_2+Constants.sWidth_8,Constants.sWidth_15,0),skin.white);
		line2.GetComponent<Image>().sprite = skin.packBlueLine;

		policyBt = GuiBaseClass.CreateButton(this.name,content.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(0,0),new Vector3(0,0,0),skin.white);
		policyBt.GetComponent<Image>().color =skin.trans;
		privacyIcon = GuiBaseClass.CreateSprite ("privacyIcon", policyBt.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_7,Constants.sWidth_7),new Vector3(-Constants.sWidth_3,0,0));
		privacyIcon.GetComponent<Image>().sprite = skin.privacyIcon;
		privacyIcon.GetComponent<Image>().type = Image.Type.Simple;
		// The label for this row is not kept, because the privacy row never changes its text.
		GuiBaseClass.CreateText("Privacy Policy",policyBt.transform,skin.font[0],GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.width,Constants.itemHeight),new Vector3(0,0,0),GUIBaseClass.textalign.Middle,Constants.fontSize4,skin.black);
		GameObject line3 = GuiBaseClass.CreateSprite ("BlueLine", policyBt.transform,GUIBaseClass.alignment.BottomLeft,new Vector2(Constants.sWidth_19-Constants.itemHeight11,Constants.itemHeight8),new Vector3(Constants.sWidth_2+Constants.sWidth_8,Constants.sWidth_15,0),skin.white);
		line3.GetComponent<Image>().sprite = skin.packBlueLine;
		//RateButton
		GameObject RateButton = GuiBaseClass.CreateSprite ("RateButton", content.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_1-Constants.sWidth_8,Constants.sWidth_5),new Vector3(0,-Constants.sHeight_7,0),skin.trans);
		GameObject RateButtonBack = GuiBaseClass.CreateSprite ("RateButtonBack", RateButton.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_1-Constants.sWidth_8,Constants.sWidth_5),new Vector3(0,0,0),skin.white);
		RateButtonBack.GetComponent<Image>().sprite = skin.backBt;
		// The listener compares clicks against this inner button, not against the RateButton
		// holder.
		rateBt  = GuiBaseClass.CreateButton("RateButton",RateButton.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_1-Constants.sWidth_8,Constants.sWidth_5),new Vector3(0,0,0),skin.white);
		rateBt.GetComponent<Image>().sprite = skin.playBt;
		GuiBaseClass.CreateText("Rate",RateButton.transform,skin.font[0],GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_1,Constants.sWidth_4),new Vector3(0,0,0),GUIBaseClass.textalign.Middle,60,skin.white);

	}


}
