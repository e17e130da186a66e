/*
 * Sets up the level selection menu from Preferences.Instance.LevelUnlock. Each button is either
 * made interactable with its lock child hidden, or left disabled with a lock sprite shown.
 * Choosing a level stores its number in Preferences and loads LoadingScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

    // ################# Types
    public AudioClip BtnClickClip;

    // ################# Varibles
    AudioSource srcBtnClick;
    public GameObject pleaseWait;
	public GameObject mainMenu;
	public GameObject levelSelection;
    /// <summary>
    /// Each button needs a child named "lock".
    /// </summary>
    public Button[] levels;
	public Sprite lockSprite;
	[Header("Multiple lock sprites")]
	public bool multipleLocks;
	/// <summary>
	/// Indexed by button position when multipleLocks is set, so it needs an entry for every locked
	/// button.
	/// </summary>
	public Sprite[] multipleLockSprite;

    /// <summary>
    /// When set, every level is unlocked whatever the saved progress.
    /// </summary>
    public bool test = false;

    // ################## Unity Functions
    void Start()
    {
        srcBtnClick = gameObject.AddComponent<AudioSource>();
        Time.timeScale = 1;
        pleaseWait.SetActive(false);
        for (int i = 0; i < levels.Length; i++)
        {
            if (test)
            {
                levels[i].interactable = true;
                levels[i].transform.FindChild("lock").gameObject.SetActive(false);
            }
            else
            {
                // LevelUnlock counts unlocked levels: with LevelUnlock 3, buttons 0 to 2 open and
                // the rest stay locked.
                if (i <= Preferences.Instance.LevelUnlock - 1)
                {
                    levels[i].interactable = true;
                    levels[i].transform.FindChild("lock").gameObject.SetActive(false);
                }
                else
                {
                    levels[i].interactable = false;
					if(multipleLocks)
					{
						levels[i].transform.FindChild("lock").GetComponent<Image>().sprite = multipleLockSprite[i];
					}
					else
					{
						levels[i].transform.FindChild("lock").GetComponent<Image>().sprite = lockSprite;

					}
                }
            }


        }


    }

    // ################## Callback Functions
    public void btn_back()
    {   // ################## Main Menu

        PlaySound();

		mainMenu.SetActive (true);
		levelSelection.SetActive (false);
    }

	public void btnSelectLevel(int levelNum)
	{
        PlaySound();

        startDialog();
        pleaseWait.SetActive (true);
			Preferences.Instance.Level = levelNum;
			ZalrefenSdk.Instance.ShowNative ();
			ZalrefenSdk.Instance.HideBanner ();
			Application.LoadLevel("LoadingScene");
    }

    public static void startDialog()
    {
        // Shows the large activity indicator while the next scene loads.
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
    }

    public void PlaySound()
    {
    }
    
}
