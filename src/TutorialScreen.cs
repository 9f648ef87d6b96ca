/*
 * Builds a tutorial panel on the first call to GetTutorialScreen and, on every call, resets its
 * message, activates it and brings it to the front. No click handling happens here.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TutorialScreen : MonoBehaviour {

	UserData data;
	SkinManager skin;
	GUIBaseClass GuiBaseClass;
	GameManager gameManager;
	float width, height;
	GameObject tutorialScreen;
	GameObject tutorialText;

	/// <summary>
	/// The dependencies are captured only when the panel does not exist yet; repeated calls return
	/// the same panel.
	/// </summary>
	public GameObject GetTutorialScreen(GameManager gm,GUIBaseClass bc,SkinManager s,UserData d)
	{
		if(tutorialScreen == null)
		{
			skin = s;data=d;GuiBaseClass=bc;gameManager=gm;
			CreateTutorialScreen();
		}
		// Replaces the placeholder text set at creation, so each opening shows the tutorial
		// message.
		tutorialText.GetComponent<Text> ().text = "Press and drag to make IN";
		tutorialScreen.SetActive(true);
		// Moving the panel to the last sibling draws it above the other panels in its parent.
		tutorialScreen.transform.SetAsLastSibling ();
		return tutorialScreen;
	}

	GameObject CreateTutorialScreen()
	{
		tutorialScreen=GuiBaseClass.CreatePanel("TutorialScreen",skin.darkSemi);
		tutorialScreen.GetComponent<Image>().sprite =skin.bg;
		tutorialScreen.GetComponent<Image>().type = Image.Type.Filled;
		GameObject Base = GuiBaseClass.CreateSprite ("Base", tutorialScreen.transform,GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.sWidth_19,Constants.sHeight_4),new Vector3(0,-Constants.sWidth_7,0),skin.white);
		Base.GetComponent<Image>().sprite = skin.packCatBase;
		Base.GetComponent<Image>().type = Image.Type.Tiled;

		// Sized from the sprite's rect so the face appears at its native size, sitting
		// Constants.sWidth_5 above Base's top edge.
		GameObject head = GuiBaseClass.CreateSprite ("Head", Base.transform,GUIBaseClass.alignment.TopCenter,new Vector2(skin.rewardFace.rect.size.x,skin.rewardFace.rect.size.y),new Vector3(0,Constants.sWidth_5,0),skin.white);
		head.GetComponent<Image>().sprite = skin.rewardFace;

		GameObject header = GuiBaseClass.CreateSprite ("Header", Base.transform,GUIBaseClass.alignment.TopCenter,new Vector2(Constants.sWidth_19,Constants.sWidth_9),new Vector3(0,0,0),skin.blue);
		header.GetComponent<Image>().sprite = skin.packCatBase;
		header.GetComponent<Image>().type = Image.Type.Tiled;

		// The two hands are anchored to opposite top corners of Base, at different vertical
		// offsets.
		GameObject leftHand = GuiBaseClass.CreateSprite ("LeftHand", Base.transform,GUIBaseClass.alignment.TopRight,new Vector2(skin.rewardLeftHand.rect.size.x,skin.rewardLeftHand.rect.size.y),new Vector3(0,-Constants.sWidth_10,0),skin.white);
		leftHand.GetComponent<Image>().sprite = skin.rewardLeftHand;
		GameObject rightHand = GuiBaseClass.CreateSprite ("RightHand", Base.transform,GUIBaseClass.alignment.TopLeft,new Vector2(skin.rewardRightHand.rect.size.x,skin.rewardRightHand.rect.size.y),new Vector3(0,-Constants.sWidth_5,0),skin.white);
		rightHand.GetComponent<Image>().sprite = skin.rewardRightHand;

		// Kept as a field so GetTutorialScreen can rewrite the message on each open.
		tutorialText = GuiBaseClass.CreateText("BRAVO",Base.transform,skin.font[0],GUIBaseClass.alignment.MiddleCenter,new Vector2(Constants.width,Constants.sWidth_5),new Vector3(0,0,0),GUIBaseClass.textalign.Middle,Constants.fontSize5,skin.black);

		return tutorialScreen;
	}
}
