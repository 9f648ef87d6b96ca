/*
 * Builds and shows a modal panel that offers a free hint for watching a rewarded video ad.
 * GetVideoOfferScreen is the entry point: its first call stores the shared managers and builds the
 * UI hierarchy. Every call reactivates the panel, brings it to the front and slides its card in
 * from above. Button clicks arrive through GUIBaseClass's static event, which is subscribed only
 * while this component is enabled, and are matched against this screen's own buttons.
 */
using UnityEngine;

public class VideoOfferScreen : MonoBehaviour {

    /// <summary>
    /// These are set only by the first GetVideoOfferScreen call. ButtonClickListener needs them, so
    /// that call must come before any click reaches this screen.
    /// </summary>
    private MyAds ads;
    private UserData data;
    private SkinManager skin;

    private GUIBaseClass GuiBaseClass;
    private GameManager gameManager;
    private float width, height;

    private GameObject videoOfferScreen, Base;
    private GameObject videoBt, backBt;


    void OnEnable() {
        GUIBaseClass.onButtonClickListener += ButtonClickListener;
    }

    void OnDisable() {
        GUIBaseClass.onButtonClickListener -= ButtonClickListener;
    }

    /// <summary>
    /// The event is static and shared by every subscribed screen, so the clicked object is compared
    /// with this screen's buttons and anything else is ignored.
    /// </summary>
    void ButtonClickListener(GameObject go) {
        if (go == backBt) {
            gameManager.BackButtonListener();
			gameManager.PlaySound(Audio.Button_Click);
        }
        // Accepting closes this screen first, then requests the rewarded ad and opens the message
        // screen with the same managers.
        if (go == videoBt) {
			gameManager.PlaySound(Audio.Button_Click);
            gameManager.BackButtonListener();
            ads.ShowRewardedAd();
			gameManager.GetMessageScreen(gameManager, GuiBaseClass, skin, data);
        }
    }

    public GameObject GetVideoOfferScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d, MyAds a) {
        // Later calls keep the managers from the first call and ignore the arguments passed in.
        if (videoOfferScreen == null) {
            ads = a;
            skin = s;
            data = d;
            GuiBaseClass = bc;
            gameManager = gm;
            CreateVideoOfferScreen();
        }

        videoOfferScreen.SetActive(true);
        // Moving the panel to the last sibling makes Unity UI draw it over the other panels under
        // the same parent.
        videoOfferScreen.transform.SetAsLastSibling();

        // Placing the card one screen height up gives the slide-in animation toward the centre its
        // start point.
        Base.transform.localPosition = new Vector3(0, Constants.height, 0);
        gameManager.AnimatePosition(Base, new Vector3(0, 0, 0), 0, 1);

        return videoOfferScreen;
    }

    void CreateVideoOfferScreen() {
        // The hierarchy is a tiled background panel, then a Base card with a close button, and a
        // content sprite holding the header, icon, message and Yes button.
        videoOfferScreen = GuiBaseClass.CreatePanel("VideoOfferScreen", skin.darkSemi);
        videoOfferScreen.GetComponent<UnityEngine.UI.Image>().sprite = skin.bg;
        videoOfferScreen.GetComponent<UnityEngine.UI.Image>().type = UnityEngine.UI.Image.Type.Tiled;

        Base = GuiBaseClass.CreateSprite("Base", videoOfferScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_19, Constants.sWidth_20 + Constants.sWidth_12), new Vector3(0, 0, 0), skin.white);
        Base.GetComponent<UnityEngine.UI.Image>().sprite = skin.packCatBg;

        backBt = GuiBaseClass.CreateButton("Back", Base.transform, GUIBaseClass.alignment.TopRight, new Vector2(Constants.sWidth_7, Constants.sWidth_7), new Vector3(-Constants.sWidth_14, -Constants.sWidth_14, 0), skin.white);
        backBt.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = skin.closeBt;

        GameObject content = GuiBaseClass.CreateSprite("content", Base.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.sWidth_19 - Constants.sWidth_12, Constants.sWidth_18), new Vector3(0, -(Constants.sWidth_1 + Constants.sWidth_11), 0));
        content.GetComponent<UnityEngine.UI.Image>().sprite = skin.packCatBase;
        content.GetComponent<UnityEngine.UI.Image>().type = UnityEngine.UI.Image.Type.Sliced;

        GameObject head = GuiBaseClass.CreateSprite("Header", content.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.sWidth_19 - Constants.sWidth_12, Constants.itemHeight11), new Vector3(-Constants.sWidth_16, Constants.sWidth_12, 0), skin.blue);
        GuiBaseClass.CreateText("FREE HINTS", head.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.width - Constants.itemHeight, Constants.itemHeight), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize3, skin.white);

		GameObject icon = GuiBaseClass.CreateSprite("videoIcon", content.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_2, Constants.sWidth_2), new Vector3(0, Constants.sHeight_9, 0), skin.white);
		icon.GetComponent<UnityEngine.UI.Image>().sprite = skin.videoIcon;
		icon.GetComponent<UnityEngine.UI.Image>().type = UnityEngine.UI.Image.Type.Simple;


		string text = "Watch a quick video\nand get 1 Hint free!";

        GuiBaseClass.CreateText(text, content.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_17, Constants.sWidth_4), new Vector3(0, -Constants.sHeight_11, 0), GUIBaseClass.textalign.Middle, skin.inputBoxFontSize, skin.grey);

        videoBt = GuiBaseClass.CreateButton("videoBt", content.transform, GUIBaseClass.alignment.BottomCenter, new Vector2(Constants.sWidth_2, Constants.sWidth_6), new Vector3(0, Constants.sWidth_9, 0), skin.white);
        videoBt.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = skin.playBt;

        GuiBaseClass.CreateText("Yes", videoBt.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_2, Constants.sWidth_6), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 50, skin.white);
    }
}
