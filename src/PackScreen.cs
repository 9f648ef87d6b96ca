/*
 * Builds and shows a scrolling screen of puzzle packs grouped by category from MyDatabase.puzzles,
 * and keeps it in step with game events. GetPckScreen builds the panel once, storing the managers
 * and user data it is given, then on every call refreshes the coin count and slides the panel in.
 * Stack walks the puzzle list, making one container per category and one button per pack through
 * AssemblePackSprites. Unlocked packs open the level screen through the shared click callback;
 * locked ones are disabled and faded. Solved-puzzle events re-enable a pack, and purchase events
 * animate the coin counter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using System;

public class PackScreen : MonoBehaviour
{

    /// <summary>
    /// Running count of pack buttons built so far, across all categories; it picks each pack's
    /// icon, maxLetters entry and TotalPoints value, so the nth pack built gets the nth entry.
    /// </summary>
    private int packIconIndex;
    UserData data;
    SkinManager skin;
    GUIBaseClass GuiBaseClass;
    GameManager gameManager;
    float width, height;
    GameObject packScreen;
    public Sprite sCat,sPack;
    private GameObject content;
    /// <summary>
    /// Puzzle index of the first puzzle of the last pack built as unlocked; UnlockNextPack later
    /// overwrites it with the solved level.
    /// </summary>
    private int unlockedPack;
    private int coinsBalance;
    GameObject backBt, hintBar,hintText;
    /// <summary>
    /// Indexed by packIconIndex, so entries follow pack order on screen rather than puzzle index.
    /// </summary>
    int[] maxLetters = new int[]{3, 4, 4, 5, 5, 5, 5, 5, 5, 5,6,6,6,6,6,6,6,6,6,6,6,7,7,7,7,7,7,7,7,7,7,7};

    void OnEnable()
    {
        // The events are static, so without the matching removal in OnDisable they would keep a
        // reference to this component.
        GUIBaseClass.onButtonClickListener += new GUIBaseClass.OnButtonClickEvent(ButtonClickListener);
        GUIBaseClass.onButtonClickCallBackEvent += new GUIBaseClass.OnButtonClickCallBackEvent(ButtonClickCallBackEvent);
        GameScreen.onPuzzleSolvedListener += new GameScreen.OnPuzzleSolvedListener(UnlockNextPack);
        IAPScreen.onPurchaseListener += new IAPScreen.OnPurchaseListener(UpdateMyCounter);
    }

    void OnDisable()
    {
        // Removal works with a new delegate instance because delegates compare equal when target
        // and method match.
        GUIBaseClass.onButtonClickListener -= new GUIBaseClass.OnButtonClickEvent(ButtonClickListener);
        GUIBaseClass.onButtonClickCallBackEvent -= new GUIBaseClass.OnButtonClickCallBackEvent(ButtonClickCallBackEvent);
        GameScreen.onPuzzleSolvedListener -= new GameScreen.OnPuzzleSolvedListener(UnlockNextPack);
        IAPScreen.onPurchaseListener -= new IAPScreen.OnPurchaseListener(UpdateMyCounter);
    }

    void ButtonClickListener(GameObject go)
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

    void ButtonClickCallBackEvent(GameObject go, int index)
    {
        // Pack buttons are built with packScreen as their callback object, so this test singles
        // out pack clicks; index is the puzzle index of the pack's first puzzle.
        if (go == packScreen)
        {
            gameManager.PlaySound(Audio.Navigation_Click);
            gameManager.GetLevelScreen(gameManager, GuiBaseClass, skin, data, index);
        }
    }

    public GameObject GetPckScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d)
    {
        // Dependencies are only stored on the first call; later calls reuse the ones from then and
        // ignore their arguments.
        if (packScreen == null)
        {
            skin = s;
            data = d;
            GuiBaseClass = bc;
            gameManager = gm;
            CreatePckScreen();
        }
        coinsBalance = data.GetCoins();
        packScreen.SetActive(true);
        // Moving the panel to the end of its parent's children draws it above sibling screens.
        packScreen.transform.SetAsLastSibling();

        // Starts one screen width to the left, then animates to the origin so the panel slides in.
        packScreen.transform.localPosition = new Vector3(-Constants.width, 0, 0);
        gameManager.AnimatePosition(packScreen, new Vector3(0, 0, 0), 0, 0.5f);

        // Replaces the placeholder text set in CreatePckScreen with the balance just read.
        hintText.GetComponent<Text>().text = coinsBalance.ToString();
        return packScreen;
    }   
    

    void CreatePckScreen()
    {
        packScreen = GuiBaseClass.CreatePanel("PackScreen", skin.white);
        packScreen.GetComponent<Image>().sprite = skin.bg;
        packScreen.GetComponent<Image>().type = Image.Type.Tiled;
        GameObject TopBar = GuiBaseClass.CreateSprite("TopBar", packScreen.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.width, Constants.sWidth_9), new Vector3(0,-Constants.sHeight_12, 0), skin.trans);
        backBt = GuiBaseClass.CreateButton("Back", TopBar.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(Constants.sWidth_6, Constants.sWidth_10), new Vector3(Constants.sWidth_7, 0, 0), skin.white);
        backBt.gameObject.GetComponent<Image>().sprite = skin.backBt;
        hintBar = GuiBaseClass.CreateButton("HintBar", TopBar.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(-Constants.sWidth_4, 0, 0), skin.white);
        hintBar.gameObject.GetComponent<Image>().sprite = skin.hints;
        hintText = GuiBaseClass.CreateText("1000 hints", hintBar.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_3, Constants.sWidth_11), new Vector3(-10, 0,0), GUIBaseClass.textalign.Middle, 30, skin.white);
		GameObject ScrollView = GuiBaseClass.CreateSprite("ScrollView", packScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.scrollWidth, Constants.scrollHeight), new Vector3(0,-Constants.sHeight_12,0), skin.grey);
        // Clips the scrolling content to the ScrollView rectangle while hiding the grey mask image
        // itself.
        Mask mask = ScrollView.AddComponent<Mask>();
        mask.showMaskGraphic = false;
        content = GuiBaseClass.CreateScrollableContent("content", ScrollView, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.scrollWidth, Constants.scrollHeight));
        // Runs last because Stack reads data and the skin set by GetPckScreen before this call.
        Stack(MyDatabase.puzzles, content);        

    }

    void Stack(List<Puzzle> puzzles, GameObject parent)
    {
        
        int topPad = 60;
        int botPad = 60;
        int vSpacing = 60;
        int innerElementCounter = 0;
        int catColorIndex = 0;
        string currentCat = string.Empty;
        string packName = string.Empty;
        
        int totalHeight = 0;

        // A pack counts as unlocked when this level is at or beyond the index of its first puzzle.
        int unLockedLevel = data.GetUnlockedLevel();

        GameObject stackElement = parent;
        GameObject textParent = parent;
        for (int i = 0; i < puzzles.Count; i++)
        {         
            if (!currentCat.Equals(puzzles[i].cat))
            {
                // Adds the finished category's height plus padding and spacing; the first change
                // adds 180 for the empty starting category, and the category still open when the
                // list ends is never added.
                totalHeight += innerElementCounter * Constants.itemHeight15 + topPad + botPad + vSpacing;

                innerElementCounter = 0;
                currentCat = puzzles[i].cat;
               
                if (currentCat.Equals("06_VOCABULIST") || currentCat.Equals("07_LEXICOGRAPHER"))
                {
                    // Stops at the first puzzle of either category, so neither it nor any later
                    // puzzle gets a container.
                    break;
                }
                stackElement = GuiBaseClass.CreateSprite(puzzles[i].cat, parent.transform);
                stackElement.GetComponent<Image>().sprite = skin.packCatBase;
                stackElement.GetComponent<Image>().type = Image.Type.Sliced;
                GuiBaseClass.MakeItemScrollable(stackElement, Constants.itemHeight15);                
                GuiBaseClass.AddVerticalLayoutGroup(stackElement, null, null, null, null, null);

                textParent = GuiBaseClass.CreateSprite("Details" + i, stackElement.transform, GUIBaseClass.alignment.TopCenter, new Vector2(0, 0), new Vector3(0, 0, 0), skin.trans);
                GameObject BaseSprite = GuiBaseClass.CreateSprite("Base", textParent.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.scrollWidth, Constants.itemHeight11), new Vector3(0, Constants.itemHeight3, 0), skin.color[catColorIndex]);

                // The header shows the part after the first underscore, so a category name with no
                // underscore would throw here.
                GameObject text = GuiBaseClass.CreateText(puzzles[i].cat.Split('_')[1], BaseSprite.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.scrollWidth, Constants.itemHeight1), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, Constants.itemHeight2, skin.white);


                // The header counts as one element of the category's height.
                innerElementCounter++;
                catColorIndex++;
            }
            else
            {
                // Refreshed on each further puzzle of the same category from the count so far,
                // before this puzzle's pack, if new, is counted.
                stackElement.GetComponent<LayoutElement>().minHeight =  innerElementCounter * Constants.itemHeight15;
            }
            // A pack starts wherever the pack name differs from the previous puzzle's, so packs
            // are assumed to sit in consecutive puzzles.
            if (!packName.Equals(puzzles[i].pack))
            {
                packName = puzzles[i].pack;

                // Example: with unlocked level 12, a pack starting at puzzle 10 is unlocked and
                // one starting at 20 is locked.
                if (unLockedLevel >= i)
                {
                    AssemblePackSprites(stackElement, puzzles[i].pack, i, true);
                }
                else
                {
                    AssemblePackSprites(stackElement, puzzles[i].pack, i, false);
                }
                innerElementCounter++;

            }
        }
        // Expects the parent to already have a VerticalLayoutGroup; the padding and spacing match
        // the values used in totalHeight.
        VerticalLayoutGroup vlg = parent.GetComponent<VerticalLayoutGroup>();
        vlg.padding.top = topPad;
        vlg.padding.bottom = botPad;
        vlg.spacing = vSpacing;
        // Integer division halves the summed height to shift the content's anchored position.
        parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -totalHeight/2);
    }

    void AssemblePackSprites(GameObject parent, string name, int index, bool unLocked)
    {
        // The button is named after the pack so UnlockNextPack can find it by pack name, and it
        // passes packScreen and the puzzle index to the click callback.
        GameObject PackOut = GuiBaseClass.CreateButton(name, parent.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(0, 0), new Vector3(0, 0, 0), skin.white, packScreen, index);
        PackOut.GetComponent<Image>().color = skin.trans;
        GameObject Medal = GuiBaseClass.CreateSprite("Medal" + index, PackOut.transform, GUIBaseClass.alignment.MiddleLeft, new Vector2(Constants.itemHeight11, Constants.itemHeight11), new Vector3(Constants.itemHeight1, Constants.itemHeight7, 0), skin.white); 
        Medal.GetComponent<Image>().sprite = skin.PackIcons[packIconIndex];
        GameObject packName = GuiBaseClass.CreateText(name.Split('_')[1], PackOut.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.scrollWidth, Constants.itemHeight), new Vector3(Constants.scrollWidth / 6, Constants.itemHeight3, 0), GUIBaseClass.textalign.Left, Constants.fontSize4,skin.black);
        GuiBaseClass.CreateText("Max Letters "+maxLetters[packIconIndex], PackOut.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.scrollWidth, Constants.itemHeight), new Vector3(Constants.scrollWidth / 6, -Constants.itemHeight5, 0), GUIBaseClass.textalign.Left, Constants.fontSize5, skin.blue2);
        GameObject blueLine = GuiBaseClass.CreateSprite("BlueLine" + index, PackOut.transform, GUIBaseClass.alignment.BottomLeft, new Vector2(Constants.width - Constants.itemHeight, Constants.itemHeight8), new Vector3(Constants.sWidth_1 - Constants.sWidth_13, Constants.itemHeight4, 0), skin.white);
        blueLine.GetComponent<Image>().sprite = skin.packBlueLine;
        GuiBaseClass.CreateImage("PointIcon" + index, PackOut.transform, skin.packPointsIcon, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.itemHeight1, Constants.itemHeight2), new Vector3(-Constants.itemHeight * 1.5f, Constants.itemHeight6, 0));
        GuiBaseClass.CreateText(TotalPoints(packIconIndex).ToString(), PackOut.transform, skin.font[0], GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.itemHeight, Constants.itemHeight), new Vector3(-Constants.itemHeight, Constants.itemHeight6, 0), GUIBaseClass.textalign.Middle, Constants.itemHeight3, skin.black);
        if (unLocked)
        {
            unlockedPack = index;
            // PlayIcon and Fade children carry the puzzle index in their names for later lookup.
            GuiBaseClass.CreateImage("PlayIcon" + index, PackOut.transform, skin.packPlay, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.itemHeight11, Constants.itemHeight11), new Vector3(-Constants.itemHeight1, Constants.itemHeight6, 0));
        }
        else
        {
            // Locked packs ignore clicks until UnlockNextPack sets this back.
            PackOut.GetComponent<Button>().interactable = false;
            GuiBaseClass.CreateImage("PlayIcon" + index, PackOut.transform, skin.packLock, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.itemHeight11, Constants.itemHeight11), new Vector3(-Constants.itemHeight1, Constants.itemHeight6, 0));
            GameObject fade = GuiBaseClass.CreateSprite("Fade" + index, PackOut.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_19 - Constants.sWidth_12, Constants.itemHeight), new Vector3(Constants.sWidth_15, Constants.sWidth_15, 0), skin.deactiveColor);
            fade.GetComponent<Image>().type = Image.Type.Sliced;
        }
        packIconIndex++;
    }

    void UnlockNextPack(int level)
    {
        // Returns when the screen was never built or the solved level is behind the stored
        // unlocked level.
        if(packScreen == null || level< data.GetUnlockedLevel())
        {
			return;
        }
        // This local hides the field; the comparison uses the field, while the icon names below
        // use this stored pack value.
        int unlockedPack = data.GetPack();
        if(unlockedPack <= this.unlockedPack)
        {
            return;
        }
        this.unlockedPack = level;

        string category = MyDatabase.puzzles[level].cat;
        string pack = MyDatabase.puzzles[level].pack;
        // Finds the category container by the name Stack gave it; categories skipped by the break
        // in Stack are not found.
        Transform catParent = content.transform.FindChild(category);
        if(catParent == null)
        {
            return;
        }
        Transform packParent = catParent.transform.FindChild(pack);

        // These find the icons only when the stored pack value equals the pack's first-puzzle
        // index used when it was built.
        Transform playIcon = packParent.transform.FindChild("PlayIcon"+ unlockedPack);
        Transform fadeIcon = packParent.transform.FindChild("Fade"+ unlockedPack);
        if(fadeIcon!=null)
        {
            fadeIcon.gameObject.SetActive(false);
        }
        if(playIcon!=null)
        {
            playIcon.GetComponent<Image>().sprite = skin.packPlay;
        }
        packParent.GetComponent<Button>().interactable = true;

    }


    /// <summary>
    /// Points shown for the pack at a given position: 55, 66 and 112 for the first three, then
    /// (pack + 5) * 26, so pack 3 gives 208 and pack 10 gives 390; a negative position gives 0.
    /// </summary>
    int TotalPoints(int pack)
    {
        int T=0;
        if (pack == 0)
        {
            T = 55;
        }
        else if(pack == 1)
        {
            T = 66;
        }
        else if(pack == 2)
        {
            T = 112;
        }
        else if(pack>=3)
        {
			T = (pack + 5)*26;
        }
        return T;
    }

    public void UpdateMyCounter(bool update)
    {
        if(packScreen!=null && packScreen.activeSelf)
        { 
            // Counts from the balance last shown to the balance now stored.
            StartCoroutine(UpdateCounter(coinsBalance, data.GetCoins()));
        }
    }

    /// <summary>
    /// Shows each value from currentBalance up to newBalance, one per frame; from 100 to 103 it
    /// shows 100, 101, 102, 103. If the new balance is lower, the loop never runs and the text
    /// keeps its old value.
    /// </summary>
    IEnumerator UpdateCounter(int currentBalance, int newBalance)
    {
        while (newBalance - currentBalance >= 0)
        {
            hintText.GetComponent<Text>().text = currentBalance.ToString();
            yield return null;
            currentBalance++;
        }
        // Records the new balance so the next count starts from it.
        coinsBalance = newBalance;
    }
}
