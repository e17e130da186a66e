/*
 * Runs a pour-and-roll floor level. After a 5-second timer, Objective1 polls until the camera
 * follows the Mixture, then shows the floors and red markers and starts Objective2. Objective2
 * polls every 0.5 s until every floor's y scale reaches maxscale. Objective3 then polls for the
 * RoadRoller, flattens the floors and renames their first children. MakeFloor calls Objective4
 * after each conversion, and the level completes once every first child is named final.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class Level9 : MonoBehaviour
{
    public string[] missionText;
    public GameObject camera;
    public GameObject[] floors, floorspos;
    public int size;
    public MissionUI mission;
    public PlacingFloor loadingobjects;
    public BoxCollider loaderCollider;
    public AttachOnCollision_QR2 rope;
    public FlashingController mixture, roller;
    /// <summary>
    /// Recounted from zero by Objective2 and Objective4 on each call.
    /// </summary>
    int total = 0;
    int level;
    public float maxscale;

    private void Start()
    {
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
        size = floors.Length;
        level = Preferences.Instance.Level;
        // Tweening to the current scale is a 5-second timer before the second briefing and the
        // mixture check begin.
        transform.DOScale(transform.localScale, 5).OnComplete(delegate {
            mission.btnOpenBriefingDontAutoclose(missionText[1]);
            mixture.SetColorFlash(Color.red, Color.green);
            Objective1();
        });
    }

    public void Objective1()
    {
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.CompareTag("Mixture"))
        {
            mixture.SetColorFlashOFF();
            // Objective2 starts its 0.5 s polling here, before the floors and markers below are
            // activated.
            Objective2();
            for (int i = 0; i < floors.Length; i++)
            {
                floorspos[i].SetActive(true);
                floorspos[i].GetComponent<FlashingController>().SetColor(Color.red);
                floors[i].SetActive(true);
            }
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 1 Completed", "Objective 1 Completed", 1);
        }
        else
        {
            Invoke("Objective1", 0.1f);
        }
    }

    public void Objective2()
    {
        total = 0;
        for (int i = 0; i < floors.Length; i++)
        {
            // A floor counts once its y scale reaches maxscale, and its marker is then hidden; all
            // floors must count in the same pass.
            if (floors[i].transform.localScale.y >= maxscale)
            {
                floorspos[i].GetComponent<FlashingController>().SetColorOFF();
                floorspos[i].SetActive(false);
                total++;
            }
        }
        if (total >= floors.Length)
        {
            mission.btnOpenBriefingDontAutoclose(missionText[2]);
            Objective3();
            roller.SetColorFlash(Color.red, Color.green);
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 2 Completed", "Objective 2 Completed", 1);
        }
        else
        {
            Invoke("Objective2", 0.5f);
        }
    }

    public void Objective3()
    {
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.CompareTag("RoadRoller"))
        {
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            roller.SetColorFlashOFF();
            for (int i = 0; i < floors.Length; i++)
            {
                floorspos[i].GetComponent<FlashingController>().SetColorOFF();
                floorspos[i].SetActive(false);
                // Pieces already finalised keep their name; every other first child is renamed, so
                // Objective4 does not count it.
                if (floors[i].transform.GetChild(0).name != final)
                {
                    floors[i].transform.GetChild(0).name = "MakeFloor";
                }
                // Each floor's y scale is set to 0.5, whatever it reached before.
                Vector3 scale = floors[i].transform.localScale;
                scale.y = 0.5f;
                floors[i].transform.localScale = scale;
            }
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 3 Completed", "Objective 3 Completed", 1);
        }
        else
        {
            Invoke("Objective3", 0.5f);
        }
    }

    /// <summary>
    /// Called from MakeFloor after each conversion; has no retry and completes only when every
    /// floor's first child is named final.
    /// </summary>
    public void Objective4()
    {
        total = 0;
        for (int i = 0; i < floors.Length; i++)
        {
            if (floors[i].transform.GetChild(0).name == final)
            {
                total++;
            }
        }
        if (total >= floors.Length)
        {
            mission.btnOpenBriefingDontAutoclose(missionText[4]);
            transform.DOScale(transform.localScale, 3).OnComplete(delegate
            {
                FindObjectOfType<GameManager>().LevelComplete();
            });
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 4 Completed", "Objective 4 Completed", 1);
        }
    }

    /// <summary>
    /// Must equal the literal name MakeFloor assigns, or Objective4 never completes.
    /// </summary>
    string final = "finalground";

    public void FloorPosDisbale()
    {

    }
}
