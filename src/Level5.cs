using UnityEngine;
using UnityStandardAssets.Cameras;
using DG.Tweening;
using DG;

/// <summary>
/// Level 5: like level 4, but every object in missionobjects must be loaded before completion.
/// </summary>
public class Level5 : MonoBehaviour
{
    public string[] missionText;
    public GameObject camera;       // To know about the object who is controlling
    public GameObject player;       // Variable to store selected object
    public MissionUI mission;
    public LoadingObjects loadingobjects;
    public FlashingController car, mobilecrane, loader;
    public FlashingController[] arrows;
    public FlashingController[] missionobjects;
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
        // Tag must match the spelling "Moblie Crane" used on the vehicle.
        if (player.CompareTag("Moblie Crane"))
        {
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlashOFF();
            }
            for (int i = 0; i < missionobjects.Length; i++)
            {
                missionobjects[i].SetColorFlash(Color.green, Color.red);
            }
            mobilecrane.SetColorFlashOFF();
            // Loader gets a steady red colour rather than a flash.
            loader.SetColor(Color.red);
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
        // Completes only once the loaded count reaches the number of mission objects; an empty
        // array completes at once.
        if (loadingobjects.no >= missionobjects.Length)
        {
            // Tween to the current scale serves as a 2 s delay.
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
            Destroy(GetComponent<BoxCollider>());
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 2 Completed", "Objective 2 Completed");

        }
    }
}
