/*
 * Runs a crane level in stages. Objective1 polls the camera's follow target until a crane is
 * chosen, then makes the pillars flash and starts Objective2, which keeps lighting the destination
 * marker of whichever pillar the rope holds. When a drop area hands a pillar to Objective4,
 * PlaceWalls strips its physics and tweens it onto its marker, then PlacePillars sends each child
 * to the next free slot in pillarspos. size counts the pillars still to place, and pillarsplaced
 * is the running slot index shared by all pillars. When size reaches zero, the level completes
 * after a timer tween.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using DG.Tweening;
using DG;

public class Level11 : MonoBehaviour
{
    public string[] missionText;
    public GameObject player;
	public GameObject redArrow;
	public GameObject greenArrow;
	public GameObject blueArrow;
    public GameObject outline;
    public int size;
    public MissionUI mission;
    public AttachOnCollision_QR2 rope;
    public GameObject camera;
    public DropWalls dropwalls;
    public Transform[] pillarspos;
    public int pillarsplaced;
    public FlashingController crane;
    public FlashingController[] pillars, pillarsdestination;
    public Transform pillarparent;
    int level;
    private float delay;
    private Vector3 zero = Vector3.zero;


    // Start is called before the first frame update
    void Start()
    {
        level = Preferences.Instance.Level;
        Objective1();
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
        // size starts at the pillar count and PlaceWalls lowers it by one per drop, so Objective4
        // ends the level when it reaches zero.
        size = pillars.Length;        

        crane.SetColorFlash(Color.blue, Color.green);
    }    

    // Checks the selection of the crane
    public void Objective1()
    {
        // player is overwritten on every poll with the current camera target, whatever it is.
        player = camera.GetComponent<FreeLookCam>().Target.gameObject;

        if (camera.GetComponent<FreeLookCam>().Target.CompareTag("Crane"))
        {
            crane.SetColorFlashOFF();
            mission.btnOpenBriefingDontAutoclose(missionText[1]);
            for (int i = 0; i < pillars.Length; i++)
            {
                pillars[i].GetComponent<FlashingController>().SetColorFlash(Color.red, Color.blue);
            }
            Objective2();
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 1 Completed", "Objective 1 Completed");

        }
        else
        {
            // Invoke by method name retries every 0.1 s until the camera targets a crane-tagged
            // object, so Objective2 starts only once.
            Invoke("Objective1", 0.1f);
        }        
    }

    // Checks if the concrete pillar is selected
    public void Objective2()
    {
        // Picked is a static flag on the rope type, so it is shared by every rope instance.
        if (AttachOnCollision_QR2.Picked == true)
        {
            for (int j = 0; j < pillarsdestination.Length; j++)
            {
                pillarsdestination[j].gameObject.SetActive(false);
            }
            // The picked pillar's name must parse as an integer index into pillarsdestination; for
            // example, name "2" hides all markers and shows only pillarsdestination[2].
            int no = int.Parse(rope.picked.name);
            pillarsdestination[no].gameObject.SetActive(true);
            pillarsdestination[no].SetColorFlash(Color.red, Color.green);

        }
        // Rescheduled on every call, picked or not, so the shown marker follows the held pillar
        // every 0.5 s for the rest of the level.
        Invoke("Objective2", 0.5f);
    }


    public void Objective3()
    {
       

    }

    public void Objective4(GameObject wallattached)
    {
        // Releases the rope only while something is still held; placement below runs either way.
        if (AttachOnCollision_QR2.Picked == true)
        {
            rope.Detach();
        }

        {
            
            print("Pillar:" + wallattached.name);
            // Tweens the pillar to a uniform scale of 1 over 0.25 s.
            wallattached.transform.DOScale(1, 0.25f);
            PlaceWalls(wallattached);
            // PlaceWalls has already lowered size, so this is true on the last pillar's drop.
            if (size == 0)
            {
                mission.btnOpenBriefingDontAutoclose(missionText[2]);

                // Scaling to the current scale changes nothing; the tween only serves as a timer
                // of delay + 2 seconds before completing the level, so the last pillar's child
                // animations can finish. delay is this pillar's, as PlacePillars will lay it out.
                delay = wallattached.transform.childCount * 0.25f;
                transform.DOScale(transform.localScale, delay + 2).OnComplete(() =>
                {
                    FindObjectOfType<GameManager>().LevelComplete();
                });
                ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective  2 Completed", "Objective 2 Completed");
            }
            // Logged on every placement with the number of pillars placed so far.
            ZalrefenSdk.Instance.LogEvent("Level " + level, "Objective 2 Pillars Placed: " + (pillars.Length - size), "Objective 2 Not Completed");
        }


    }
    void PlaceWalls(GameObject pillar)
    {
        // The same parsed name picks both the marker and the pillar's own FlashingController, so
        // pillars and pillarsdestination must share indices.
        pillarsdestination[int.Parse(pillar.name)].SetColorFlashOFF();
        pillars[int.Parse(pillar.name)].SetColorFlashOFF();
        BoxCollider[] boxColliders = pillar.GetComponents<BoxCollider>();
        // With the Rigidbody and every BoxCollider removed, the pillar is moved only by the tweens
        // below and cannot enter a drop trigger again.
        Destroy(pillar.GetComponent<Rigidbody>());
        for (int i = 0; i < boxColliders.Length; i++)
        {
            Destroy(boxColliders[i]);
        }
        
        pillar.transform.DORotate(zero, 0.5f).SetEase(Ease.Linear);
        // PlacePillars waits for this 0.5 s move to finish, so the children spread out only after
        // the pillar reaches its marker.
        pillar.transform.DOMove(pillarsdestination[int.Parse(pillar.name)].transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            PlacePillars(pillar.transform);
        });
        pillar.tag = "Untagged";

        // Lowered right away rather than when the tween ends, so Objective4 sees the new count on
        // the same call.
        size -= 1;
    }
    void PlacePillars(Transform pillar)
    {
        // Each child starts 0.25 s after the previous one, e.g. three children start at 0.25, 0.5
        // and 0.75 s.
        delay = 0;
        for (int i = 0; i < pillar.childCount; i++)
        {
            delay += 0.25f;
            Place(pillar.GetChild(i).transform, delay, pillarsplaced);
            // pillarsplaced is never reset, so pillarspos needs one entry for every child of every
            // pillar; two pillars with three children each use slots 0 to 5.
            pillarsplaced += 1;
        }
    }

    /// <summary>
    /// Rotation, move and scale share one start delay but last 0.5, 0.6 and 0.7 s, so a child
    /// settles its scale last.
    /// </summary>
    void Place(Transform pil, float delay, int no)
    {
        pil.DORotate(pillarspos[no].eulerAngles, 0.5f).SetDelay(delay).SetEase(Ease.Linear);
        pil.DOMove(pillarspos[no].position, 0.6f).SetDelay(delay).SetEase(Ease.Linear);
        pil.DOScale(pillarspos[no].localScale, 0.7f).SetDelay(delay).SetEase(Ease.Linear);
    }

}
