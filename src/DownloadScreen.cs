/*
 * Builds a centred "puzzles updating" overlay once and reuses it. GetDownloadScreen stores the GUI
 * builder and skin before the first build because CreateDownloadScreen reads both, then activates
 * the panel and brings it to the front. The info field exposes the message text so callers can
 * change it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using System;

public class DownloadScreen : MonoBehaviour
{
	GameObject downloadScreen;
	SkinManager skin;
	GUIBaseClass GuiBaseClass;
	public Text info;

	float screenWidth;
	float screenHeight;
	
	/// <summary>
	/// Arguments are stored only on the first call; later calls ignore them and reuse the existing
	/// panel.
	/// </summary>
	public GameObject GetDownloadScreen (GUIBaseClass bc, SkinManager s) {
		if (downloadScreen==null) {
		skin=s;
		GuiBaseClass=bc;
		CreateDownloadScreen();
			}
		downloadScreen.SetActive(true);
		// Making the panel the last sibling draws it above the other children of its parent.
		downloadScreen.transform.SetAsLastSibling();
		return downloadScreen;
	}

	public GameObject CreateDownloadScreen(){
		
		screenWidth=GuiBaseClass.width;
		screenHeight=GuiBaseClass.height;
		// Integer maths gives nine tenths of the width, e.g. width 1000 gives 1000-100=900.
		int inset=GuiBaseClass.width-GuiBaseClass.width/10;
		downloadScreen = GuiBaseClass.CreatePanel("DownloadScreen", skin.darkSemi);

		downloadScreen.GetComponent<Image> ().sprite = skin.transBg;
		downloadScreen.GetComponent<Image> ().type = Image.Type.Filled;

		// The base is a quarter as tall as it is wide, while the text box is half as tall.
		GameObject sBase=GuiBaseClass.CreateSprite("base" ,downloadScreen.transform, GUIBaseClass.alignment.MiddleCenter,new Vector2(inset,inset/4),new Vector3(0.0f,0.0f,0.0f));
		sBase.GetComponent<Image>().sprite=skin.transBg;
		GameObject textBack=GuiBaseClass.CreateText("Please wait, puzzles updating",sBase.transform,skin.font[0],GUIBaseClass.alignment.MiddleCenter,new Vector2(inset,inset/2),new Vector3(0.0f,0.0f,0.0f),GUIBaseClass.textalign.Middle,40,skin.black);
		info=textBack.GetComponent<Text>();

		return downloadScreen;

	}



}
