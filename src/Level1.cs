/*
 * Runs a tutorial level as a chain of polling steps, where each objective method checks the
 * camera's follow target or the loaded count and, if the check fails, reschedules itself with
 * Invoke. On the first run, recorded by a PlayerPrefs key, the camera is locked until the player
 * turns it past 90 degrees; later runs go straight to waiting for a vehicle. Entering the trigger
 * with that vehicle starts the pallet and drop-area steps, and the level completes once at least
 * one object is loaded.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Level1 : MonoBehaviour
{
    public string[] missionText;        
    public GameObject camera;
    public GameObject player;
    public MissionUI mission;
    public LoadingObjects loadingobjects;    
    public FlashingController car,pallet,cement,droparea;
    public FlashingController[] arrows;        

    /// <summary>
    /// Read once in Start and used only to build the analytics event names.
    /// </summary>
    int level;
    private void Start()
    {
        level = Preferences.Instance.Level;
        // Kept off so OnTriggerEnter cannot fire before Objective1 has set player from the camera
        // target.
        GetComponent<BoxCollider>().enabled = false;
        if (!PlayerPrefs.HasKey("First"))
        {
            camera.GetComponent<CameraTouch>().enabled = false;
            mission.btnOpenBriefingDontAutoclose(missionText[0]);
            Invoke(nameof(CameraControl), 2);
            // Set after the intro starts, so the next Start takes the else branch.
            PlayerPrefs.SetInt("First", 1);
        }
        else
        {
            Objective1();
            car.SetColorFlash(Color.green, Color.red); 
            mission.btnOpenBriefingDontAutoclose(missionText[2]);
        }
    }
    public void CameraControl()
    {
        mission.btnOpenBriefingDontAutoclose(missionText[1]);
        Invoke(nameof(CheckTouch), 3);
    }
    public void CheckTouch()
    {
        // localEulerAngles.y reads in [0, 360), so it is compared signed: a turn past 90 degrees
        // either way passes, e.g. 120 or 250 (-110).
        float angle = camera.transform.localEulerAngles.y;
        angle = (angle > 180) ? angle - 360 : angle;
        if (angle > 90 || angle < -90)
        {
            mission.btnOpenBriefingDontAutoclose(missionText[2]);
            camera.GetComponent<CameraTouch>().enabled = true;
            Objective1();
            car.SetColorFlash(Color.green, Color.red);
        }
        else
            Invoke(nameof(CheckTouch), 0.1f);
    }
    public void Objective1()
    {
        // Polls every 0.1 s until the free-look camera follows an object on the Vehicle layer.
        if (camera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().Target.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            car.SetColorFlashOFF();
            player = camera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().Target.gameObject;
            GetComponent<BoxCollider>().enabled = true;
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlash(Color.green, Color.yellow);
            }
            ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective 1 Completed", "Objective 1 Completed", 1);
        }
        else
            Invoke(nameof(Objective1), 0.1f);
    }
    public void Objective2()
    {
        mission.btnOpenBriefingDontAutoclose(missionText[4]);
        pallet.SetColorFlash(Color.green, Color.blue);
        // Objective3 starts polling at once, so the pallet step waits for the camera target to
        // carry the Pallet tag.
        Objective3();
    }
    public void Objective3()
    {
        player = camera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().Target.gameObject;
        if (player.CompareTag("Pallet"))
        {
            mission.btnOpenBriefingDontAutoclose(missionText[5]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlashOFF();
            }
            pallet.SetColorFlashOFF();
            cement.SetColorFlash(Color.green, Color.blue);
            // The flash runs between yellow and the same yellow at zero alpha.
            droparea.SetColorFlash(Color.yellow, new Color(1f, 0.92f, 0.016f, 0));
            Objective4();
            ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective 3 Completed", "Objective 3 Completed", 1);
        }
        else
            Invoke(nameof(Objective3), 0.1f);
    }
    public void Objective4()
    {
        if (loadingobjects.no >= 1)
        {
            droparea.SetColorFlashOFF();
            // Tweening to the current scale changes nothing and only acts as a 2 second timer
            // before LevelComplete.
            transform.DOScale(transform.localScale, 2).OnComplete(() => { FindObjectOfType<GameManager>().LevelComplete(); });
            ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective 4 Completed", "Objective 3 Completed", 1);
        }
        else
            Invoke(nameof(Objective4), 0.3f);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            // Only the vehicle stored as player counts, because its tag must match the tag of the
            // entering collider.
            if (player.CompareTag(other.tag))
            {
                Objective2();
                // Turning the collider off keeps a second entry from running Objective2 again.
                GetComponent<BoxCollider>().enabled = false;
                ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective 2 Completed", "Objective 2 Completed", 1);
            }
        }
    }
    
}
