using UnityEngine;
using System.Reflection;

/// <summary>
/// The art, colours and font the screens are drawn with. Every Sprite field loads the sprite of the
/// same name from Resources/Skin, and PackIcons loads PackIcon0 to PackIcon21.
/// </summary>
public class SkinManager : MonoBehaviour
{
	public Sprite RateBt, achievementBt, askFriendIcon, audioOffIcon, audioOnIcon, backBt, bg, closeBt, hints, homeIcon;
	public Sprite leaderboardBt, levelIcon, mainBg, musicOffIcon, musicOnIcon, notifOffIcon, notifOnIcon, packBlueLine;
	public Sprite packCatBase, packCatBg, packLock, packMedal, packPlay, packPointsIcon, playBt, points, privacyIcon;
	public Sprite redMedal, rewardClaimed, rewardClaimedBt, rewardCup_1, rewardCup_3, rewardFace, rewardLeftHand;
	public Sprite rewardNormalBt, rewardRightHand, settBt, shareBt, title, transBg, videoIcon, x2Hints;

	public Sprite[] PackIcons = new Sprite[22];

	public Font[] font;

	public Color white = Color.white;
	public Color black = Color.black;
	public Color trans = Color.clear;
	public Color darkSemi = new Color(0, 0, 0, 0.6f);
	public Color grey = new Color(0.5f, 0.5f, 0.5f);
	public Color blue = new Color(0.16f, 0.5f, 0.73f);
	public Color blue2 = new Color(0.2f, 0.6f, 0.86f);
	public Color yellow = new Color(0.95f, 0.77f, 0.06f);
	public Color deactiveColor = new Color(1, 1, 1, 0.6f);

	// Category colours of the pack list, one per category header.
	public Color[] color = new Color[]
	{
		new Color(0.9f, 0.3f, 0.24f), new Color(0.9f, 0.49f, 0.13f), new Color(0.95f, 0.77f, 0.06f), new Color(0.18f, 0.8f, 0.44f),
		new Color(0.1f, 0.74f, 0.61f), new Color(0.2f, 0.6f, 0.86f), new Color(0.61f, 0.35f, 0.71f)
	};

	public int inputBoxFontSize = 45;

	void Awake()
	{
		foreach (FieldInfo field in GetType().GetFields())
		{
			if (field.FieldType == typeof(Sprite))
				field.SetValue(this, Resources.Load<Sprite>("Skin/" + field.Name));
		}
		for (int i = 0; i < PackIcons.Length; i++)
			PackIcons[i] = Resources.Load<Sprite>("Skin/PackIcon" + i);
		font = new Font[] { Resources.GetBuiltinResource<Font>("Arial.ttf") };
	}
}
