/*
 * Builds and shows a seven-day daily reward panel, and grants the reward when its claim button is
 * pressed. GetRewardScreen is the entry point: UserDaysInGame compares dates saved in PlayerPrefs
 * to decide whether a claim already happened within the last 24 hours, CreateRewardScreen builds
 * the UI once, and ActivateReward marks the current day before the panel slides in. Clicks reach
 * ButtonClickListener through the static GUIBaseClass event subscribed in OnEnable. A claim
 * advances UserData's day counter, adds rewardValue to the coins, saves the claim time and raises
 * onRewardClaimListener. The dependencies passed to GetRewardScreen are stored only on the first
 * build, so later calls keep using the first set.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class RewardScreen : MonoBehaviour
{

    public delegate void OnRewardClaimListener(bool status);
    /// <summary>
    /// Static, so a subscriber registered on the type hears claims from any RewardScreen instance.
    /// It is raised with true only after a claim has been paid out.
    /// </summary>
    public static event OnRewardClaimListener onRewardClaimListener;

    private UserData data;
    private SkinManager skin;
    private GUIBaseClass GuiBaseClass;
    private GameManager gameManager;
    private float width, height;

    /// <summary>
    /// Root panel, null until CreateRewardScreen first runs. GetRewardScreen treats a non-null
    /// value as "already built" and skips rebuilding.
    /// </summary>
    private GameObject rewardScreen;
    /// <summary>
    /// Inner card holding the header, the seven day cells and the claim button. GetRewardScreen
    /// moves it for the slide-in, so all of those move together.
    /// </summary>
    private GameObject Base;

    private float screenWidth, screenHeight;
    /// <summary>
    /// Captured once per GetRewardScreen call and reused by a later claim. The saved claim time is
    /// therefore the moment the screen was opened, not the moment of the click.
    /// </summary>
    private DateTime currentDate;
    /// <summary>
    /// daysInTheGame ends up holding UserData's day index (0 to 6), which ButtonClickListener
    /// advances. rewardValue is set by ActivateReward and paid out on claim.
    /// </summary>
    private int daysInTheGame, rewardValue;
    /// <summary>
    /// Cells laid out as four on top and three below. ActivateReward reaches each cell's "Medal"
    /// child through these fields.
    /// </summary>
    private GameObject Day_1, Day_2, Day_3, Day_4, Day_5, Day_6, Day_7;
    private GameObject claimBt, backBt;



    private void RewardClaimListener(bool status)
    {
        // Invoking an event that has no subscribers throws NullReferenceException, hence the
        // check.
        if (onRewardClaimListener != null)
        { 
            onRewardClaimListener(status);
        }
    }


    void OnEnable()
    {
        // Every button created through GUIBaseClass reports clicks on this one static event, so
        // the handler must filter by reference.
        GUIBaseClass.onButtonClickListener += ButtonClickListener;
    }

    void OnDisable()
    {
        // Pairs with OnEnable so that a disabled or destroyed screen stops receiving clicks, and
        // so that re-enabling does not add a second subscription.
        GUIBaseClass.onButtonClickListener -= ButtonClickListener;
    }

    void ButtonClickListener(GameObject go)
    {
        // Reference comparison against the buttons built in CreateRewardScreen. Clicks on any
        // other button fall through both checks and are ignored.
        if(go == backBt)
        {
            gameManager.PlaySound(Audio.Button_Click);
            gameManager.BackButtonListener();
        }
        if (go == claimBt)
        {
            gameManager.PlaySound(Audio.Claim_Click);
            // The stored day count advances by one per claim, and after Day 7 (6) the week starts
            // again at Day 1 (0), the cases ActivateReward has.
            data.SetDays((daysInTheGame + 1) % 7);
            // Pays rewardValue as chosen by ActivateReward for the current day. For example, day
            // index 3 pays 7.
            data.SetCoins(data.GetCoins() + rewardValue);
            // ToBinary packs the DateTime, including its Kind, into one long, which is saved as a
            // decimal string. UserDaysInGame reads it back with Convert.ToInt64 and
            // DateTime.FromBinary.
            string day = currentDate.ToBinary().ToString();
            PlayerPrefs.SetString("todayDate", day);
            // Closes the screen through the game manager before notifying subscribers that the
            // claim succeeded.
            gameManager.BackButtonListener();
            RewardClaimListener(true);

        }
    }

    public GameObject GetRewardScreen(GameManager gm, GUIBaseClass bc ,SkinManager s, UserData d)
    {
        // Taken before UserDaysInGame, which measures every elapsed interval against this value.
        currentDate = System.DateTime.Now;
        daysInTheGame = UserDaysInGame();
        // -1 means a claim was saved less than a full 24 hours ago. This path returns the field
        // without showing it, and the field is still null if the screen was never built.
        if (daysInTheGame < 0)
        {
            //Already claimed today
            return rewardScreen;
        }
        // Only the first call builds the UI and stores gm, bc, s and d. Arguments passed on later
        // calls are ignored.
        if (this.rewardScreen == null)
        {
            this.skin = s;
            this.data = d;
            this.GuiBaseClass = bc;
            this.gameManager = gm;
            this.CreateRewardScreen();
        }
        // Overwrites the days-since-install count from UserDaysInGame, which is used only for the
        // -1 check above. The cell to highlight comes from UserData's stored counter.
        daysInTheGame = data.GetDays();
        ActivateReward(daysInTheGame);
        rewardScreen.SetActive(true);
        // Moves the panel last among its siblings so it draws on top of the other UI under the
        // same parent.
        rewardScreen.transform.SetAsLastSibling();
        // Places the card one screen height up (positive y in UI space), so AnimatePosition moves
        // it down to the centre.
        Base.transform.localPosition = new Vector3(0, Constants.height, 0);
        gameManager.AnimatePosition(Base, new Vector3(0, 0, 0), 0f, 1f);
        return rewardScreen;
    }

    private GameObject CreateRewardScreen()
    {
        screenWidth = Constants.width;
        screenHeight = Constants.height;
        // With screenWidth 1000, cellWidth is 200 and cellGap is 50. Each cell is 150 wide and 200
        // tall. The top-row centres sit at x -300, -100, 100, 300 and y 150. The bottom-row
        // centres sit at x -200, 0, 200 and y -75.
        float cellWidth = screenWidth / 5f, cellGap = screenWidth / 20f;
        // The cast happens before the division, so the result is integer division. A cellWidth of
        // 216.0 gives 216 / 5 = 43 for dayFont and 216 / 8 = 27 for bottomFont.
        int dayFont = (int)cellWidth / 5;
        int bottomFont = (int)cellWidth / 8;

        rewardScreen = GuiBaseClass.CreatePanel("RewardScreen", skin.darkSemi);
        rewardScreen.GetComponent<Image>().sprite = skin.bg;
        rewardScreen.GetComponent<Image>().type = Image.Type.Filled;
        // Both dimensions are derived from the width: 1000 gives a 900 by 750 card.
        Base = GuiBaseClass.CreateSprite("Base", rewardScreen.transform, GUIBaseClass.alignment.MiddleCenter,
            new Vector2(screenWidth - (screenWidth / 10), screenWidth - (screenWidth / 4)), new Vector3(0, 0, 0), skin.white);
        Base.GetComponent<Image>().sprite = skin.packCatBase;
        Base.GetComponent<Image>().type = Image.Type.Tiled;
        GameObject header = GuiBaseClass.CreateSprite("Header", Base.transform, GUIBaseClass.alignment.TopCenter,
            new Vector2(screenWidth - (screenWidth / 10), (screenWidth / 10)), new Vector3(0, Constants.sWidth_12, 0), skin.blue);
        GuiBaseClass.CreateText("Daily Reward", header.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(screenWidth, cellWidth),
            new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, skin.inputBoxFontSize, skin.white);
        backBt = GuiBaseClass.CreateButton("Back", header.transform, GUIBaseClass.alignment.TopRight,
            new Vector2(Constants.sWidth_7, Constants.sWidth_7), new Vector3(0, 0, 0), skin.white);
        backBt.gameObject.GetComponent<Image>().sprite = skin.closeBt;
        GuiBaseClass.CreateText("Visit daily to claim your Reward", Base.transform, skin.font[0], GUIBaseClass.alignment.TopCenter,
            new Vector2(screenWidth, cellWidth),
            new Vector3(0, -Constants.sWidth_11, 0), GUIBaseClass.textalign.Middle, skin.inputBoxFontSize, skin.blue);
        //Cell 1
        Day_1 = GuiBaseClass.CreateSprite("Day_1", Base.transform, GUIBaseClass.alignment.MiddleCenter,
        new Vector2(cellWidth - cellGap, screenWidth / 5), new Vector3((-cellWidth * 1.5f), (cellWidth / 2) + cellGap, 0), skin.white);
        Day_1.GetComponent<Image>().sprite = skin.rewardNormalBt;
        GuiBaseClass.CreateText("Day 1", Day_1.transform, skin.font[0], GUIBaseClass.alignment.TopCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0, -cellGap / 2, 0), GUIBaseClass.textalign.Middle, dayFont, skin.black);
        // ActivateReward finds this child by the exact name "Medal". Renaming it here makes
        // FindChild return null and breaks the claimed-medal swap.
        GuiBaseClass.CreateImage("Medal", Day_1.transform, skin.redMedal, GUIBaseClass.alignment.MiddleCenter, skin.redMedal.rect.size / 1.7f, new Vector3(0, -Constants.sWidth_15, 0));
        GuiBaseClass.CreateText("5 Hints", Day_1.transform, skin.font[0], GUIBaseClass.alignment.BottomCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0, cellGap / 2, 0), GUIBaseClass.textalign.Middle, bottomFont, skin.blue);
        //Cell 2
        Day_2 = GuiBaseClass.CreateSprite("Day_2", Base.transform, GUIBaseClass.alignment.MiddleCenter,
    new Vector2(cellWidth - cellGap, screenWidth / 5), new Vector3((-cellWidth / 2), (cellWidth / 2) + cellGap, 0), skin.white);
        Day_2.GetComponent<Image>().sprite = skin.rewardNormalBt;
        GuiBaseClass.CreateText("Day 2", Day_2.transform, skin.font[0], GUIBaseClass.alignment.TopCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0,  -cellGap / 2, 0), GUIBaseClass.textalign.Middle, dayFont, skin.black);
        GuiBaseClass.CreateImage("Medal", Day_2.transform, skin.redMedal, GUIBaseClass.alignment.MiddleCenter, skin.redMedal.rect.size / 1.7f, new Vector3(0, -Constants.sWidth_15, 0));
        GuiBaseClass.CreateText("5 Hints", Day_2.transform, skin.font[0], GUIBaseClass.alignment.BottomCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0,  cellGap / 2, 0), GUIBaseClass.textalign.Middle, bottomFont, skin.blue);
       
        //Cell 3
        Day_3 = GuiBaseClass.CreateSprite("Day_3", Base.transform, GUIBaseClass.alignment.MiddleCenter,
    new Vector2(cellWidth - cellGap, screenWidth / 5), new Vector3((cellWidth / 2), (cellWidth / 2) + cellGap, 0), skin.white);
        Day_3.GetComponent<Image>().sprite = skin.rewardNormalBt;
        GuiBaseClass.CreateText("Day 3", Day_3.transform, skin.font[0], GUIBaseClass.alignment.TopCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0,  -cellGap / 2, 0), GUIBaseClass.textalign.Middle, dayFont, skin.black);
        GuiBaseClass.CreateImage("Medal", Day_3.transform, skin.redMedal, GUIBaseClass.alignment.MiddleCenter, skin.redMedal.rect.size / 1.7f, new Vector3(0, -Constants.sWidth_15, 0));
        GuiBaseClass.CreateText("5 Hints", Day_3.transform, skin.font[0], GUIBaseClass.alignment.BottomCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0,  cellGap / 2, 0), GUIBaseClass.textalign.Middle, bottomFont, skin.blue);

        //Cell 4
        Day_4 = GuiBaseClass.CreateSprite("Day_4", Base.transform, GUIBaseClass.alignment.MiddleCenter,
    new Vector2(cellWidth - cellGap, screenWidth / 5), new Vector3((cellWidth * 1.5f), (cellWidth / 2) + cellGap, 0), skin.white);
        Day_4.GetComponent<Image>().sprite = skin.rewardNormalBt;
        GuiBaseClass.CreateText("Day 4", Day_4.transform, skin.font[0], GUIBaseClass.alignment.TopCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0,  -cellGap / 2, 0), GUIBaseClass.textalign.Middle, dayFont, skin.black);
        GuiBaseClass.CreateImage("Medal", Day_4.transform, skin.redMedal, GUIBaseClass.alignment.MiddleCenter, skin.redMedal.rect.size / 1.7f, new Vector3(0, -Constants.sWidth_15, 0));
        // These labels show the same numbers ActivateReward assigns to rewardValue: 5, 5, 5, 7, 7,
        // 8, 8.
        GuiBaseClass.CreateText("7 Hints", Day_4.transform, skin.font[0], GUIBaseClass.alignment.BottomCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0, cellGap / 2, 0), GUIBaseClass.textalign.Middle, bottomFont, skin.blue);
        //Cell 5
        Day_5 = GuiBaseClass.CreateSprite("Day_5", Base.transform, GUIBaseClass.alignment.MiddleCenter,
    new Vector2(cellWidth - cellGap, screenWidth / 5), new Vector3((-cellWidth), (-cellWidth / 2) + cellGap / 2, 0), skin.white);
        Day_5.GetComponent<Image>().sprite = skin.rewardNormalBt;
        GuiBaseClass.CreateText("Day 5", Day_5.transform, skin.font[0], GUIBaseClass.alignment.TopCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0,  -cellGap / 2, 0), GUIBaseClass.textalign.Middle, dayFont, skin.black);
        GuiBaseClass.CreateImage("Medal", Day_5.transform, skin.redMedal, GUIBaseClass.alignment.MiddleCenter, skin.redMedal.rect.size / 1.7f, new Vector3(0, -Constants.sWidth_15, 0));
        GuiBaseClass.CreateText("7 Hints", Day_5.transform, skin.font[0], GUIBaseClass.alignment.BottomCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0,cellGap / 2, 0), GUIBaseClass.textalign.Middle, bottomFont, skin.blue);
        //Cell 6
        Day_6 = GuiBaseClass.CreateSprite("Day_6", Base.transform, GUIBaseClass.alignment.MiddleCenter,
    new Vector2(cellWidth - cellGap, screenWidth / 5), new Vector3(0, (-cellWidth / 2) + cellGap / 2, 0), skin.white);
        Day_6.GetComponent<Image>().sprite = skin.rewardNormalBt;
        GuiBaseClass.CreateText("Day 6", Day_6.transform, skin.font[0], GUIBaseClass.alignment.TopCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0, -cellGap / 2, 0), GUIBaseClass.textalign.Middle, dayFont, skin.black);
        GuiBaseClass.CreateImage("Medal", Day_6.transform, skin.redMedal, GUIBaseClass.alignment.MiddleCenter, skin.redMedal.rect.size / 1.7f, new Vector3(0, -Constants.sWidth_15, 0));
        GuiBaseClass.CreateText("8 Hints", Day_6.transform, skin.font[0], GUIBaseClass.alignment.BottomCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0, cellGap / 2, 0), GUIBaseClass.textalign.Middle, bottomFont, skin.blue);
        //Cell 7
        Day_7 = GuiBaseClass.CreateSprite("Day_7", Base.transform, GUIBaseClass.alignment.MiddleCenter,
    new Vector2(cellWidth - cellGap, screenWidth / 5), new Vector3(cellWidth, (-cellWidth / 2) + cellGap / 2, 0), skin.white);
        GuiBaseClass.CreateImage("Medal", Day_7.transform, skin.redMedal, GUIBaseClass.alignment.MiddleCenter, skin.redMedal.rect.size / 1.7f, new Vector3(0, -Constants.sWidth_15, 0));
        Day_7.GetComponent<Image>().sprite = skin.rewardNormalBt;
        GuiBaseClass.CreateText("Day 7", Day_7.transform, skin.font[0], GUIBaseClass.alignment.TopCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0, -cellGap / 2, 0), GUIBaseClass.textalign.Middle, dayFont, skin.black);
        GuiBaseClass.CreateText("8 Hints", Day_7.transform, skin.font[0], GUIBaseClass.alignment.BottomCenter,
            new Vector2(cellWidth, cellWidth),
            new Vector3(0, cellGap / 2, 0), GUIBaseClass.textalign.Middle, bottomFont, skin.blue);

        // Anchored to the bottom of the card and lifted by half a cell. Its label below uses a
        // fixed font size of 50 rather than one scaled from cellWidth.
        claimBt = GuiBaseClass.CreateButton("ClaimBt", Base.transform, GUIBaseClass.alignment.BottomCenter, new Vector2(screenWidth / 2, (screenWidth / 6)),
            new Vector3(0, (cellWidth / 2), 0), skin.white);
        claimBt.gameObject.GetComponent<Image>().sprite = skin.playBt;
        GuiBaseClass.CreateText("CLAIM", claimBt.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter,
            new Vector2(screenWidth / 2, (screenWidth / 6)),
            new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, 50, skin.white);

        return rewardScreen;
    }

    private void ActivateReward(int daysInTheGame)
    {
        // For index n, the cells before n get the claimed medal sprite and cell n gets the claimed
        // background. Index 2, for example, changes Day_1 and Day_2's medals, highlights Day_3 and
        // sets rewardValue to 5.
        switch (daysInTheGame)
        {
            case 0:
                // On index 0, only Day_1's background is changed. No medal is switched here, and
                // no case resets a sprite set on an earlier call to this reused screen.
                rewardValue = 5;
                Day_1.GetComponent<Image>().sprite = skin.rewardClaimedBt;
                
                break;
            case 1:
                rewardValue = 5;
                Day_1.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_2.GetComponent<Image>().sprite = skin.rewardClaimedBt;
                
                break;
            case 2:
                rewardValue = 5;
                Day_1.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_2.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_3.GetComponent<Image>().sprite = skin.rewardClaimedBt;
                
                break;
            case 3:
                rewardValue = 7;
                Day_1.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_2.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_3.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_4.GetComponent<Image>().sprite = skin.rewardClaimedBt;
                
                break;
            case 4:
                rewardValue = 7;
                Day_1.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_2.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_3.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_4.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_5.GetComponent<Image>().sprite = skin.rewardClaimedBt;
                
                break;
            case 5:
                rewardValue = 8;
                Day_1.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_2.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_3.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_4.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_5.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_6.GetComponent<Image>().sprite = skin.rewardClaimedBt;
                
                break;
            case 6:
                rewardValue = 8;
                Day_1.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_2.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_3.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_4.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_5.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_6.transform.FindChild("Medal").GetComponent<Image>().sprite = skin.rewardClaimed;
                Day_7.GetComponent<Image>().sprite = skin.rewardClaimedBt;
                
                break;
            // Any index outside 0 to 6 changes no sprite and keeps the previous rewardValue.
            default:
                break;
        }
    }

    private int UserDaysInGame()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so this branch runs on
        // the first launch. It saves the install time and falls through to return 0.
        if (PlayerPrefs.GetString("installDate") == string.Empty)
        {
            string day = currentDate.ToBinary().ToString();
            PlayerPrefs.SetString("installDate", day);
        }
        else
        {
            // The todayDate key is empty until the first claim. Until then, only the install-date
            // count is returned.
            if (PlayerPrefs.GetString("todayDate") != string.Empty)
            {
                Int64 todayDate = Convert.ToInt64(PlayerPrefs.GetString("todayDate"));
                DateTime reward = DateTime.FromBinary(todayDate);
                // TimeSpan.Days counts whole 24-hour periods, not calendar days. A claim at 10:00
                // checked at 09:00 the next day gives 23 hours, so 0 days and -1. At 10:00 the
                // count becomes 1 and the screen opens.
                int todayDays = currentDate.Subtract(reward).Days;
                if(todayDays == 0)
                {
                    return -1;
                }
            }
            // Any non-negative result here only tells GetRewardScreen that the screen may open.
            // The day shown comes from UserData instead.
            Int64 installDate = Convert.ToInt64(PlayerPrefs.GetString("installDate"));
            DateTime install = DateTime.FromBinary(installDate);
            TimeSpan ts = currentDate.Subtract(install);
            int days = ts.Days;
            return days;
        }
        return 0;
    }

  
}
