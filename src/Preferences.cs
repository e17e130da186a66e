using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs: Level is the level chosen to play and LevelUnlock the
/// highest level unlocked, both counted from 1.
/// </summary>
public class Preferences
{
	public static readonly Preferences Instance = new Preferences();

	public int Level
	{
		get { return PlayerPrefs.GetInt("Level", 1); }
		set { PlayerPrefs.SetInt("Level", value); }
	}

	public int LevelUnlock
	{
		get { return PlayerPrefs.GetInt("LevelUnlock", 1); }
		set { PlayerPrefs.SetInt("LevelUnlock", value); }
	}
}
