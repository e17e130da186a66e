/*
 * Runs a pipe-laying level as a chain of objectives polled with Invoke. Objective1 waits until the
 * camera follows a Vehicle-layer object, records it as player and enables this object's trigger;
 * entering that trigger with a matching tag runs Objective2, which flashes the crane and starts
 * Objective3. Once the crane is followed, Objective4 polls every 0.5 s to highlight the drop box
 * for the picked pipe. PlacingPipes calls Objective5 when a pipe arrives; it snaps the pipe into
 * place, sets its flag in p and ends the level once all three flags are set.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class Level6 : MonoBehaviour
{
    public string[] missionText;
    public GameObject camera;
    public GameObject player;
    public MissionUI mission;
    public PlacingPipes loadingobjects;
    public BoxCollider loadercollider;
    public AttachOnCollision_QR2 rope;
    public FlashingController car, mobilecrane, loader;
    public FlashingController[] arrows, pipes, pipespos, box;
    int level;

    private void Start()
    {
        // Read once and built into every logged event label, e.g. level 6 gives "Level 6".
        level = Preferences.Instance.Level;
        Objective1();
        loader.SetColorFlash(Color.green, new Color(0, 1, 0, 0));
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
    }

    public void Objective1()
    {
        // Polls every 0.1 s through Invoke by name until the camera's target is on the Vehicle
        // layer; the string must match the method name.
        if (camera.GetComponent<FreeLookCam>().Target.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            loader.SetColorFlashOFF();
            player = camera.GetComponent<FreeLookCam>().Target.gameObject;
            // Enabling the trigger only here means OnTriggerEnter cannot run before player has
            // been set.
            GetComponent<BoxCollider>().enabled = true;
            mission.btnOpenBriefingDontAutoclose(missionText[1]);
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetColorFlash(Color.green, Color.white);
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
            for (int i = 0; i < pipespos.Length; i++)
            {
                pipes[i].SetColorFlash(Color.green, Color.red);
            }
            // Starts Objective4's own 0.5 s polling loop.
            Objective4();
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 3 Completed", "Objective 3 Completed", 1);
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
            // The picked pipe's name is read as a 1-based index: a pipe named "2" lights box[1],
            // and a non-numeric name throws FormatException.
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
        // Reschedules itself every 0.5 s with no stop condition, so the log calls below repeat on
        // each tick while their conditions hold.
        Invoke("Objective4", 0.5f);
        if (AttachOnCollision_QR2.Picked)
        {
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 4 Pipe Picked", "Objective 4 Not Completed", 1);
        }
        if (!player.CompareTag("Moblie Crane"))
        {
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 4 Wrong Vehicle", "Objective 4 Not Completed", 1);
        }
    }

    public void Objective5(GameObject pipe)
    {
        if (AttachOnCollision_QR2.Picked)
        {
            rope.Detach();
        }
        // Pipe and slot are chosen from the picked pipe's name, not the argument; the rope is
        // detached first only when something is held.
        PlacePipes(pipes[int.Parse(rope.picked.name) - 1].gameObject, pipespos[int.Parse(rope.picked.name) - 1].gameObject);
        p[int.Parse(rope.picked.name) - 1] = true;
        for (int i = 0; i < pipespos.Length; i++)
        {
            box[i].SetColorOFF();
            box[i].gameObject.SetActive(false);
        }
        if (p[0] && p[1] && p[2])
        {
            // Tweening to the current scale changes nothing and acts as a 2-second delay before
            // LevelComplete.
            transform.DOScale(transform.localScale, 2).OnComplete(delegate {
                FindObjectOfType<GameManager>().LevelComplete();
            });
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 4 All Pipes placed", "Objective 4 Completed", 1);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Removing the Rigidbody and MeshCollider keeps physics from moving the pipe while the
    /// 1-second move, rotate and scale tweens run; its tag is then cleared.
    /// </summary>
    private void PlacePipes(GameObject pipe, GameObject destination)
    {
        Destroy(pipe.GetComponent<Rigidbody>());
        Destroy(pipe.GetComponent<MeshCollider>());
        pipe.transform.DOMove(destination.transform.position, 1f);
        pipe.transform.DORotate(destination.transform.eulerAngles, 1f);
        pipe.transform.DOScale(1, 1);
        pipe.tag = "Untagged";
    }

    /// <summary>
    /// One flag per pipe, indexed by the pipe's name minus one; all three must be set to finish.
    /// </summary>
    bool[] p = new bool[3];

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            // Only the vehicle recorded in Objective1 counts; disabling the trigger afterwards
            // makes Objective2 run once.
            if (player.CompareTag(other.tag))
            {
                Objective2();
                GetComponent<BoxCollider>().enabled = false;
                ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective2 Completed", "Objective2 Completed", 1);
            }
        }
    }
}
