/*
 * Runs a vehicle and loader level. Objective1 polls until a "Vehicle"-layer object is the camera
 * target and arms this trigger. Entry by that vehicle leads to Objective2 and then Objective3,
 * which polls for a loader-tagged target. Objective4 then watches two counters. It completes the
 * level once loadingobjects.no reaches 1. Otherwise it ends the game as soon as the WoodDroped
 * count is zero or less, and keeps polling only while that count is positive.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using DG.Tweening;
using DG;

public class Level3 : MonoBehaviour
{
    public string[] missionText;
    public GameObject camera;       // To know about the object who is controlling
    public GameObject player;       // Variable to store selected object
    public GameObject bulldozer;
    public GameObject cement;
    public MissionUI mission;
    public LoadingObjects loadingobjects;
    public FlashingController car, loader, wood, droparea;
    public FlashingController[] arrows;
    public WoodDroped woodroped;


    int level;
    // Start is called before the first frame update
    void Start()
    {
        level = Preferences.Instance.Level;
        Objective1();
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
        car.SetColorFlash(Color.green, Color.red);
    }

    // Searches for the car vehicle has selected as a player
    public void Objective1()
    {
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            player = camera.GetComponent<FreeLookCam>().Target.gameObject;
            // Enabled only after player is assigned, since OnTriggerEnter compares tags against
            // player.
            GetComponent<BoxCollider>().enabled = true;
            mission.btnOpenBriefingDontAutoclose(missionText[1]);
            car.SetColorFlashOFF();
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlash(Color.green, Color.yellow);
            }
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 1 Completed", "Objective 1 Completed");

        }
        else
        {
            Invoke("Objective1", 0.1f);
        }
    }

    // Second step after the car reaches needn to find loader
    public void Objective2()
    {
        mission.btnOpenBriefingDontAutoclose(missionText[2]);
            loader.SetColorFlash(Color.green, Color.blue);
        Objective3();
    }

    // Check from camera vehicle is selected as player
    public void Objective3()
    {
        player = camera.GetComponent<FreeLookCam>().Target.gameObject;
        // Re-reads the camera target on every 0.1 s poll until it carries the "Loader" tag.
        if (player.CompareTag("Loader"))
        {
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlashOFF();
            }
            loader.SetColorFlashOFF();
            // The drop area flashes between opaque yellow and the same yellow at zero alpha.
            droparea.SetColorFlash(Color.yellow, new Color(1, .92f, 0.016f, 0f));
            Objective4();
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 3 Completed", "Objective 3 Completed");

        }
        else
        {
            Invoke("Objective3", 0.1f);
        }
    }

    // Checks if the cement bag has been dispatched to the right place
    public void Objective4()
    {
        if (loadingobjects.no >= 1)
        {
            // A successful load waits 4 s before LevelComplete, through a tween that leaves the
            // scale unchanged.
            transform.DOScale(transform.localScale, 4).OnComplete(() =>
            {
                FindObjectOfType<GameManager>().LevelComplete();
            });
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 4 Completed", "Objective 4 Completed");


        }
        else
        {
            // The loaded count is checked first, so a success on the same poll wins over game
            // over; for example, no = 1 keeps polling and no = 0 ends the game.
            if (woodroped.no <= 0)
            {
                mission.btnOpenBriefingDontAutoclose("Object droped at wrong place. Game Over!");
                transform.DOScale(transform.localScale, 2).OnComplete(() =>
                {
                    FindObjectOfType<GameManager>().GameOver();
                });
                ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 4 Game Over", "Objective 4 Not Completed");

            }
            else
            {
                // Polling continues every 0.3 s only while the counter stays positive.
                Invoke("Objective4", 0.3f);
            }
        }
    }

    // Check is car has reached to the required area
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle") && player.CompareTag(other.tag))
        {
            Objective2();
            // Destroying the box instead of disabling it makes this trigger fire at most once.
            Destroy(GetComponent<BoxCollider>());
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 2 Completed", "Objective 2 Completed");

        }
    }

}
