/*
 * Runs a crane level for walls. It polls the camera until a crane is selected, then makes the
 * walls flash and polls every 0.5 s to show the slot matching the held wall. Wall names are
 * 1-based, so name "1" maps to wallspos[0]. When a drop area reports a wall, Objective4 detaches
 * the rope and PlaceWalls tweens the wall onto its slot. After the last wall, a 2 s timer tween
 * completes the level.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using DG.Tweening;
using DG;

public class Level12 : MonoBehaviour
{
    public string[] missionText;
    public GameObject[] walls;
    public GameObject[] wallspos;
	public GameObject[] arrows;
    public int size;
    public MissionUI mission;
    public AttachOnCollision_QR2 rope;
    public GameObject camera;
    public DropWalls dropwalls;
    public FlashingController crane;
    // Start is called before the first frame update
    void Start()
    {
        Objective1();
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
        // size counts walls left to place; PlaceWalls lowers it and Objective4 checks it for zero.
        size = walls.Length;        
        crane.SetColorFlash(Color.blue, Color.green);
    }    

    // Checks the selection of the crane
    public void Objective1()
    {
        if (camera.GetComponent<FreeLookCam>().Target.CompareTag("Crane"))
        {
            crane.SetColorFlashOFF();
            mission.btnOpenBriefingDontAutoclose(missionText[2]);
            for (int i = 0; i < walls.Length; i++)
            {
                walls[i].GetComponent<FlashingController>().SetColorFlash(Color.red, Color.blue);
            }
            Objective2();
        }
        else
        {
            // Retries every 0.1 s until the camera target is tagged "Crane".
            Invoke("Objective1", 0.1f);
        }        
    }

    // Checks if the wall is selected
    public void Objective2()
    {
        if (AttachOnCollision_QR2.Picked == true)
        {
            for (int j = 0; j < wallspos.Length; j++)
            {
                wallspos[j].SetActive(false);
            }
            // Subtracting 1 converts the 1-based wall name into an array index; a wall named "3"
            // shows wallspos[2].
            int no = int.Parse(rope.picked.name) - 1;
            wallspos[no].SetActive(true);
            wallspos[no].GetComponent<FlashingController>().SetColorFlash( Color.red, Color.green);
            print("Pillar:" + rope.picked.name);
        }
        // Always rescheduled, so this poll keeps running for the whole level.
        Invoke("Objective2", 0.5f);
    }


    public void Objective3()
    {
       

    }

    public void Objective4(GameObject wallattached)
    {
        if (AttachOnCollision_QR2.Picked == true)
        {
            rope.Detach();
        }

        {
            print("wall:" + wallattached.name);
            // The slot is found by the same 1-based name, so walls and wallspos must be numbered
            // to match.
            PlaceWalls(wallattached, wallspos[int.Parse(wallattached.name) - 1]);
            if (size == 0)
            {
                // Scaling to the current scale changes nothing; the tween only delays completion
                // by 2 s.
                transform.DOScale(transform.localScale, 2).OnComplete(() =>
                {
                    FindObjectOfType<GameManager>().LevelComplete();
                });
            }
            else
            {

            }
        }


    }
    void PlaceWalls(GameObject wall, GameObject wallpos)
    {
        wallspos[int.Parse(wall.name) - 1].GetComponent<FlashingController>().SetColorFlashOFF();
        // The slot's own BoxCollider is removed as well as the wall's, once the wall is assigned
        // to it.
        Destroy(wallspos[int.Parse(wall.name) - 1].GetComponent<BoxCollider>());
        Destroy(wall.GetComponent<Rigidbody>());
        Destroy(wall.GetComponent<BoxCollider>());

        // Position, rotation and scale all tween over 1 s, so the wall takes on the slot's full
        // transform.
        wall.transform.DOMove(wallpos.transform.position, 1f);
        wall.transform.DORotate(wallpos.transform.eulerAngles, 1f);
        wall.transform.DOScale(wallpos.transform.localScale, 1f);
        wall.tag = "Untagged";

        size -= 1;
    }
}
