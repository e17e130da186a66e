using UnityEngine;

/// <summary>
/// Holds the gameplay scene's levels, one entry a level. Only the chosen level is turned on, which
/// starts it; the others stay off.
/// </summary>
public class LevelManager : MonoBehaviour {

	public GameObject[] Levels;

	void Awake ()
	{
		for (int i = 0; i < Levels.Length; i++)
		{
			Levels[i].SetActive (i == Preferences.Instance.Level - 1);
		}
	}
}
