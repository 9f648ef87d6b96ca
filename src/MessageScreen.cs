/*
 * Shows one modal message panel whose header and body text are rewritten by whichever game event
 * fired last: a hidden word, game completion, a purchase result or a closed video ad.
 * GetMessageScreen builds the panel on its first call and stores the shared managers it is given.
 * On every call it brings the panel to the front and slides its base in from above. The event
 * handlers write text only once the panel exists. The back and ok buttons both go to the home
 * screen after game completion, and otherwise hand control to the manager's back handling.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Facebook.Unity;
using UnityEngine.SceneManagement;
public class MessageScreen : MonoBehaviour {

	private UserData data;
	private SkinManager skin;
	private GUIBaseClass GuiBaseClass;
	private GameManager gameManager;
	private float width;
	private float height;
	private GameObject messageScreen;
	private GameObject msgText;
	private GameObject headerText;
	private GameObject okBt;
	private GameObject Base;
	private GameObject backBt;
	/// <summary>
	/// Set by GameComplete and never cleared in this class, so once the game is finished both
	/// buttons route to the home screen for the rest of this component's life.
	/// </summary>
	private bool gameComplete;

	/// <summary>
	/// Subscriptions exist only while the component is enabled, and OnDisable removes each one, so
	/// the static events never call this handler on a disabled screen.
	/// </summary>
	private void OnEnable(){
		PackCompleteScreen.onGameCompleteListener += GameComplete;
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
		MyAds.onVideoAdCloseListener += SetMessage;
		IAPScreen.onPurchaseListener += IAPMessages;
		GameManager.onHiddenWordListener += HiddenWord;

	}

	private void OnDisable(){
		PackCompleteScreen.onGameCompleteListener -= GameComplete;
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
		MyAds.onVideoAdCloseListener -= SetMessage;
		IAPScreen.onPurchaseListener -= IAPMessages;
		GameManager.onHiddenWordListener -= HiddenWord;
	}

	/// <summary>
	/// Both buttons behave the same way: play the click sound, then leave via the home screen if
	/// the game was completed, otherwise via the manager's back handling.
	/// </summary>
	private void ButtonClickListener(GameObject go){
		if(go == backBt){
			gameManager.PlaySound (Audio.Button_Click);
            if (gameComplete)
            {
                gameManager.GetHomeScreen(gameManager, GuiBaseClass, skin, data);   
            }
            else {
                gameManager.BackButtonListener();
                
            }
		}
		if(go == okBt){
			gameManager.PlaySound (Audio.Button_Click);
            if (gameComplete)
            {
                gameManager.GetHomeScreen(gameManager, GuiBaseClass, skin, data);
            }
            else
            {
                gameManager.BackButtonListener();
            }
        }
	}

	/// <summary>
	/// The null checks in this handler and the others skip events that arrive before the first
	/// GetMessageScreen call, because headerText and msgText are only created with the panel.
	/// HiddenWord leaves gameComplete unchanged.
	/// </summary>
	private void HiddenWord(){
		if (messageScreen != null) {
            
            headerText.GetComponent<Text>().text = "YOU'RE GOOD!";
            msgText.GetComponent<Text>().text = "Great! you found a new word but it's not a part of this puzzle.";
		}
    }

	private void GameComplete(){
		if (messageScreen != null) {
            gameComplete = true;
            headerText.GetComponent<Text>().text = "WELL DONE!";
            msgText.GetComponent<Text>().text = "Congratulations! you completed the game. More puzzles are coming soon.";
		}
	}

	/// <summary>
	/// A true status shows the success text; false shows the network error text, which is the same
	/// text SetMessage uses for a failure.
	/// </summary>
	private void IAPMessages(bool status){
		if (messageScreen != null) {
			headerText.GetComponent<Text> ().text = "PURCHASE!";
			if (status) {
				msgText.GetComponent<Text> ().text = "Your purchase is successful.";
			}else{
				msgText.GetComponent<Text> ().text = "Network error, try again later.";
			}
		}
	}

	/// <summary>
	/// Handles the video ad close event; a true status reports one earned hint in the body text.
	/// </summary>
	private void SetMessage(bool status){
		if (messageScreen != null) {
			headerText.GetComponent<Text> ().text = "FREE HINTS";
			if (status) {
				msgText.GetComponent<Text> ().text = "You earned 1 hints.";
			} else {
				msgText.GetComponent<Text> ().text = "Network error, try again later.";
			}			
		}
	}

	/// <summary>
	/// The managers are stored only on the first call; later arguments are ignored and the stored
	/// references are reused.
	/// </summary>
	public GameObject GetMessageScreen(GameManager gm,GUIBaseClass bc, SkinManager s, UserData d){
		if (messageScreen == null) {
			skin = s;
			data = d;
			GuiBaseClass = bc;
			gameManager = gm;
			CreateMessageScreen ();
		}
		// SetAsLastSibling moves the panel to the end of its parent's children, so it draws over
		// the other screens.
		messageScreen.SetActive (true);
		messageScreen.transform.SetAsLastSibling ();
		// Base is placed one screen height up and AnimatePosition moves it to the centre, giving a
		// slide-down entrance each time the panel is shown.
		Base.transform.localPosition = new Vector3 (0, Constants.height, 0);
		gameManager.AnimatePosition (Base, new Vector3 (0, 0, 0), 0, 1);
		return messageScreen;
	}
		
	private void CreateMessageScreen(){
		// Base, the close button and the face and hand sprites sit on the panel; content holds the
		// header, the message text and the Ok button.
		messageScreen = GuiBaseClass.CreatePanel("MessageScreen",skin.darkSemi);
		messageScreen.GetComponent<Image> ().type = Image.Type.Tiled;

		Base = GuiBaseClass.CreateSprite ("Base", messageScreen.transform, GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_19 - Constants.sWidth_12, Constants.sWidth_18), new Vector3 (0, 0, 0), skin.trans);

		backBt = GuiBaseClass.CreateButton ("Back", Base.transform, GUIBaseClass.alignment.TopRight, 
			new Vector2 (Constants.sWidth_7, Constants.sWidth_7), new Vector3 (-Constants.sWidth_14, -Constants.sWidth_14, 0), skin.white);
		backBt.gameObject.GetComponent<Image> ().sprite = skin.closeBt;

		GameObject head = GuiBaseClass.CreateSprite ("Head", Base.transform, GUIBaseClass.alignment.TopCenter, 
			skin.rewardFace.rect.size, new Vector3 (0, Constants.sWidth_5, 0), skin.white);
		head.GetComponent<Image> ().sprite = skin.rewardFace;

		GameObject content = GuiBaseClass.CreateSprite ("content", Base.transform, GUIBaseClass.alignment.MiddleCenter, 
			 new Vector2 (Constants.sWidth_19 - Constants.sWidth_12, Constants.sWidth_18), new Vector3 (0, -Constants.sWidth_12, 0));
		content.GetComponent<Image> ().sprite = skin.packCatBase;
		content.GetComponent<Image> ().type = Image.Type.Sliced;

		GameObject header = GuiBaseClass.CreateSprite ("Header", content.transform, GUIBaseClass.alignment.TopCenter, 
            new Vector2 (Constants.sWidth_19 - Constants.sWidth_12,Constants.itemHeight11), new Vector3 (-Constants.sWidth_16, Constants.sWidth_12, 0), skin.blue);
		
		// headerText and msgText keep these initial strings until an event handler overwrites
		// them.
		headerText = GuiBaseClass.CreateText ("FREE HINTS", header.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.width - Constants.itemHeight, Constants.itemHeight), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize3, skin.white);

		GameObject LeftHand = GuiBaseClass.CreateSprite ("LeftHand", Base.transform, GUIBaseClass.alignment.TopRight, 
			skin.rewardLeftHand.rect.size, new Vector3 (- (Constants.sWidth_15 + Constants.sWidth_16), -Constants.sWidth_10, 0), skin.white);
		LeftHand.GetComponent<Image> ().sprite = skin.rewardLeftHand;

		GameObject RightHand = GuiBaseClass.CreateSprite ("RightHand", Base.transform, GUIBaseClass.alignment.TopLeft, 
			skin.rewardRightHand.rect.size, new Vector3 (0, -Constants.sWidth_5, 0), skin.white);
		RightHand.GetComponent<Image> ().sprite = skin.rewardRightHand;

        msgText = GuiBaseClass.CreateText ("Wait for video!", content.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_17, Constants.sWidth_1), new Vector3 (0, (Constants.sWidth_10), 0), GUIBaseClass.textalign.Middle, skin.inputBoxFontSize,skin.black);

		okBt = GuiBaseClass.CreateButton ("okBt", content.transform, GUIBaseClass.alignment.BottomCenter, 
			new Vector2 (Constants.sWidth_2 + Constants.sWidth_7, Constants.sWidth_6), new Vector3 (0, Constants.sWidth_9, 0), skin.white);
		okBt.gameObject.GetComponent<Image> ().sprite = skin.shareBt;
		GuiBaseClass.CreateText ("Ok", okBt.transform, skin.font [0], GUIBaseClass.alignment.MiddleCenter, 
			new Vector2 (Constants.sWidth_2, Constants.sWidth_6), new Vector3 (0, 0, 0), GUIBaseClass.textalign.Middle, 50, skin.white);
	}	

}
