/*
 * Runs a wall-moving level as polling steps driven by whichever object the free-look camera
 * follows. Start waits for the mobile crane; once it is driven, the walls flash and the next wait
 * is for a crane, which removes the loader's collider. LoadingWalls calls Objective4 for each wall
 * it places, and when its count reaches the number of walls, this trigger turns on and the loader
 * step begins. A loader entering the trigger activates the DropWalls area, whose own trigger ends
 * the level.
 */
using UnityEngine;
using DG.Tweening;

public class Level10 : MonoBehaviour
{
    public string[] missionText;    
    public GameObject player;
    public GameObject redArrow, greenArrow, blueArrow;
    public GameObject crane;
    public GameObject outline;
    public GameObject checkraycasting;
    public GameObject[] walls;
    public GameObject[] wallspos;
    public GameObject[] arrows;
    public int size;
    public MissionUI mission;
    public LoadingWalls loadingobjects;
    public BoxCollider loaderCollider;
    public AttachOnCollision_QR2 rope;
    public GameObject camera;
    public DropWalls dropwalls;
    public FlashingController mobilecrane, loader, tailer;

    int level;
    private void Start()
    {
        level = Preferences.Instance.Level;
        Objective1();
        mission.btnOpenBriefingDontAutoclose(missionText[0]);
        size = walls.Length;
        mobilecrane.SetColorFlash(Color.blue, Color.green);
    }
    public void Objective1()
    {
        player = camera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().Target.gameObject;
        // The tag is matched exactly as spelled here, so it must equal the tag set on the mobile
        // crane object.
        if (camera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().Target.CompareTag("Moblie Crane"))
        {
            mobilecrane.SetColorFlashOFF();
            tailer.SetColor(Color.red);
            mission.btnOpenBriefingDontAutoclose(missionText[1]);
            for (int i = 0; i < walls.Length; i++)
            {
                walls[i].GetComponent<FlashingController>().SetColorFlash(Color.red, Color.blue);
            }
            // Objective3 is called directly here, while Objective2 only starts from the tween in
            // Objective4.
            Objective3();
            ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective1 Completed", "Objective1 Completed", 1);
        }
        else
            Invoke(nameof(Objective1), 0.1f);
    }
    
    public void Objective2()
    {
        player = camera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().Target.gameObject;
        if (player.CompareTag("Loader"))
        {
            mission.btnOpenBriefingDontAutoclose(missionText[3]);
            // The loop runs over walls.Length but indexes arrows, so arrows needs at least as many
            // entries as walls.
            for (int i = 0; i < walls.Length; i++)
            {
                arrows[i].SetActive(true);
            }
            CheckWallsDroped();
            ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective2 Completed", "Objective2 Completed", 1);
        }
        else
            Invoke(nameof(Objective2), 0.5f);
    }
    public void Objective3()
    {
        player = camera.GetComponent<UnityStandardAssets.Cameras.FreeLookCam>().Target.gameObject;
        if (player.CompareTag("Crane"))
        {            
            mission.btnOpenBriefingDontAutoclose(missionText[2]);
            Destroy(loaderCollider);
            ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective3 Completed", "Objective3 Completed", 1);
        }
        else
            Invoke(nameof(Objective3), 0.5f);
    }
    public void Objective4()
    {
       
        // This check does not retry and runs again only when LoadingWalls places another wall;
        // with 3 walls, the third placement brings walls to 3 and passes.
        if (loadingobjects.walls >= walls.Length)
        {
            Destroy(checkraycasting.GetComponent<RaycastChecking>());
            tailer.SetColorOFF();
            // Tweening to the current scale acts as a 1.5 second delay before the trigger turns
            // on.
            transform.DOScale(transform.localScale, 1.5f).OnComplete(() => 
            {GetComponent<BoxCollider>().enabled = true; mission.btnOpenBriefingDontAutoclose(missionText[2]); Objective2();
            });
        }
    }
    public void CheckWallsDroped()
    {
        // Polls every 0.5 s while the count holds at walls.Length; a wall leaving the area lowers
        // the count through LoadingWalls.OnTriggerExit and leads to GameOver after 4 seconds.
        if(loadingobjects.walls < walls.Length)
        {
            mission.btnOpenBriefingDontAutoclose("Walls Droped at Wrong place. Game Over!");
            transform.DOScale(transform.localScale, 4).OnComplete(() => 
            {FindObjectOfType<GameManager>().GameOver(); });
            ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective4 Droped at Wrong Place", "Objective4 Not Completed", 1);
        }
        else
            Invoke(nameof(CheckWallsDroped), 0.5f);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Loader"))
        {
            dropwalls.gameObject.SetActive(true);
            mission.btnOpenBriefingDontAutoclose(missionText[4]);
            // Switched off so the loader's arrival is handled once.
            GetComponent<BoxCollider>().enabled = false;
            ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Loader at Area", "Objective4 Not Completed", 1);
        }
    }
    public void PlacedWall()
    {
        ZalrefenSdk.Instance.LogEvent("Level " + level.ToString(), "Objective4 Completed", "Objective4 Completed", 1);
    }
}
