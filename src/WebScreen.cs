/*
 * Shows a full-screen panel with a blue top bar, a close button and a loading label, and opens a
 * link outside the app through Application.OpenURL. The panel is built on the first GetWebScreen
 * call and reused after that. Clicks arrive through GUIBaseClass's static button event while the
 * component is enabled.
 */
using UnityEngine;

public class WebScreen : MonoBehaviour
{
    UserData data;
    private GameObject webScreen;
    private GameObject backBt,wordText;
    private SkinManager skin;
    private GUIBaseClass GuiBaseClass ;
    private GameManager gameManager;
    int webX;
    int webY;
    int webWidth;
    int webHeight;

    void OnEnable()
    {
        GUIBaseClass.onButtonClickListener += ButtonClickListener;
    }

    void OnDisable()
    {
        GUIBaseClass.onButtonClickListener -= ButtonClickListener;
    }

    /// <summary>
    /// Only the close button is handled here; it hands navigation back to the game manager.
    /// </summary>
    void ButtonClickListener (GameObject go )
         {
             if (go == backBt)
                {
                    gameManager.BackButtonListener();
                }
         }

    public GameObject GetWebScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d, string link)
    {

        // The managers are stored only when the panel is first created, and later arguments are
        // ignored. The link, though, is opened on every call.
        if (webScreen == null)
        {
            skin=s;
            data = d;
            GuiBaseClass=bc;
            gameManager=gm;
            CreateWebScreen();
            }
        
        webScreen.SetActive(true);
        webScreen.transform.SetAsLastSibling();
        Application.OpenURL(link);
        return webScreen;
    }

    GameObject CreateWebScreen()
    {
        webX = 0;
        webY =-(int) Constants.sHeight_9;
        webWidth = (int)Constants.sWidth_17;
        webHeight= (int)Constants.sHeight_17;


        webScreen = GuiBaseClass.CreatePanel("WebScreen", skin.white);
        webScreen.GetComponent<UnityEngine.UI.Image>().type = UnityEngine.UI.Image.Type.Tiled;

        GameObject topBar = GuiBaseClass.CreateSprite("TopBar", webScreen.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.width, Constants.sWidth_7), new Vector3(0, -Constants.sHeight_12, 0), skin.blue);

        wordText = GuiBaseClass.CreateText("courtesy: dictionary.com/", topBar.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.width, Constants.sWidth_11), new Vector3(Constants.sWidth_11, 0, 0), GUIBaseClass.textalign.Left, 25, skin.white);

        // The close button sits at the right end of the top bar and uses the shared close sprite
        // from the skin.
        backBt = GuiBaseClass.CreateButton("Back", topBar.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.sWidth_9, Constants.sWidth_9), new Vector3(-Constants.sWidth_7, 0, 0), skin.white);
        backBt.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = skin.closeBt;

        // The loading label is centred in the panel, below the top bar.
        GuiBaseClass.CreateText("Loading ....", webScreen.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.width, Constants.sWidth_9), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 40, skin.black);
        return webScreen;
    }
}
