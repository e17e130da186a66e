/*
 * Runs a flooring level. Objective1 polls until the camera follows an object tagged like the
 * mixture, then wires onbtn's click to Objective2, which shows and flashes every box. Particle
 * reveals floor pieces and calls Objective3 and CheckFloor; Objective3 counts size down and, at
 * zero, flashes the roller and polls CheckRoller until it is followed. Roller finishes pieces and
 * calls Objective4, which completes the level once no floor entry is still named "RollOver" or
 * "Ground Quad".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

public class Level8 : MonoBehaviour
{
    public string[] missionText;
    public GameObject camera;
    public GameObject player;
    public GameObject sandcube1, sandcube2, sandcube3, onbtn;
    public GameObject[] floor;
    public int size;
    public MissionUI mission;
    public PlacingFloor loadingobjects;
    public SphereCollider mixturecollider;
    public AttachOnCollision_QR2 rope;
    public FlashingController car, mixture, roller;
    public FlashingController[] box;
    int level;

    private void Start()
    {
        level = Preferences.Instance.Level;
        Objective1();
        mixture.SetColorFlash(Color.green, new Color(0, 1, 0, 0));
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
    }

    public void Objective1()
    {
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.CompareTag(mixture.tag))
        {
            mixture.SetColorFlashOFF();
            player = camera.GetComponent<FreeLookCam>().Target.gameObject;
            mission.btnOpenBriefingDontAutoclose(missionText[1]);
            // The listener is added only on success, so every later press of onbtn runs
            // Objective2.
            onbtn.GetComponent<Button>().onClick.AddListener(Objective2);
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 1 Completed", "Objective 1 Completed", 1);
        }
        else
        {
            Invoke("Objective1", 0.1f);
        }
        // Reset to floor.Length on every poll and on success, giving Objective3 one countdown step
        // per floor piece.
        size = floor.Length;

    }
    public void Objective2()
    {
        mission.btnOpenBriefingDontAutoclose(missionText[2]);
        for (int i = 0; i < box.Length; i++)
        {
            // Box renderers start hidden; this reveals every one and flashes it red.
            box[i].GetComponent<MeshRenderer>().enabled = true;
            box[i].SetColorFlash(Color.red, new Color(1, 0, 0, 0));
        }
        ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 2 Completed", "Objective 2 Completed", 1);

    }
    public void Objective3()
    {
        // Each revealed piece counts down once: with 4 floors, the fourth call reaches 0 and moves
        // on to the roller.
        size--;
        if (size <= 0)
        {
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            roller.SetColorFlash(Color.green, new Color(0, 1, 0, 0));
            CheckRoller();
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 3 Completed", "Objective 3 Completed", 1);
        }
    }

    public void CheckFloor()
    {
        // Pairs box[i] with floor[i], so floor needs at least box.Length entries; a box disappears
        // once its floor piece is visible.
        for (int i = 0; i < box.Length; i++)
        {
            if (floor[i].GetComponent<MeshRenderer>().enabled == true)
            {
                box[i].SetColorFlashOFF();
                box[i].gameObject.SetActive(false);
            }
        }
    }
    public void CheckRoller()
    {
        // Retries every 0.1 s until the camera follows an object tagged RoadRoller.
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.CompareTag("RoadRoller"))
        {
            roller.SetColorFlashOFF();
            player = camera.GetComponent<FreeLookCam>().Target.gameObject;
        }
        else
        {
            Invoke("CheckRoller", 0.1f);
        }
    }

    public void Objective4()
    {
        for (int i = 0; i < floor.Length; i++)
        {
            // Any piece still carrying one of these names blocks completion; Roller renames pieces
            // to finalground as it rolls over them.
            if (floor[i].name == "RollOver" || floor[i].name == "Ground Quad")
                return;
        }
        mission.btnOpenBriefingDontAutoclose(missionText[4]);
        // A tween to the current scale gives a 3-second delay before LevelComplete.
        transform.DOScale(transform.localScale, 3).OnComplete(delegate {
            FindObjectOfType<GameManager>().LevelComplete();
        });
        ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 4 Completed", "Objective 4 Completed", 1);
    }
}
