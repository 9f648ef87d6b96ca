using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

/// <summary>
/// Rewarded videos through Unity Ads. A video watched to the end pays one coin; onVideoAdCloseListener
/// tells whether it did.
/// </summary>
public class MyAds : MonoBehaviour
{
	public delegate void OnVideoAdCloseListener(bool status);
	public static event OnVideoAdCloseListener onVideoAdCloseListener;

	const string gameId = "1000000";
	const string placement = "rewardedVideo";

	UserData data = new UserData();

	void VideoAdCloseListener(bool status)
	{
		if (onVideoAdCloseListener != null)
			onVideoAdCloseListener(status);
	}

	void Start()
	{
		Advertisement.Initialize(gameId, false);
	}

	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady(placement))
			Advertisement.Show(placement, new ShowOptions { resultCallback = HandleShowResult });
		else
			StartCoroutine(NotReady());
	}

	// Told on the next frame, like a result, so the caller's message screen is there to show it.
	IEnumerator NotReady()
	{
		yield return null;
		VideoAdCloseListener(false);
	}

	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			data.SetCoins(data.GetCoins() + 1);
			VideoAdCloseListener(true);
		}
		else
		{
			VideoAdCloseListener(false);
		}
	}
}
