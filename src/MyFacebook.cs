using UnityEngine;
using Facebook.Unity;
using System;

/// <summary>
/// Shares the game's store link on Facebook; a share that was posted raises onGameSharedListener.
/// </summary>
public class MyFacebook : MonoBehaviour
{
	public delegate void OnGameSharedListener();
	public static event OnGameSharedListener onGameSharedListener;

	void GameSharedListener()
	{
		if (onGameSharedListener != null)
			onGameSharedListener();
	}

	void Awake()
	{
		if (!FB.IsInitialized)
			FB.Init(OnInitComplete);
		else
			FB.ActivateApp();
	}

	void OnInitComplete()
	{
		FB.ActivateApp();
	}

	public void Share()
	{
		FB.ShareLink(new Uri(GameManager.storeLink), callback: ShareCallback);
	}

	void ShareCallback(IShareResult result)
	{
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
			Debug.Log("Share not posted: " + result.Error);
		else
			GameSharedListener();
	}
}
