/*
 * Runs a slip-placing level as a chain of objectives polled with Invoke. Objective1 waits for the
 * camera to follow a Vehicle-layer object, stores it as player and enables this object's trigger;
 * driving that vehicle in calls Objective2, which flashes the crane and starts polling Objective3.
 * Once the crane is followed, Objective4 polls every 0.5 s to show the box for the picked piece.
 * PlacingFloor calls Objective5 on arrival; it flies the piece onto its box, sets its flag in p
 * and ends the level when all three flags are set.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class Level7 : MonoBehaviour
{
    public string[] missionText;
    public GameObject camera;
    public GameObject player;
    public MissionUI mission;
    public PlacingFloor loadingobjects;
    public BoxCollider loadercollider;
    public AttachOnCollision_QR2 rope;
    public FlashingController car, mobilecrane, loader;
    public FlashingController[] arrows, pipes, box;
    int level;

    private void Start()
    {
        level = Preferences.Instance.Level;
        Objective1();
        loader.SetColorFlash(Color.green, new Color(0, 1, 0, 0));
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
    }

    public void Objective1()
    {
        // Retries every 0.1 s through Invoke by name until the camera's target is on the Vehicle
        // layer.
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            loader.SetColorFlashOFF();
            player = camera.GetComponent<FreeLookCam>().Target.gameObject;
            // The trigger is enabled only after player is stored, since OnTriggerEnter compares
            // against it.
            GetComponent<BoxCollider>().enabled = true;
            mission.btnOpenBriefingDontAutoclose(missionText[1]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlash(Color.green, Color.white);
            }
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective1 Completed", "Objective1 Completed", 1);
        }
        else
        {
            Invoke("Objective1", 0.1f);
        }
    }

    public void Objective2()
    {
        mission.btnOpenBriefingDontAutoclose(missionText[2]);
        mobilecrane.SetColorFlash(Color.green, new Color(0, 1, 0, 0));
        Objective3();
    }

    public void Objective3()
    {
        player = camera.GetComponent<FreeLookCam>().Target.gameObject;
        // The tag must match "Moblie Crane" exactly as spelled.
        if (player.CompareTag("Moblie Crane"))
        {
            Destroy(loadercollider);
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            mobilecrane.SetColorFlashOFF();
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlashOFF();
            }
            // Lights one pipe per box entry, so pipes needs at least box.Length elements.
            for (int i = 0; i < box.Length; i++)
            {
                pipes[i].SetColorFlash(Color.green, Color.red);
            }
            Objective4();
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective3 Completed", "Objective3 Completed", 1);
        }
        else
        {
            Invoke("Objective3", 0.1f);
        }
    }

    public void Objective4()
    {
        if (AttachOnCollision_QR2.Picked)
        {
            for (int i = 0; i < box.Length; i++)
            {
                box[i].SetColorOFF();
                box[i].gameObject.SetActive(false);
            }
            // The picked piece's name is read as a 1-based index: "3" selects box[2], and a
            // non-numeric name throws FormatException.
            box[int.Parse(rope.picked.name) - 1].gameObject.SetActive(true);
            box[int.Parse(rope.picked.name) - 1].SetColorFlash(Color.green, Color.red);
        }
        player = camera.GetComponent<FreeLookCam>().Target.gameObject;
        if (!player.CompareTag("Moblie Crane"))
        {
            for (int i = 0; i < box.Length; i++)
            {
                box[i].SetColorOFF();
                box[i].gameObject.SetActive(false);
            }
        }
        // Reschedules every 0.5 s with no stop condition, so the log calls below repeat on each
        // tick while their conditions hold.
        Invoke("Objective4", 0.5f);
        if (AttachOnCollision_QR2.Picked)
        {
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective4 Pipe Picked", "Objective4 Not Completed", 1);
        }
        if (!player.CompareTag("Moblie Crane"))
        {
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective4 Wrong Vehicle", "Objective4 Not Completed", 1);
        }
    }

    public void Objective5(GameObject pipe)
    {
        if (AttachOnCollision_QR2.Picked)
        {
            rope.Detach();
        }
        // Each piece goes to the box with the same index, taking that box's rotation, scale and
        // position; the box itself is then hidden by the loop below.
        PlacePipes(pipes[int.Parse(rope.picked.name) - 1].gameObject, box[int.Parse(rope.picked.name) - 1].gameObject);
        p[int.Parse(rope.picked.name) - 1] = true;

        for (int i = 0; i < box.Length; i++)
        {
            box[i].SetColorOFF();
            box[i].gameObject.SetActive(false);
        }
        if (p[0] && p[1] && p[2])
        {
            // A tween to the current scale changes nothing and serves as a 3-second delay before
            // LevelComplete.
            transform.DOScale(transform.localScale, 3).OnComplete(delegate {
                FindObjectOfType<GameManager>().LevelComplete();
            });
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective4 All Slips placed", "Objective4 Completed", 1);
        }
        else
        {
            return;
        }
    }

    private void PlacePipes(GameObject pipe, GameObject destination)
    {
        // The tag and Rigidbody are removed before tweening so physics does not move the piece. It
        // rotates for 1 s, then bounces to the box's scale while moving onto it for 1 s.
        pipe.tag = "Untagged";
        Destroy(pipe.GetComponent<Rigidbody>());
        pipe.transform.DORotate(destination.transform.eulerAngles, 1).OnComplete(delegate
        {
            pipe.transform.DOScale(destination.transform.localScale, 1).SetEase(Ease.OutBounce);
            pipe.transform.DOMove(destination.transform.position, 1f);
        });
    }

    /// <summary>
    /// One flag per piece, indexed by name minus one; completion needs all three.
    /// </summary>
    bool[] p = new bool[3];

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            // Only the stored player's tag counts; the trigger is then disabled so Objective2 runs
            // once.
            if (player.CompareTag(other.tag))
            {
                Objective2();
                GetComponent<BoxCollider>().enabled = false;
                ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective2 Completed", "Objective2 Completed", 1);
            }
        }
    }
}
