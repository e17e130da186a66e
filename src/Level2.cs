/*
 * Runs a vehicle level as a chain of polls. Objective1 waits for the camera to target an object on
 * the "Vehicle" layer, stores it as player and arms this object's trigger box. When that same
 * vehicle enters the trigger, Objective2 shows the next briefing and starts polling Objective3 for
 * an excavator. Objective4 then polls loadingobjects.no every 0.3 s and completes the level 2 s
 * after it reaches 1.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using DG.Tweening;
using DG;

public class Level2 : MonoBehaviour
{
    public string[] missionText;
    public GameObject camera;
    public GameObject player;
    public MissionUI mission;
    public LoadingObjects loadingobjects;
    public FlashingController car, excavator, loader, cement;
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

    public void Objective1()
    {
        // Any object on the "Vehicle" layer passes this check; the car's tag is not tested here.
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            car.SetColorFlashOFF();
            player = camera.GetComponent<FreeLookCam>().Target.gameObject;
            // The trigger is enabled only after player is set just above, because OnTriggerEnter
            // reads player.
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

    public void Objective2()
    {
        mission.btnOpenBriefingDontAutoclose(missionText[2]);
        excavator.SetColorFlash(Color.green, new Color(0, 1, 0, 0));
        Objective3();
    }

    public void Objective3()
    {
        // The target is re-read on every poll, so switching vehicles later is picked up.
        player = camera.GetComponent<FreeLookCam>().Target.gameObject;
        if (player.CompareTag("Excavator"))
        {
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlashOFF();
            }

            excavator.SetColorFlashOFF();
            loader.SetColorFlash(Color.red, new Color(1, 0, 0, 0));
            cement.SetColorFlash(Color.green, Color.red);
            Objective4();
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 3 Completed", "Objective 3 Completed");

        }
        else
        {
            Invoke("Objective3", 0.1f);
        }
    }

    public void Objective4()
    {
        // One loaded object is enough; for example, no = 1 passes and no = 0 retries in 0.3 s.
        if (loadingobjects.no >= 1)
        {
            loader.SetColorFlashOFF();
            cement.SetColorFlashOFF();
            // Scaling to the current scale only serves as a 2 s timer before the level completes.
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

    void OnTriggerEnter(Collider other)
    {
        // Both the layer and a tag equal to the stored player's are required, so only the vehicle
        // chosen in Objective1 advances the chain.
        if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle") && player.CompareTag(other.tag))
        {
            Objective2();
            // Disabling the box after Objective2 keeps a second entry from starting another
            // Objective3 polling chain.
            GetComponent<BoxCollider>().enabled = false;
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 2 Completed", "Objective 2 Completed");
        }
    }

}
