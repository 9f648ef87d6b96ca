/*
 * Sets up the game on one GameObject and routes every move between screens. Awake adds the GUI
 * base, the skin, each screen component, the ads and the sound sources. Start waits for
 * MyDatabase.LoadPuzzles, then opens the home and reward screens. Each Get...Screen method asks
 * its screen component to build or show itself and passes the result through Open, so the screens
 * list ends with the screen on top. Screens call back into this class with the shared
 * GUIBaseClass, SkinManager and UserData, and use it for sounds, settings toggles, slide
 * animations and the platform social calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The start of the game. Its GameObject holds the skin, the GUI base, every screen, the ads, the
/// Facebook share and the audio sources. It keeps a stack of the screens that are open: the back
/// button and the back key hide the top one, and the home screen at the bottom stays.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Raised with no arguments when a hidden word is made; GameScreen calls HiddenWordListener
	/// right after it opens the message screen.
	/// </summary>
	public delegate void OnHiddenWordListener();
	public static event OnHiddenWordListener onHiddenWordListener;

	public const string storeLink = "https://play.google.com/store/apps/details?id=com.example.wordgame";

	/// <summary>
	/// Leaderboard id that LeaderBoardUI reports the points to.
	/// </summary>
	const string leaderboard = "points";

	/// <summary>
	/// Created in Awake and passed to every screen getter, so settings, coins and progress are read
	/// and written through this one object.
	/// </summary>
	private UserData data;
	private SkinManager skin;
	private GUIBaseClass GuiBaseClass;
	private MyAds ads;
	private AudioSource sound;
	/// <summary>
	/// Indexed by the int value of an Audio; filled in Awake in the enum's order.
	/// </summary>
	private AudioClip[] clips;
	private AudioSource music;

	private DownloadScreen downloadScreen;
	private HomeScreen homeScreen;
	private SettingScreen settingScreen;
	private RewardScreen rewardScreen;
	private GameScreen gameScreen;
	private PackScreen packScreen;
	private LevelScreen levelScreen;
	private LevelCompleteScreen levelCompleteScreen;
	private PackCompleteScreen packCompleteScreen;
	private PauseScreen pauseScreen;
	private TutorialScreen tutorialScreen;
	private WebScreen webScreen;
	private MessageScreen messageScreen;
	private VideoOfferScreen videoOfferScreen;
	private IAPScreen iapScreen;

	/// <summary>
	/// Open screens, bottom first; the last entry is the one the back key or back button closes. It
	/// holds only screens that were active when they were opened.
	/// </summary>
	private List<GameObject> screens = new List<GameObject>();

	public void HiddenWordListener()
	{
		if (onHiddenWordListener != null)
			onHiddenWordListener();
	}

	/// <summary>
	/// Awake runs before this component's OnEnable, so homeScreen is already set when OnEnable
	/// subscribes its UpdateMyCounter.
	/// </summary>
	void Awake()
	{
		data = new UserData();
		skin = gameObject.AddComponent<SkinManager>();
		GuiBaseClass = gameObject.AddComponent<GUIBaseClass>();
		downloadScreen = gameObject.AddComponent<DownloadScreen>();
		homeScreen = gameObject.AddComponent<HomeScreen>();
		settingScreen = gameObject.AddComponent<SettingScreen>();
		rewardScreen = gameObject.AddComponent<RewardScreen>();
		gameScreen = gameObject.AddComponent<GameScreen>();
		packScreen = gameObject.AddComponent<PackScreen>();
		levelScreen = gameObject.AddComponent<LevelScreen>();
		levelCompleteScreen = gameObject.AddComponent<LevelCompleteScreen>();
		packCompleteScreen = gameObject.AddComponent<PackCompleteScreen>();
		pauseScreen = gameObject.AddComponent<PauseScreen>();
		tutorialScreen = gameObject.AddComponent<TutorialScreen>();
		webScreen = gameObject.AddComponent<WebScreen>();
		messageScreen = gameObject.AddComponent<MessageScreen>();
		videoOfferScreen = gameObject.AddComponent<VideoOfferScreen>();
		iapScreen = gameObject.AddComponent<IAPScreen>();
		ads = gameObject.AddComponent<MyAds>();
		gameObject.AddComponent<MyFacebook>();
		sound = gameObject.AddComponent<AudioSource>();
		// GetValues yields Button_Click, Navigation_Click and Claim_Click as 0, 1 and 2, so
		// clips[(int)clip] in PlaySound finds each clip by its name; Claim_Click, for example,
		// loads Sounds/Claim_Click.
		clips = System.Array.ConvertAll((Audio[])System.Enum.GetValues(typeof(Audio)), a => Resources.Load<AudioClip>("Sounds/" + a));
		music = gameObject.AddComponent<AudioSource>();
		music.clip = Resources.Load<AudioClip>("Sounds/Music");
		music.loop = true;
	}

	void OnEnable()
	{
		// Reward claims refresh the home screen's counter; OnDisable removes the handler again so
		// the static event stops calling into this object.
		RewardScreen.onRewardClaimListener += homeScreen.UpdateMyCounter;
	}

	void OnDisable()
	{
		RewardScreen.onRewardClaimListener -= homeScreen.UpdateMyCounter;
	}

	/// <summary>
	/// The download screen shows while the puzzles load, then the home screen and the daily reward.
	/// </summary>
	IEnumerator Start()
	{
		if (data.GetMusicStatus())
			music.Play();
		GameObject download = downloadScreen.GetDownloadScreen(GuiBaseClass, skin);
		// The home and game screens index MyDatabase.puzzles, so only the download screen is shown
		// before this wait ends.
		yield return StartCoroutine(MyDatabase.LoadPuzzles());
		download.SetActive(false);
		GetHomeScreen(this, GuiBaseClass, skin, data);
		// The reward screen opens after home, so it sits on top of the stack and back closes it
		// first.
		GetRewardScreen(this, GuiBaseClass, skin, data);
	}

	// The Escape key is Android's back button.
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			BackButtonListener();
	}

	/// <summary>
	/// Puts a screen that came back active on top of the stack, taking it out of any lower place.
	/// </summary>
	GameObject Open(GameObject screen)
	{
		// Removing first keeps each screen in the list at most once: [home, pack, level] with pack
		// opened again becomes [home, level, pack]. A null or inactive screen is taken out and not
		// added.
		screens.Remove(screen);
		if (screen != null && screen.activeSelf)
			screens.Add(screen);
		return screen;
	}

	public void BackButtonListener()
	{
		// The bottom screen is never closed, and an empty list, as before Start opens home, does
		// nothing.
		if (screens.Count > 1)
		{
			screens[screens.Count - 1].SetActive(false);
			screens.RemoveAt(screens.Count - 1);
		}
	}

	public GameObject GetHomeScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d)
	{
		// Home resets the stack: every open screen is hidden and forgotten, so home becomes the
		// only entry.
		foreach (GameObject screen in screens)
			screen.SetActive(false);
		screens.Clear();
		return Open(homeScreen.GetHomeScreen(gm, bc, s, d));
	}

	public GameObject GetRewardScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d) { return Open(rewardScreen.GetRewardScreen(gm, bc, s, d)); }

	public GameObject GetSettingScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d) { return Open(settingScreen.GetSettingScreen(gm, bc, s, d)); }

	public GameObject GetPckScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d) { return Open(packScreen.GetPckScreen(gm, bc, s, d)); }

	public GameObject GetLevelScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d, int pack) { return Open(levelScreen.GetLevelScreen(gm, bc, s, d, pack)); }

	public GameObject GetLevelCompleteScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d, int points) { return Open(levelCompleteScreen.GetLevelCompleteScreen(gm, bc, s, d, points)); }

	public GameObject GetPackCompleteScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d, int points) { return Open(packCompleteScreen.GetPackCompleteScreen(gm, bc, s, d, points)); }

	public GameObject GetPauseScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d) { return Open(pauseScreen.GetPauseScreen(gm, bc, s, d)); }

	public GameObject GetTutorialScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d) { return Open(tutorialScreen.GetTutorialScreen(gm, bc, s, d)); }

	public GameObject GetWebScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d, string link) { return Open(webScreen.GetWebScreen(gm, bc, s, d, link)); }

	public GameObject GetMessageScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d) { return Open(messageScreen.GetMessageScreen(gm, bc, s, d)); }

	public GameObject GetVideoOfferScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d) { return Open(videoOfferScreen.GetVideoOfferScreen(gm, bc, s, d, ads)); }

	public GameObject GetIAPScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d) { return Open(iapScreen.GetIAPScreen(gm, bc, s, d)); }

	/// <summary>
	/// The first puzzle opens with the tutorial over it.
	/// </summary>
	public GameObject GetGameScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d)
	{
		// The game screen is opened first, so at level 0 the tutorial lands above it and back
		// closes the tutorial.
		GameObject screen = Open(gameScreen.GetGameScreen(gm, bc, s, d));
		if (d.GetLevel() == 0)
			GetTutorialScreen(gm, bc, s, d);
		return screen;
	}

	public void PlaySound(Audio clip)
	{
		if (data.GetAudioStatus())
		{
			sound.clip = clips[(int)clip];
			sound.Play();
		}
	}

	public bool ChangeAudioStatus()
	{
		// Each toggle flips the stored flag and returns it read back, which is the new state for
		// the caller to show.
		data.SetAudioStatus(!data.GetAudioStatus());
		return data.GetAudioStatus();
	}

	public bool ChangeMusicStatus()
	{
		data.SetMusicStatus(!data.GetMusicStatus());
		// Music follows the new flag at once; sound effects check their own flag in PlaySound on
		// every click.
		if (data.GetMusicStatus())
			music.Play();
		else
			music.Stop();
		return data.GetMusicStatus();
	}

	public bool ChangeNotifStatus()
	{
		data.SetNotifStatus(!data.GetNotifStatus());
		return data.GetNotifStatus();
	}

	/// <summary>
	/// Moves the object's localPosition to the target over duration seconds after delay seconds, and
	/// ends exactly there.
	/// </summary>
	public void AnimatePosition(GameObject go, Vector3 to, float delay, float duration)
	{
		StartCoroutine(Animate(go, to, delay, duration));
	}

	IEnumerator Animate(GameObject go, Vector3 to, float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		// The start point is read after the delay, so any move made during the wait is where the
		// slide begins.
		Vector3 from = go.transform.localPosition;
		// t counts seconds of frame time. With duration 1 and 0.25 s frames the object lerps at 0,
		// 0.25, 0.5 and 0.75, and the line after the loop sets the target. With duration 0 or less
		// the loop is skipped and the object jumps there.
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			go.transform.localPosition = Vector3.Lerp(from, to, t / duration);
			yield return null;
		}
		go.transform.localPosition = to;
	}

	public void AchivementUI()
	{
		Social.ShowAchievementsUI();
	}

	// The leaderboard gets the current points before it is shown.
	public void LeaderBoardUI()
	{
		Social.ReportScore(data.GetPoints(), leaderboard, success => { });
		Social.ShowLeaderboardUI();
	}

	public void UnlockAchivement(string id)
	{
		// A progress of 100.0 reports the achievement as complete; the callback's result is
		// ignored, as in LeaderBoardUI.
		Social.ReportProgress(id, 100.0, success => { });
	}

	public void ContactUs()
	{
		Application.OpenURL(storeLink);
	}

	public void ShareGame()
	{
		// The mailto has no recipient, so the mail app lets the user pick one; %20 is an encoded
		// space in the subject, and the store link is the body.
		Application.OpenURL("mailto:?subject=Word%20puzzle&body=" + storeLink);
	}
}
