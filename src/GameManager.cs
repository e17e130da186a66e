/*
 * Runs a level's UI flow: it switches the gameplay, pause, game-over and level-complete panels,
 * sets Time.timeScale, saves progress to Preferences and loads scenes by name. GameOver and
 * LevelComplete are called from elsewhere; whichever runs first starts its coroutine and blocks
 * the other, and each ignores repeat calls. Next and Replay both load LoadingScene, so the level
 * played comes from Preferences.Instance.Level, which Next raises first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoBehaviour {

	public GameObject pnLevelComplete;
	public GameObject pnGamePlay;
	public GameObject pnGameOver;
	public GameObject pnPause;
	public GameObject nextButton;
	public GameObject pnPleaseWait;
	public GameObject blacksreen;
	public LevelManager levelManager;
	public Slider pause;
	public Slider gameover;
	public Slider levelcomplete;
	bool isCompleted = false;
	bool isOver=false;

	void Start () 
	{
		


		// Pause and level complete leave the time scale at 0 when a scene is loaded, so it is
		// reset here.
		Time.timeScale = 1;
		pnPleaseWait.SetActive (false);

		if(!levelManager)
		{
			// Falls back to the first LevelManager in the scene when none is assigned in the
			// Inspector.
			levelManager = FindObjectOfType<LevelManager> ();
		}
		blacksreen.GetComponent<Image>().DOFade(0,1).OnComplete(()=>{

		});

		ZalrefenSdk.Instance.LogScreen ("Level : "+Preferences.Instance.Level);

	}

	void Awake ()
	{
		ZalrefenSdk.Instance.HideNative ();
		ZalrefenSdk.Instance.ShowSequence (1);
	}

	#region ButtonsCallback

	public void btn_Next()
	{
		// Stops at the last level: with 10 levels and Level 10, Level stays 10 and the same level
		// loads again.
		if(Preferences.Instance.Level < levelManager.Levels.Length)
		{
			Preferences.Instance.Level++;
		}

		ZalrefenSdk.Instance.HideBanner ();
		ZalrefenSdk.Instance.ShowNative ();
		pnPleaseWait.SetActive (true);
		Application.LoadLevel("LoadingScene");

	}

	public void btn_MainMenu()
	{
		ZalrefenSdk.Instance.ShowBanner ();
		// Restored before the coroutine because WaitForSeconds counts scaled time and would not
		// elapse at a time scale of 0.
		Time.timeScale = 1;
		StartCoroutine (lateMenuGo ());


	}

	IEnumerator lateMenuGo()
	{
		pnPleaseWait.SetActive (true);
		yield return new WaitForSeconds (.5f);
		Application.LoadLevel("MainMenu");
	}

	public void btn_Replay()
	{
		ZalrefenSdk.Instance.HideBanner ();
		ZalrefenSdk.Instance.ShowNative ();
		pnPleaseWait.SetActive (true);
		Application.LoadLevel("LoadingScene");

	}

	public void btn_pause()
	{
		
		Time.timeScale = 0;
		pnGamePlay.SetActive(false);
		pnPause.SetActive(true);
		// SetUpdate(true) runs the tween on unscaled time, so the slider still animates while the
		// game is paused.
		pause.DOValue(1,.75f,false).SetEase(Ease.InFlash).SetUpdate(true);
		ZalrefenSdk.Instance.ShowBanner ();
		ZalrefenSdk.Instance.ShowSequence (2);
	}

	public void btn_resume()
	{
		Time.timeScale = 1;
		pnGamePlay.SetActive(true);
		pnPause.SetActive(false);
		// Killing the tween and zeroing the value lets the next pause animate from 0 again.
		pause.DOKill (false);
		pause.value = 0;
		ZalrefenSdk.Instance.HideBanner ();
	}

	public void btn_moreFun()
	{
		Application.OpenURL (ZalrefenSdk.Instance.MoreFunURL ());
	}
	#endregion
	#region LevelCompletionCallback

	public void GameOver()
	{
		// Only the first call proceeds; a later LevelComplete call also stops here at its isOver
		// check.
		if (!isOver) {
			isOver = true;
		}
		else{
			return;
		}
		Debug.Log ("Game Over Fun");
		if (isCompleted) {
			return;
		}
		StartCoroutine (waitGameOver ());
	}

	public void LevelComplete ()
	{

		if (!isCompleted) {
			isCompleted = true;
		} else {
			return;
		}
		Debug.Log ("Level Complete Fun");
		if (isOver) {
			return;
		}
		StartCoroutine (waitlevelComplete ());

	}
		
IEnumerator	waitlevelComplete ()
	{
		Time.timeScale = 0;
		Debug.Log ("Level Complete");

		ZalrefenSdk.Instance.ShowBanner ();
		// Unlocks a new level only when finishing the highest unlocked one: Level 4 with
		// LevelUnlock 4 raises it to 5, while replaying Level 2 leaves it at 4. It never goes past
		// Levels.Length.
		if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock && Preferences.Instance.LevelUnlock < levelManager.Levels.Length) {

			Preferences.Instance.LevelUnlock++;
		}

		pnGamePlay.SetActive (false);
		pnLevelComplete.SetActive (true);
		levelcomplete.DOValue(1,.75f,false).SetEase(Ease.InFlash).SetUpdate(true);

		// btn_Next cannot advance past the last level, so the Next button is hidden there.
		if (Preferences.Instance.Level >= levelManager.Levels.Length) {
			nextButton.SetActive (false);

		}
	

		yield return new WaitForSeconds (.5f);
		ZalrefenSdk.Instance.LogEvent ("Levels: ", "Level " + Preferences.Instance.Level.ToString (), "Completed", 1);

		ZalrefenSdk.Instance.ShowSequence (2);
		
	}
	IEnumerator waitGameOver()
	{
		ZalrefenSdk.Instance.ShowBanner ();
		
	
		// Unlike level complete, game over leaves the time scale at 1.
		pnGameOver.SetActive(true);
		gameover.DOValue(1,.75f,false).SetEase(Ease.InFlash).SetUpdate(true);
		pnGamePlay.SetActive (false);
		yield return new WaitForSeconds (2f);
		ZalrefenSdk.Instance.ShowSequence (2);

	}
	#endregion
}
