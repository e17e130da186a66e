using UnityEngine;
using UnityStandardAssets.Cameras;
using DG.Tweening;
using DG;

/// <summary>
/// Level 4: pick a vehicle, reach this trigger, switch to the mobile crane, and wait until one load
/// is counted.
/// </summary>
public class Level4 : MonoBehaviour
{
    public string[] missionText;
    public GameObject camera;       // To know about the object who is controlling
    public GameObject player;       // Variable to store selected object
    public MissionUI mission;
    public LoadingObjects loadingobjects;
    public FlashingController car, mobilecrane, wall;
    public FlashingController[] arrows;
    int level;
    // Start is called before the first frame update
    void Start()
    {
        level = Preferences.Instance.Level;
        Objective1();
        car.SetColorFlash(Color.green, new Color(0, 1, 0, 0));
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
    }

    // Searches for the car vehicle has selected as a player
    public void Objective1()
    {
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            car.SetColorFlashOFF();
            player = camera.GetComponent<FreeLookCam>().Target.gameObject;
            GetComponent<BoxCollider>().enabled = true;
            mission.btnOpenBriefingDontAutoclose(missionText[1]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlash(Color.green, Color.white);
            }

            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 1 Completed", "Objective 1 Completed");

        }
        else
        {
            Invoke("Objective1", 0.1f);
        }
    }

    // Second step after the car reaches needn to find mobile crane
    public void Objective2()
    {
        mission.btnOpenBriefingDontAutoclose(missionText[2]);
        mobilecrane.SetColorFlash(Color.green, new Color(0, 1, 0, 0));
        Objective3();
    }

    // Check from camera vehicle is selected as player
    public void Objective3()
    {
        player = camera.GetComponent<FreeLookCam>().Target.gameObject;
        // Tag string must match the vehicle's tag exactly as spelled, "Moblie Crane".
        if (player.CompareTag("Moblie Crane"))
        {
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlashOFF();
            }

            mobilecrane.SetColorFlashOFF();
            wall.SetColorFlash(Color.green, Color.red);
            // Needs a FlashingController on the same object as loadingobjects, or this throws.
            loadingobjects.GetComponent<FlashingController>().SetColorFlash(Color.green, new Color(0, 1, 0, 0));
            Objective4();
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 3 Completed", "Objective 3 Completed");
        }
        else
        {
            // Polled more slowly here, every 0.5 s, than in the other levels.
            Invoke("Objective3", 0.5f);
        }
    }

    // Checks if the cement bag has been dispatched to the right place
    public void Objective4()
    {
        if (loadingobjects.no >= 1)
        {
            wall.SetColorFlashOFF();
            // Tween to the current scale only delays LevelComplete by 2 s.
            transform.DOScale(transform.localScale, 2).OnComplete(() =>
            {
                FindObjectOfType<GameManager>().LevelComplete();
            });
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 4 Completed", "Objective 4 Completed");

        }
        else
        {
            Invoke("Objective4", 0.3f);
        }
    }

    // Check is car has reached to the required area
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle") && player.CompareTag(other.tag))
        {
            Objective2();
            // Destroyed so a second vehicle entry cannot restart Objective2.
            Destroy(GetComponent<BoxCollider>());
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 2 Completed", "Objective 2 Completed");

        }
    }

}
