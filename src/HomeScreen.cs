/*
 * Builds the home menu panel once and reuses it on later visits. GetHomeScreen stores the helpers
 * it is passed, creates the panel through CreateHomeScreen on the first call, refreshes the coin
 * and point labels, and slides the panel in from the left. While the component is enabled it
 * listens to two static events. Button clicks are matched against the stored button objects to
 * open other screens and play sounds, and purchase notifications start a coroutine that counts the
 * coin label up to the new balance.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

///  <summary>
///  This class controls first Screen that welcome the player with Game start button.
///  </summary>

public class HomeScreen : MonoBehaviour
{
   	//Create a reference for UserData Manager
   	private UserData data;
	
	// GameObject to hold home Screen Element
	private GameObject homeScreen;

	// Skin manager to access images.
	private SkinManager skin;
	
	// Base class to access its properties.
	private GUIBaseClass GuiBaseClass;

	// GameManager to access its objects and properties.
	private GameManager gameManager;
	
	private GameObject titleSprite;
	
	// Button objects
	private GameObject playButton;
	
	private GameObject settingButton;
	
	private GameObject achievementBt;
	
	private GameObject leaderboardBt;
	
	private GameObject contactBt;
	
	private GameObject menuBt;
	
	private GameObject hintBar;
	
	private GameObject pointsBar;
	
	private GameObject hintText;
	
	private GameObject pointsTxt;
	
	private GameObject hintBt;
	
	private float screenWidth;
	
	private float screenHeight;
	
	/// <summary>
	/// Coin count last shown in hintText. UpdateCounter counts up from this value and then stores
	/// the new balance here.
	/// </summary>
	private int coinsBalance;

	/// <summary>
	/// The subscriptions are static events, so they are removed in OnDisable to keep a disabled
	/// component from still receiving clicks and purchases.
	/// </summary>
	void OnEnable()
	{
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
		IAPScreen.onPurchaseListener += UpdateMyCounter;
	}

	void OnDisable ()
	{
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
		IAPScreen.onPurchaseListener -= UpdateMyCounter;
	}
	
	/// <summary>
	/// Compares by object reference against the buttons kept by CreateHomeScreen. Each check is
	/// separate, and pointsBar shares the leaderboard action with leaderboardBt.
	/// </summary>
	void ButtonClickListener(GameObject go)
	{
		if(go == playButton)
		{
		   onPlayButtonClick();
		   // The navigation sound plays even when onPlayButtonClick declines to open the game
		   // screen.
		   gameManager.PlaySound(Audio.Navigation_Click);
		}
		if(go == hintBar)
		{
                Debug.Log("hintBar");
			gameManager.PlaySound(Audio.Button_Click);
			gameManager.GetIAPScreen(gameManager, GuiBaseClass, skin, data);
		}
		if (go == settingButton)
		{
			gameManager.GetSettingScreen(gameManager, GuiBaseClass, skin, data);
			gameManager.PlaySound(Audio.Button_Click);
		}
		if(go == achievementBt)
		{
			gameManager.AchivementUI();
			gameManager.PlaySound(Audio.Button_Click);
		}
		if(go == leaderboardBt || go == pointsBar)
		{
			gameManager.LeaderBoardUI();
			gameManager.PlaySound(Audio.Button_Click);
		}
		if(go == contactBt)
		{
			gameManager.ContactUs();
			gameManager.PlaySound(Audio.Button_Click);
		}
	}
		
	void onPlayButtonClick()
	{
		// While MyDatabase.downloading is true the click is ignored, apart from the sound.
		if(!MyDatabase.downloading)
		{
			gameManager.GetGameScreen(gameManager, GuiBaseClass, skin, data);
		}	
	}
	
    public GameObject GetHomeScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d)
    {
		// Dependencies are stored only on the first call. Later calls ignore their arguments and
		// reuse the panel already built.
		if (homeScreen == null)
		{
			skin = s;
			
			data = d;
			GuiBaseClass = bc;
			gameManager = gm;
			CreateHomeScreen();
		}
		
		    // Reread on every show so a later purchase animation starts from the value on screen.
		    coinsBalance = data.GetCoins();
	     homeScreen.SetActive(true);
		// Moves the panel last among its siblings so it draws above them.
		homeScreen.transform.SetAsLastSibling();
		
		hintText.GetComponent<Text>().text = coinsBalance + "";
		pointsTxt.GetComponent<Text>().text = data.GetPoints() + "";
		
		// Places the panel one Constants.width to the left before AnimatePosition moves it back to
		// the origin.
		homeScreen.transform.localPosition = new Vector3(-Constants.width, 0, 0);
		
		gameManager.AnimatePosition(homeScreen, new Vector3(0, 0, 0), 0, 0.5f);
		
		return homeScreen;
    }
	
	public GameObject CreateHomeScreen()
	{
	
        screenWidth = GuiBaseClass.width;
	    screenHeight = GuiBaseClass.height;
	    
		// Spacing unit used for the title and the round buttons. For example, a width of 1080
		// gives 1080 - 108 = 972, so each round button is 194 square and the title sits 486 above
		// centre.
		int div = GuiBaseClass.width - (int)(GuiBaseClass.width / 10);

		homeScreen = GuiBaseClass.CreatePanel("HomeScreen", skin.white);
		
		homeScreen.GetComponent<Image>().sprite = skin.mainBg;
		homeScreen.GetComponent<Image>().type = Image.Type.Filled;

	     titleSprite =  GuiBaseClass.CreateImage("Title", homeScreen.transform, skin.title, GUIBaseClass.alignment.MiddleCenter, skin.title.rect.size, new Vector3(0, div / 2, 0));
	
	     GameObject topBar =  GuiBaseClass.CreateSprite("TopBar", homeScreen.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.width, Constants.sWidth_9), new Vector3(0, -Constants.sHeight_13, 0), skin.trans);
	 	
	 	
	 	hintBar = GuiBaseClass.CreateButton("HintBar", topBar.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(-Constants.sWidth_4, 0, 0), skin.white);
		hintBar.gameObject.GetComponent<Image>().sprite = skin.hints;
		// Despite the hint naming, this label shows the coin balance from data.GetCoins.
		hintText = GuiBaseClass.CreateText("0", hintBar.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(-10, 0, 0), GUIBaseClass.textalign.Middle, 30, skin.white);
		
		pointsBar = GuiBaseClass.CreateButton("PointsBar", topBar.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(Constants.sWidth_4, 0, 0), skin.white);
		pointsBar.gameObject.GetComponent<Image>().sprite = skin.points;
		pointsTxt = GuiBaseClass.CreateText("0", pointsBar.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(10, 0, 0), GUIBaseClass.textalign.Middle, 30, skin.white);
		
	     // Settings and contact share one row at ±div/3 from centre. Achievements and leaderboard
	     // share another row, closer together at ±div/8.
	     settingButton =   GuiBaseClass.CreateButton("SettingButton", homeScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(div / 5, div / 5), new Vector3(-div / (3), -Constants.sHeight_4, 0), skin.white);
	     settingButton.GetComponent<Image>().sprite = skin.settBt;
	
	     // Named "RateButton" in the hierarchy, but clicks on it call gameManager.ContactUs.
	     contactBt =   GuiBaseClass.CreateButton("RateButton", homeScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(div / 5, div / 5), new Vector3(div / (3), -Constants.sHeight_4 , 0), skin.white);
	      contactBt.GetComponent<Image>().sprite = skin.RateBt;
	      
	      achievementBt =   GuiBaseClass.CreateButton("achievementBt", homeScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(div / 5, div / 5), new Vector3(-div / (8), -Constants.sHeight_3 , 0), skin.white);
	      achievementBt.GetComponent<Image>().sprite = skin.achievementBt;
	      
	      leaderboardBt =   GuiBaseClass.CreateButton("leaderboardBt", homeScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(div / 5, div / 5), new Vector3(div / (8), -Constants.sHeight_3, 0), skin.white);
	      leaderboardBt.GetComponent<Image>().sprite = skin.leaderboardBt;
	      
	     // Same size and position as the play button and created before it, so it is drawn behind
	     // it. It is not a button, so clicks on it are not handled.
	     GameObject outline = GuiBaseClass.CreateSprite("PlayButton", homeScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1 - Constants.sWidth_8, Constants.sWidth_5), new Vector3(0, -Constants.sHeight_7, 0), skin.white);
	     outline.GetComponent<Image>().sprite = skin.backBt;
	
	     playButton =   GuiBaseClass.CreateButton("PlayButton", homeScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_1 - Constants.sWidth_8, Constants.sWidth_5), new Vector3(0, -Constants.sHeight_7, 0), skin.white);
	     playButton.GetComponent<Image>().sprite = skin.playBt;
        GuiBaseClass.CreateText("Play", playButton.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(div / 2, div / 4), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 60, skin.white);
	     
		return homeScreen;
	}
	
	public void UpdateMyCounter(bool update)
	{
		// When the panel is missing or hidden, no animation runs. GetHomeScreen rereads the coins
		// on the next show. The bool argument is not used.
		if(homeScreen != null && homeScreen.activeSelf)
		{
		   StartCoroutine(UpdateCounter(coinsBalance, data.GetCoins()));
		}
	}
	
	IEnumerator UpdateCounter(int currentBalance, int newBalance)
	{
	    // Shows one value per frame, up to and including newBalance. For example, going from 5 to
	    // 8 shows 5, 6, 7, 8 over four frames. If the new balance is lower, the loop is skipped
	    // and the label keeps its old text.
	    while(newBalance - currentBalance >= 0)
         {                  
               hintText.GetComponent<Text>().text = currentBalance + "";
              yield return null;
              currentBalance = currentBalance + 1;
          }   
          
          // Runs after the loop even when it was skipped, so the next count starts from
          // newBalance.
          coinsBalance = newBalance;
	}
}
