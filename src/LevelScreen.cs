/*
 * Builds and drives a level-selection screen: a top bar with back and balance buttons over a
 * masked scroll view listing the levels of one pack, each row marked locked, playable or solved.
 * GetLevelScreen builds the UI on its first call, and on every call it shows the panel, switches
 * pack through Stack and slides the panel in from the left. Stack creates one list object per pack
 * on first request and afterwards only toggles which one is active. Static events from the button
 * helper, the game screen and the purchase screen drive level selection, navigation, row unlocking
 * and an animated balance counter. These events are subscribed in OnEnable and removed in
 * OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class LevelScreen : MonoBehaviour
{
    /// <summary>
    /// Set by the first GetLevelScreen call and used by every later method, so GetLevelScreen must
    /// run before any of them.
    /// </summary>
    private UserData data;
    private SkinManager skin;
    private GUIBaseClass GuiBaseClass;
    private GameManager gameManager;
    private float width;
    private float height;

    private GameObject levelScreen;

    /// <summary>
    /// Parallel lists: levelPacks[i] is the built list object for the pack whose first puzzle index
    /// is packsIndex[i]. Stack appends to both together, so they stay the same length.
    /// </summary>
    private List<GameObject> levelPacks;
    private List<int> packsIndex;
    private GameObject content;
    /// <summary>
    /// Index into MyDatabase.puzzles of the first puzzle of the pack on show. Stack reads levels
    /// from here onward, and GetPackIndex maps it to an icon.
    /// </summary>
    private int packs;

    public Sprite sLevel;

    /// <summary>
    /// Balance last shown in hintText; UpdateCounter counts up from it to the new balance.
    /// </summary>
    private int coinsBalance;

    private int packIconIndex;

    private GameObject backBt;

    private GameObject hintBar;
    private GameObject hintText;
    /// <summary>
    /// Header text of the most recently built pack. UnlockNextLevel compares its text with a pack
    /// name to decide whether the unlocked row is on screen.
    /// </summary>
    private GameObject levelName;

    /// <summary>
    /// Each subscription is matched by a removal in OnDisable, so a disabled component receives no
    /// click, solve or purchase calls.
    /// </summary>
    private void OnEnable()
    {
        GUIBaseClass.onButtonClickListener += ButtonClickListener;
        GUIBaseClass.onButtonClickCallBackEvent += ButtonClickCallBackEvent;
        GameScreen.onPuzzleSolvedListener += UnlockNextLevel;
        IAPScreen.onPurchaseListener += UpdateMyCounter;
    }

    private void OnDisable()
    {
        GUIBaseClass.onButtonClickListener -= ButtonClickListener;
        GUIBaseClass.onButtonClickCallBackEvent -= ButtonClickCallBackEvent;
        GameScreen.onPuzzleSolvedListener -= UnlockNextLevel;
        IAPScreen.onPurchaseListener -= UpdateMyCounter;
    }

    /// <summary>
    /// The hint bar opens the purchase screen and the back button returns through the game manager.
    /// Clicks on any other object are ignored.
    /// </summary>
    private void ButtonClickListener(GameObject go)
    {
        if (go == hintBar)
        {
            gameManager.PlaySound(Audio.Button_Click);
            gameManager.GetIAPScreen(gameManager, GuiBaseClass, skin, data);
        }

        if (go == backBt)
        {
            gameManager.PlaySound(Audio.Navigation_Click);
            gameManager.BackButtonListener();
        }

    }

    /// <summary>
    /// Level rows are created with levelScreen and their puzzle index, so a match here means a row
    /// was tapped. The pack and level are stored in data before the game screen opens, so that
    /// screen can read them.
    /// </summary>
    private void ButtonClickCallBackEvent(GameObject go, int index)
    {
        if (go == levelScreen)
        {
            gameManager.PlaySound(Audio.Navigation_Click);
            data.SetPack(packs);
            data.SetLevel(index);
            gameManager.GetGameScreen(gameManager, GuiBaseClass, skin, data);
        }
    }

    /// <summary>
    /// p is the puzzle index where the pack starts. The UI is built only when levelScreen is still
    /// null; every call then refreshes the balance, brings the panel to the front and slides it in.
    /// </summary>
    public GameObject GetLevelScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d, int p)
    {
        if (levelScreen == null)
        {
            skin = s;
            packs = p;
            data = d;
            GuiBaseClass = bc;
            gameManager = gm;

            levelPacks = new List<GameObject>();
            packsIndex = new List<int>();

            CreateLevelScreen();
        }
        // UpdateMyCounter animates only while the panel is active, so the balance is re-read here
        // on every show.
        coinsBalance = data.GetCoins();
        levelScreen.SetActive(true);
        // As the last sibling, the panel draws above the other children of its parent.
        levelScreen.transform.SetAsLastSibling();

        // On the first call packs already equals p, because the build above used it. Only a later
        // call with another pack rebuilds or reshows the list here.
        if (packs != p)
        {
            packs = p;
            Stack(MyDatabase.puzzles, content, packs);
            // The display name is the part after the first underscore, so a pack named "x_Birds"
            // shows "Birds". A name without '_' throws here.
            levelName.GetComponent<Text>().text = MyDatabase.puzzles[packs].pack.Split('_')[1];
        }

        // Placed one screen width to the left, so the animation slides it in to the centre.
        levelScreen.transform.localPosition = new Vector3(-Constants.width, 0, 0);
        gameManager.AnimatePosition(levelScreen, new Vector3(0, 0, 0), 0.0f, 0.5f);
        hintText.GetComponent<Text>().text = coinsBalance.ToString();

        return levelScreen;
    }

    /// <summary>
    /// Creates the panel, the top bar with its back and hint buttons, and a masked scroll view
    /// whose content object holds the pack lists. It ends by building the current pack.
    /// </summary>
    private void CreateLevelScreen()
    {
        // Level Screen
        levelScreen = GuiBaseClass.CreatePanel("LevelScreen", skin.white);
        levelScreen.GetComponent<Image>().sprite = skin.bg;
        levelScreen.GetComponent<Image>().type = Image.Type.Filled;

        // Level Screen Top Bar
        GameObject topBar = GuiBaseClass.CreateSprite("TopBar", levelScreen.transform,
            GUIBaseClass.alignment.TopCenter, new Vector2(Constants.width, Constants.sWidth_9),
            new Vector3(0f, -Constants.sHeight_12, 0), skin.trans);

        // back
        backBt = GuiBaseClass.CreateButton("Back",
            topBar.transform, GUIBaseClass.alignment.MiddleLeft,
            new Vector2(Constants.sWidth_6, Constants.sWidth_10),
            new Vector3(Constants.sWidth_7, 0, 0), skin.white);
        backBt.gameObject.GetComponent<Image>().sprite = skin.backBt;

        // Hints Bar
        hintBar = GuiBaseClass.CreateButton("HintBar",
          topBar.transform, GUIBaseClass.alignment.MiddleRight,
          new Vector2(Constants.sWidth_3, Constants.sWidth_11),
          new Vector3(-Constants.sWidth_4, 0, 0), skin.white);
        hintBar.gameObject.GetComponent<Image>().sprite = skin.hints;

        // hint
        hintText = GuiBaseClass.CreateText("1000 hints", hintBar.transform,
            skin.font[0], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(-10f, 0, 0), GUIBaseClass.textalign.Middle,
            30, skin.white);

        // Init ScrollView
        GameObject verticalScrollView = GuiBaseClass.CreateSprite("ScrollView",
            levelScreen.transform, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(Constants.scrollWidth, Constants.scrollHeight),
            new Vector3(0f, -Constants.sHeight_12, 0f), skin.grey);

        // ScrollView Mask
        Mask vMask = verticalScrollView.AddComponent<Mask>();
        vMask.showMaskGraphic = false;

        content = GuiBaseClass.CreateScrollableContent("content", verticalScrollView,
            GUIBaseClass.alignment.TopCenter, new Vector2(Constants.scrollWidth, Constants.scrollHeight));

        Stack(MyDatabase.puzzles, content, packs);
    }

    /// <summary>
    /// Shows the level list for the pack starting at puzzles[index], building it on first request.
    /// A pack's puzzles must be contiguous from index onward, since the build loop stops at the
    /// first puzzle with a different pack name.
    /// </summary>
    private void Stack(List<Puzzle> puzzles, GameObject parent, int index)
    {
        // isNew is set when this pack was built before. The loop shows that pack's object and
        // hides all others, so only one pack list is active.
        bool isNew = false;
        for (int i = 0; i < packsIndex.Count; i++)
        {
            if (packsIndex[i].Equals(index))
            {
                isNew = true;

                if (!levelPacks[i].activeInHierarchy)
                    levelPacks[i].SetActive(true);
            }
            else
            {
                if (levelPacks[i].activeInHierarchy)
                    levelPacks[i].SetActive(false);
            }
        }
        // Past this point the pack is new, and the loop has hidden every earlier pack, so only the
        // list built below is visible.
        if (isNew) return;

        int unlockedLevel = data.GetUnlockedLevel();

        int j = 0;

        int paddingTop = 60;
        int paddingBottom = 60;
        int paddingSpacing = 60;
        // count starts at one for the header row and grows by one per level. results adds a
        // growing offset for each level.
        int count = 0;
        int results = 0;

        string pack = puzzles[index].pack;

        GameObject child = GuiBaseClass.CreateSprite(puzzles[index].pack, parent.transform);
        child.GetComponent<Image>().sprite = skin.packCatBase;
        child.GetComponent<Image>().type = Image.Type.Tiled;

        GuiBaseClass.MakeItemScrollable(child, 0);
        GuiBaseClass.AddVerticalLayoutGroup(child);

        packsIndex.Add(index);
        levelPacks.Add(child);

        GameObject singlePack =
            GuiBaseClass.CreateSprite("Base", child.transform, GUIBaseClass.alignment.MiddleCenter,
                new Vector2(Constants.scrollWidth, Constants.itemHeight11), new Vector3(0, 0, 0),
                skin.color[Random.Range(0, 7)]);

        GuiBaseClass.MakeItemScrollable(singlePack, Constants.itemHeight11);

        // This reads packs rather than index, but every call in this class passes packs as index,
        // so both name the same pack.
        levelName = GuiBaseClass.CreateText(MyDatabase.puzzles[packs].pack.Split('_')[1], singlePack.transform,
            skin.font[0], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(Constants.sWidth_1, Constants.sWidth_9), new Vector3(0f, 0f, 0), GUIBaseClass.textalign.Middle,
            Constants.fontSize3, skin.white);

        count++;

        for (j = index; j < puzzles.Count; j++)
        {
            if (pack.Equals(puzzles[j].pack))
            {
                // Align results
                results = (results) + (count * Constants.itemHeight15) + paddingTop + paddingBottom + paddingSpacing;

                // With unlockedLevel 5 and a pack starting at 3, puzzles 3 and 4 are solved, 5 is
                // playable but unsolved, and 6 onward are locked.
                if (unlockedLevel > j)
                {
                    AssembleLevelSprites(child, puzzles[j].level, j, true, true);
                }
                else
                {
                    if (unlockedLevel == j)
                    {
                        AssembleLevelSprites(child, puzzles[j].level, j, true, false);
                    }
                    else
                        AssembleLevelSprites(child, puzzles[j].level, j, false, false);
                }
                count++;
            }
            else
                break;
        }

        // count is the header plus one per level, so each row reserves itemHeight15 of height.
        child.GetComponent<LayoutElement>().minHeight = count * Constants.itemHeight15;

        // Padding and spacing go on the shared content object and are reapplied for each new pack.
        // results is an int, so -results / 2 uses integer division.
        VerticalLayoutGroup vlg = parent.GetComponent<VerticalLayoutGroup>();
        vlg.padding.top = paddingTop;
        vlg.padding.bottom = paddingBottom;
        vlg.spacing = paddingSpacing;
        parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -results / 2);
    }

    /// <summary>
    /// Builds one level row as a button holding an icon, title, blue line, medal, solved label and
    /// a play or lock icon. UnlockNextLevel later looks up the child names built from index
    /// ("PlayIcon", "Fade", "Medal") and the "Not Solved" label, so the names here and there must
    /// stay in step.
    /// </summary>
    private void AssembleLevelSprites(GameObject parent, string name, int index, bool unLocked, bool solved)
    {
        // Passing levelScreen and index lets ButtonClickCallBackEvent recognise the tap and know
        // which puzzle to open.
        GameObject b = GuiBaseClass.CreateButton(name, parent.transform, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(0f, 0f), new Vector3(0f, 0f, 0), skin.white, levelScreen, index);
        b.GetComponent<Image>().color = skin.trans;

        GameObject packIcon = GuiBaseClass.CreateSprite("Icon" + index, b.transform, GUIBaseClass.alignment.MiddleLeft,
            new Vector2(Constants.itemHeight12, Constants.itemHeight12), new Vector3(Constants.itemHeight11, Constants.itemHeight7, 0),
            skin.white);

        // The icon depends on the pack on show, not on the row, so every row in a pack gets the
        // same icon.
        packIcon.GetComponent<Image>().sprite = skin.PackIcons[GetPackIndex(packs)];

        GameObject text = GuiBaseClass.CreateText(name, b.transform,
            skin.font[0], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(Constants.scrollWidth, Constants.itemHeight), new Vector3(Constants.scrollWidth / 4, Constants.itemHeight3, 0),
            GUIBaseClass.textalign.Left,
            Constants.itemHeight2, skin.black);

        GuiBaseClass.MakeItemScrollable(b, Constants.itemHeight);

        GameObject blueLine = GuiBaseClass.CreateSprite("BlueLine" + index, b.transform, GUIBaseClass.alignment.BottomLeft,
            new Vector2(Constants.width - Constants.itemHeight, Constants.itemHeight8), new Vector3(Constants.sWidth_1 - Constants.sWidth_13, Constants.itemHeight4, 0),
            skin.white);

        blueLine.GetComponent<Image>().sprite = skin.packBlueLine;

        GameObject medal = GuiBaseClass.CreateImage("Medal" + index, b.transform, skin.packMedal, GUIBaseClass.alignment.MiddleRight,
            skin.packMedal.rect.size, new Vector3(-Constants.sWidth_4, Constants.sWidth_15, 0));

        if (solved)
        {
            GuiBaseClass.CreateText("Solved", b.transform,
            skin.font[0], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(Constants.scrollWidth, Constants.itemHeight), new Vector3(Constants.scrollWidth / 4, -Constants.itemHeight5, 0),
            GUIBaseClass.textalign.Left,
            Constants.fontSize5, skin.blue2);
        } else
        {
            // The medal is built for every row but hidden while unsolved, so UnlockNextLevel only
            // has to reactivate it.
            medal.SetActive(false); 
            GuiBaseClass.CreateText("Not Solved", b.transform,
           skin.font[0], GUIBaseClass.alignment.MiddleCenter,
           new Vector2(Constants.scrollWidth, Constants.itemHeight), new Vector3(Constants.scrollWidth / 4, -Constants.itemHeight5, 0),
           GUIBaseClass.textalign.Left,
           Constants.fontSize5, skin.blue2);
        }

        if (unLocked)
        {
            GuiBaseClass.CreateImage("PlayIcon" + index, b.transform, skin.packPlay, GUIBaseClass.alignment.MiddleRight,
            new Vector2(Constants.itemHeight11, Constants.itemHeight11), new Vector3(-Constants.sWidth_9, Constants.sWidth_15, 0));
        }
        else
        {
            // Locked rows keep their button but can't be pressed. A lock icon and a tiled fade
            // overlay mark them until UnlockNextLevel swaps the icon, hides the fade and
            // re-enables the button.
            b.GetComponent<Button>().interactable = false;

            GuiBaseClass.CreateImage("PlayIcon" + index, b.transform, skin.packLock, GUIBaseClass.alignment.MiddleRight,
                new Vector2(Constants.itemHeight11, Constants.itemHeight11), new Vector3(-Constants.sWidth_9, Constants.sWidth_15, 0));

            GameObject fade = GuiBaseClass.CreateSprite("Fade" + index, b.transform, GUIBaseClass.alignment.MiddleCenter,
                new Vector2(Constants.sWidth_19 - Constants.sWidth_12, Constants.itemHeight), new Vector3(Constants.sWidth_15, 0f, 0),
            skin.deactiveColor);

            fade.GetComponent<Image>().type = Image.Type.Tiled;
        }
    }

    /// <summary>
    /// level is the index of the puzzle to unlock, and level - 1 is the one just solved, so level
    /// must be at least 1. It returns early if the screen was never built or if level is below
    /// data's unlocked level; for example, level 3 with unlocked level 5 changes nothing.
    /// </summary>
    private void UnlockNextLevel(int level)
    {
        if (levelScreen == null) return;

        if (level < data.GetUnlockedLevel()) return;

        string pack = MyDatabase.puzzles[level].pack;
        string l = MyDatabase.puzzles[level].level;

        string t = levelName.GetComponent<Text>().text;
        // This block runs only when the header text matches the unlocked puzzle's pack. It then
        // finds the row by pack name and level name.
        if (t == pack.Split('_')[1])
        {
            // Active now level
            Transform container = content.transform.FindChild(pack);
            Transform childContainer = container.transform.FindChild(l);
            Transform child = childContainer.transform.FindChild("PlayIcon" + level);
            Transform child2 = childContainer.transform.FindChild("Fade" + level);
            if (child != null)
            {
                child.GetComponent<Image>().sprite = skin.packPlay;
            }
            if (child2 != null)
            {
                child2.gameObject.SetActive(false);
            }
            childContainer.GetComponent<Button>().interactable = true;
        }

        // Level solved
        pack = MyDatabase.puzzles[level-1].pack;
        l = MyDatabase.puzzles[level-1].level;
        // This step runs whether or not its pack is on screen. The null checks skip it when that
        // pack's list hasn't been built.
        Transform container2 = content.transform.FindChild(pack);
        if (container2 != null)
        {
            Transform childContainer = container2.transform.FindChild(l);
            if (childContainer != null)
            {
                // The label is found by its "Not Solved" name. Only its text changes here, so the
                // name stays the same.
                Transform child3 = childContainer.transform.FindChild("Not Solved");
                Transform child4 = childContainer.transform.FindChild("Medal" + (level - 1));
                if (child3 != null)
                {
                    child3.GetComponent<Text>().text = "Solved";
                }
                if (child4 != null)
                {
                    child4.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Maps a pack's starting puzzle index to an entry of skin.PackIcons. Case labels must be
    /// constants, so singlePack is a compile-time constant. From icon 3 onward, each start is 2 *
    /// singlePack + 5 past the previous one: singlePack * 3 + 5 gives 3, and singlePack * 5 + 10
    /// gives 4. Any index not listed falls back to icon 0.
    /// </summary>
    private int GetPackIndex(int pack)
    {
        switch (pack)
        {
            case 0:
                return 0;
            case Constants.singlePack:
                return 1;
            case Constants.singlePack * 2:
                return 2;
            case Constants.singlePack * 3 + 5:
                return 3;
            case Constants.singlePack * 5 + 10:
                return 4;
            case Constants.singlePack * 7 + 15:
                return 5;
            case Constants.singlePack * 9 + 20:
                return 6;
            case Constants.singlePack * 11 + 25:
                return 7;
            case Constants.singlePack * 13 + 30:
                return 8;
            case Constants.singlePack * 15 + 35:
                return 9;
            case Constants.singlePack * 17 + 40:
                return 10;
            case Constants.singlePack * 19 + 45:
                return 11;
            case Constants.singlePack * 21 + 50:
                return 12;
            case Constants.singlePack * 23 + 55:
                return 13;
            case Constants.singlePack * 25 + 60:
                return 14;
            case Constants.singlePack * 27 + 65:
                return 15;
            case Constants.singlePack * 29 + 70:
                return 16;
            case Constants.singlePack * 31 + 75:
                return 17;
            case Constants.singlePack * 33 + 80:
                return 18;
            case Constants.singlePack * 35 + 85:
                return 19;
            case Constants.singlePack * 37 + 90:
                return 20;
            case Constants.singlePack * 39 + 95:
                return 21;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Animates only when the screen exists and is active. Otherwise the next GetLevelScreen call
    /// re-reads the balance.
    /// </summary>
    public void UpdateMyCounter(bool update)
    {
        if (levelScreen != null)
        {
            if (levelScreen.activeSelf)
            {
                StartCoroutine(UpdateCounter(coinsBalance, data.GetCoins()));
            }
        }
    }

    /// <summary>
    /// Counts up by one per frame, showing every value from currentBalance through newBalance; 10
    /// to 13 shows 10, 11, 12, 13 over four frames. If the new balance is lower, the loop never
    /// runs and the text stays as it was, though coinsBalance still takes the new value.
    /// </summary>
    private IEnumerator UpdateCounter(int currentBalance, int newBalance)
    {
        while (newBalance - currentBalance >= 0)
        {
            hintText.GetComponent<Text>().text = currentBalance.ToString();

            yield return null;

            currentBalance++;
        }
        coinsBalance = newBalance;

        yield break;
    }
}
