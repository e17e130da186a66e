// The objects that the game's scenes hold, made and joined as the scenes would join them, with
// the player's touches and buttons. Only what the scripts look up or are given is made; art is a
// blank placeholder (a white renderer).
using System.Collections.Generic;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

public static class Scenes
{
    public static GameObject Make(string name, GameObject parent, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent ? parent.transform : null);
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.position = position;
        return go;
    }

    public static T Add<T>(string name, GameObject parent, Vector3 position = default) where T : Component, new() =>
        Make(name, parent, position).AddComponent<T>();

    // A shape that can be seen and touched or hit: a renderer and a box collider.
    public static GameObject Solid(string name, GameObject parent, Vector3 position, string tag = "Untagged")
    {
        var go = Make(name, parent, position);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>();
        go.tag = tag;
        return go;
    }

    // The main menu's level selection: one button a level, each with its lock.
    public static LevelSelection MainMenu(GameObject root)
    {
        var selection = Add<LevelSelection>("Level Selection", root);
        selection.pleaseWait = Make("Please Wait", root);
        selection.mainMenu = Make("Main Menu", root);
        selection.levelSelection = selection.gameObject;
        selection.lockSprite = new Sprite { name = "lock" };
        selection.multipleLockSprite = Enumerable.Range(1, 12).Select(i => new Sprite { name = "lock " + i }).ToArray();
        selection.levels = Enumerable.Range(1, 12).Select(i =>
        {
            var button = Add<Button>("Level " + i, selection.gameObject);
            Add<Image>("lock", button.gameObject);
            button.onClick.AddListener(() => selection.btnSelectLevel(i));
            return button;
        }).ToArray();
        return selection;
    }
}

// The gameplay scene: the level flow's panels, the twelve levels (off until LevelManager turns the
// chosen one on), the camera rig that follows the driven vehicle, the vehicles and the briefing.
public class GameplayScene
{
    public readonly GameObject Root = new GameObject("Gameplay");
    public readonly GameObject[] Levels;
    public readonly GameManager GameManager;
    public readonly FreeLookCam Rig;
    public readonly CameraTouch CameraTouch;
    public readonly MissionUI Mission;
    public readonly List<Touch> Vehicles = new List<Touch>();
    public CraneControl_QR2 Crane;

    public GameplayScene()
    {
        Root.SetActive(false);
        Levels = Enumerable.Range(1, 12).Select(i => Scenes.Make("Level " + i, Root, new Vector3(0, -100, 0))).ToArray();
        GameManager = Scenes.Add<GameManager>("Game Manager", Root);
        GameManager.levelManager = Scenes.Add<LevelManager>("Level Manager", Root);
        GameManager.levelManager.Levels = Levels;
        GameManager.pnGamePlay = Scenes.Make("Gameplay Panel", Root);
        GameManager.pnLevelComplete = Panel("Level Complete Panel");
        GameManager.pnGameOver = Panel("Game Over Panel");
        GameManager.pnPause = Panel("Pause Panel");
        GameManager.nextButton = Scenes.Make("Next", GameManager.pnLevelComplete);
        GameManager.pnPleaseWait = Scenes.Make("Please Wait", Root);
        GameManager.blacksreen = Scenes.Add<Image>("Black Screen", Root).gameObject;
        GameManager.blacksreen.GetComponent<Image>().color = new Color(0, 0, 0);
        GameManager.pause = Scenes.Add<Slider>("Pause Slider", GameManager.pnPause);
        GameManager.gameover = Scenes.Add<Slider>("Game Over Slider", GameManager.pnGameOver);
        GameManager.levelcomplete = Scenes.Add<Slider>("Level Complete Slider", GameManager.pnLevelComplete);

        Scenes.Add<LeanTouch>("Lean Touch", Root);
        Rig = Scenes.Add<FreeLookCam>("Free Look Camera Rig", Root, new Vector3(0, 1, 0));
        Rig.gameObject.AddComponent<ProtectCameraFromWallClip>();
        Rig.SetTarget(Scenes.Make("Camera Start Point", Root).transform);
        var camera = Scenes.Add<Camera>("Main Camera", Rig.gameObject, new Vector3(0, 1, 0));
        camera.tag = "MainCamera";
        CameraTouch = Rig.gameObject.AddComponent<CameraTouch>();
        CameraTouch.cam = Rig;
        CameraTouch.imgchange = Scenes.Add<Image>("Hold Ring", GameManager.pnGamePlay);
        CameraTouch.imgchange.fillAmount = 0;
        CameraTouch.imgchange.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        Scenes.Add<Image>("Hold Mark", CameraTouch.imgchange.gameObject);
        CameraTouch.tick = new Sprite { name = "tick" };
        CameraTouch.cross = new Sprite { name = "cross" };
        CameraTouch.none = new Sprite { name = "none" };
        CameraTouch.CarControls = Scenes.Make("Car Controls", GameManager.pnGamePlay);
        CameraTouch.audio = Rig.gameObject.AddComponent<AudioSource>();

        Mission = Scenes.Add<MissionUI>("Mission UI", Root);
        Mission.pnBriefing = Scenes.Make("Briefing Panel", GameManager.pnGamePlay);
        Mission.txtBriefing = Scenes.Add<Text>("Briefing", Mission.pnBriefing);
    }

    GameObject Panel(string name)
    {
        var panel = Scenes.Make(name, Root);
        panel.SetActive(false);
        return panel;
    }

    // A vehicle 10 m from the camera at that bearing, with its own controls and outline. With
    // crane set it is the tower crane, driven through CraneControl_QR2 rather than as a car.
    public Touch Vehicle(string name, string tag, float bearing, bool crane = false)
    {
        double angle = bearing * System.Math.PI / 180;
        var vehicle = Scenes.Solid(name, Root, new Vector3((float)System.Math.Sin(angle) * 10, 1, (float)System.Math.Cos(angle) * 10), tag);
        vehicle.layer = LayerMask.NameToLayer("Vehicle");
        vehicle.transform.localScale = new Vector3(3, 3, 3);
        var touch = vehicle.AddComponent<Touch>();
        touch.controls = Scenes.Make(name + " Controls", GameManager.pnGamePlay);
        touch.controls.SetActive(false);
        touch.outline = Scenes.Make(name + " Outline", vehicle);
        touch.cam = Rig;
        if (crane)
            Crane = vehicle.AddComponent<CraneControl_QR2>();
        else
            vehicle.AddComponent<RCC_CarControllerV3>().canControl = false;
        vehicle.AddComponent<Rigidbody>();
        Vehicles.Add(touch);
        return touch;
    }

    // Loads the scene: every vehicle knows the others and the crane, then the objects wake.
    public void Load()
    {
        foreach (var touch in Vehicles)
        {
            touch.vehicles = Vehicles.Select(v => v.GetComponent<RCC_CarControllerV3>()).Where(v => v).ToArray();
            touch.crane = Crane;
        }
        Root.SetActive(true);
    }

    // The player turns the camera to that bearing.
    public void Look(float bearing) => Rig.transform.localEulerAngles = new Vector3(0, bearing, 0);

    // The player turns to the vehicle at that bearing and holds a finger on it, then lifts it.
    public void HoldOn(float bearing, bool overGui = false)
    {
        Look(bearing);
        var finger = LeanTouch.PutDown(new Vector2(640, 360), overGui);
        Engine.Run(0.6f);
        LeanTouch.Lift(finger);
        Engine.Run(0.3f);
    }

    // What the physics would report: other's collider entering the trigger of area.
    public static void Enter(GameObject area, GameObject other) =>
        area.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
}

// Level 1's objects: the car and the pallet jack, the level's area (its own trigger), the cement
// and the loading area that counts it.
public class Level1Scene
{
    public readonly Level1 Level;
    public readonly GameObject Car, PalletJack, Cement, LoadingArea;

    public Level1Scene(GameplayScene scene)
    {
        Car = scene.Vehicle("Car", "Car", 0).gameObject;
        PalletJack = scene.Vehicle("Pallet Jack", "Pallet", 90).gameObject;
        var levelObject = scene.Levels[0];
        levelObject.AddComponent<BoxCollider>();
        Level = levelObject.AddComponent<Level1>();
        Level.missionText = new[]
        {
            "Welcome to the site. Swipe to look around.",
            "Turn the camera to look behind you.",
            "Hold your finger on a vehicle to drive it.",
            "Drive into the marked area.",
            "Hold your finger on the pallet jack.",
            "Load the cement into the flashing area.",
        };
        Level.camera = scene.Rig.gameObject;
        Level.mission = scene.Mission;
        Level.car = Car.AddComponent<FlashingController>();
        Level.pallet = PalletJack.AddComponent<FlashingController>();
        Cement = Scenes.Solid("Cement", levelObject, new Vector3(20, -100, 0));
        Level.cement = Cement.AddComponent<FlashingController>();
        LoadingArea = Scenes.Solid("Loading Area", levelObject, new Vector3(30, -100, 0));
        Level.loadingobjects = LoadingArea.AddComponent<LoadingObjects>();
        Level.loadingobjects.objectName = "Cement";
        Level.droparea = LoadingArea.AddComponent<FlashingController>();
        Level.arrows = new[] { Scenes.Solid("Arrow", levelObject, new Vector3(40, -100, 0)).AddComponent<FlashingController>() };
    }
}
