using System.Linq;
using UnityEngine;

// A gameplay scene with one level's objects, and the player's and the physics' part in it.
public abstract class LevelTest : GameTest
{
    protected readonly GameplayScene scene;
    protected GameObject level;

    protected LevelTest() => scene = new GameplayScene();

    protected bool Completed => scene.GameManager.pnLevelComplete.activeInHierarchy;
    protected bool Over => scene.GameManager.pnGameOver.activeInHierarchy;
    protected string Briefing => scene.Mission.txtBriefing.text;

    // The chosen level's script, with its briefings ("B0", "B1"...), camera and briefing panel.
    protected T Level<T>(int number) where T : MonoBehaviour, new()
    {
        Preferences.Instance.Level = number;
        level = scene.Levels[number - 1];
        level.AddComponent<BoxCollider>().enabled = false;
        dynamic script = level.AddComponent<T>();
        script.missionText = Enumerable.Range(0, 6).Select(i => "B" + i).ToArray();
        script.camera = scene.Rig.gameObject;
        script.mission = scene.Mission;
        return script;
    }

    protected FlashingController Flash(string name, string tag = "Untagged") =>
        Scenes.Solid(name, level, level.transform.position, tag).AddComponent<FlashingController>();

    protected FlashingController[] Flashes(int count, string tag = "Untagged", int first = 1) =>
        Enumerable.Range(first, count).Select(i => Flash(i.ToString(), tag)).ToArray();

    protected FlashingController Vehicle(string tag, float bearing, bool crane = false) =>
        scene.Vehicle(tag, tag, bearing, crane).gameObject.AddComponent<FlashingController>();

    // The crane's hook, on the Ignore Raycast layer, picking objects tagged "Pickable".
    protected AttachOnCollision_QR2 Hook()
    {
        var hook = Scenes.Add<AttachOnCollision_QR2>("Hook", level, new Vector3(0, -90, 0));
        hook.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        hook.tagToAttach = "Pickable";
        hook.btnDrop = Scenes.Add<UnityEngine.UI.Button>("Drop", scene.GameManager.pnGamePlay).gameObject;
        hook.AttachObjectPosition = Scenes.Make("Site", level);
        hook.ropend = Scenes.Make("Rope End", level);
        hook.ropend.AddComponent<Rigidbody>();
        return hook;
    }

    protected void Start()
    {
        scene.Load();
        Run(0.1f);
    }

    // The player takes the vehicle over, and the level's polling sees it.
    protected void Take(Component vehicle)
    {
        vehicle.GetComponent<Touch>().ChangeCar();
        Run(0.6f);
    }

    protected static void Enter(Component area, Component other) => GameplayScene.Enter(area.gameObject, other.gameObject);
}
