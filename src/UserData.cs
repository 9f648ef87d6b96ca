using UnityEngine;

/// <summary>
/// The player's saved state in PlayerPrefs. Coins are the hints. Level is the index in
/// MyDatabase.puzzles being played, pack the start index of that level's pack, days the daily reward
/// streak. The three switches are on until turned off.
/// </summary>
public class UserData
{
	public int GetCoins() { return PlayerPrefs.GetInt("coins", 0); }
	public void SetCoins(int coins) { PlayerPrefs.SetInt("coins", coins); }

	public int GetPoints() { return PlayerPrefs.GetInt("points", 0); }
	public void SetPoints(int points) { PlayerPrefs.SetInt("points", points); }

	public int GetLevel() { return PlayerPrefs.GetInt("level", 0); }
	public void SetLevel(int level) { PlayerPrefs.SetInt("level", level); }

	public int GetPack() { return PlayerPrefs.GetInt("pack", 0); }
	public void SetPack(int pack) { PlayerPrefs.SetInt("pack", pack); }

	public int GetUnlockedLevel() { return PlayerPrefs.GetInt("unlockedLevel", 0); }
	public void SetUnlockedLevel(int level) { PlayerPrefs.SetInt("unlockedLevel", level); }

	public int GetDays() { return PlayerPrefs.GetInt("days", 0); }
	public void SetDays(int days) { PlayerPrefs.SetInt("days", days); }

	public bool GetAudioStatus() { return PlayerPrefs.GetInt("audio", 1) == 1; }
	public void SetAudioStatus(bool on) { PlayerPrefs.SetInt("audio", on ? 1 : 0); }

	public bool GetMusicStatus() { return PlayerPrefs.GetInt("music", 1) == 1; }
	public void SetMusicStatus(bool on) { PlayerPrefs.SetInt("music", on ? 1 : 0); }

	public bool GetNotifStatus() { return PlayerPrefs.GetInt("notif", 1) == 1; }
	public void SetNotifStatus(bool on) { PlayerPrefs.SetInt("notif", on ? 1 : 0); }
}
