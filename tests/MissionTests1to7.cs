/*
 * Drives levels 1 to 7 through their missions in a built scene. Each test wires a level
 * component's fields to flashing props and vehicles, calls Start, then switches vehicles with
 * Take, pushes objects into trigger areas with Enter and advances time with Run. Assertions read
 * the level's Briefing, the Completed and Over flags, and how often an analytics line was logged.
 * Level 1 uses a prepared Level1Scene, while the other levels set their fields by hand, so those
 * field names must match the level classes exactly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The missions of levels 1 to 7.
public class MissionTests1to7 : LevelTest
{
    [Fact]
    public void Level1TeachesTheCameraThenLoadsTheCement()
    {
        var l1 = new Level1Scene(scene);
        Preferences.Instance.Level = 1;
        Start();
        Run(6);
        var cameraTouch = scene.CameraTouch;
        Assert.False(cameraTouch.enabled);
        // Six seconds in, the camera touch is still off. Turning to -10 for half a second leaves
        // it off, and only the turn to -110 enables it within 0.2 s.
        scene.Look(-10);
        Run(0.5f);
        Assert.False(cameraTouch.enabled);
        scene.Look(-110);
        Run(0.2f);
        Assert.True(cameraTouch.enabled);

        Take(l1.Car.transform);
        Assert.Equal(l1.Level.missionText[3], Briefing);
        // Entering the level area with the pallet jack keeps missionText[3]. Only the car advances
        // the briefing to index 4, and taking the pallet jack then moves it to 5.
        GameplayScene.Enter(l1.Level.gameObject, l1.PalletJack);
        Assert.Equal(l1.Level.missionText[3], Briefing);
        GameplayScene.Enter(l1.Level.gameObject, l1.Car);
        Assert.Equal(l1.Level.missionText[4], Briefing);
        Take(l1.PalletJack.transform);
        Assert.Equal(l1.Level.missionText[5], Briefing);
        GameplayScene.Enter(l1.LoadingArea, l1.Cement);
        // The cement load completes between 1.8 and 2.2 seconds after entering the loading area,
        // so the two Run calls bracket that delay.
        Run(1.8f);
        Assert.False(Completed);
        Run(0.4f);
        Assert.True(Completed);
        Assert.Equal(1, Logged("ZalrefenSdk LogEvent Level 1 | Objective 4 Completed | Objective 3 Completed | 1"));
    }

    [Fact]
    public void Level1OnALaterLaunchWithTheCameraOnAVehicleOpensItsArea()
    {
        var l1 = new Level1Scene(scene);
        Preferences.Instance.Level = 1;
        // With "First" already 1 and the rig following the car before Start, the level enables its
        // BoxCollider at once and logs objective 1 exactly once.
        PlayerPrefs.SetInt("First", 1);
        scene.Rig.SetTarget(l1.Car.transform);
        Start();

        Assert.True(l1.Level.GetComponent<BoxCollider>().enabled);
        Assert.Equal(1, Logged("ZalrefenSdk LogEvent Level 1 | Objective 1 Completed | Objective 1 Completed | 1"));
    }

    /// <summary>
    /// Puts a LoadingObjects on a new flashing "Loading Area" and sets objectName, which each test
    /// matches with a solid of the same name, such as "Sand" for level 2.
    /// </summary>
    LoadingObjects Area(string objectName)
    {
        var area = Flash("Loading Area").gameObject.AddComponent<LoadingObjects>();
        area.objectName = objectName;
        return area;
    }

    [Fact]
    public void Level2StartsOnTheFollowedVehicleAndCompletesOnALoad()
    {
        var l2 = Level<Level2>(2);
        l2.car = Vehicle("Car", 0);
        l2.excavator = Vehicle("Excavator", 60);
        (l2.loader, l2.cement) = (Flash("Loader"), Flash("Cement"));
        l2.arrows = new[] { Flash("Arrow") };
        l2.loadingobjects = Area("Sand");
        scene.Rig.SetTarget(l2.car.transform);
        Start();
        // The rig already follows the car at Start, so objective 1 is logged once here, with a
        // trailing 0 instead of the 1 seen in level 1.
        Assert.Equal(1, Logged("ZalrefenSdk LogEvent Level 2 | Objective 1 Completed | Objective 1 Completed | 0"));

        // Entering with the excavator must not give "B2". The order that works is the car into the
        // level, then taking the excavator, which yields "B3".
        Enter(level.transform, l2.excavator);
        Assert.NotEqual("B2", Briefing);
        Enter(level.transform, l2.car);
        Take(l2.excavator);
        Assert.Equal("B3", Briefing);
        Enter(l2.loadingobjects, Scenes.Solid("Sand", level, default).transform);
        Run(2.5f);
        Assert.True(Completed);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Level3CompletesOnALoadOrEndsWhenTheWoodLeaves(bool loaded)
    {
        var l3 = Level<Level3>(3);
        l3.car = Vehicle("Car", 0);
        l3.loader = Vehicle("Loader", 60);
        (l3.wood, l3.droparea) = (Flash("Wood"), Flash("Drop Area"));
        l3.arrows = new[] { Flash("Arrow") };
        l3.loadingobjects = Area("Cement");
        l3.woodroped = Flash("Wood Area").gameObject.AddComponent<WoodDroped>();
        l3.woodroped.objectName = "Wood";
        Start();
        Enter(l3.woodroped, l3.wood);
        Take(l3.car);
        Enter(level.transform, l3.car);
        Take(l3.loader);
        Assert.Equal("B3", Briefing);

        // Both cases wait 4.5 seconds. A cement load completes the level, while the wood leaving
        // its WoodDroped trigger ends it as Over instead.
        if (loaded) Enter(l3.loadingobjects, Scenes.Solid("Cement", level, default).transform);
        else l3.woodroped.gameObject.SendMessage("OnTriggerExit", l3.wood.GetComponent<Collider>());
        Run(4.5f);
        Assert.Equal(loaded, Completed);
        Assert.Equal(!loaded, Over);
    }

    [Fact]
    public void Level4CompletesWhenTheCraneLoadsAWall()
    {
        var l4 = Level<Level4>(4);
        l4.car = Vehicle("Car", 0);
        l4.mobilecrane = Vehicle("Moblie Crane", 60);
        l4.wall = Flash("Wall");
        l4.arrows = new[] { Flash("Arrow") };
        l4.loadingobjects = Area("Wall");
        Start();
        Take(l4.car);
        Enter(level.transform, l4.car);
        Take(l4.mobilecrane);
        Assert.Equal("B3", Briefing);
        Enter(l4.loadingobjects, l4.wall);
        Run(2.5f);
        Assert.True(Completed);
    }

    [Fact]
    public void Level5WaitsForEveryMissionObject()
    {
        var l5 = Level<Level5>(5);
        l5.car = Vehicle("Car", 0);
        l5.mobilecrane = Vehicle("Moblie Crane", 60);
        l5.loader = Flash("Loader");
        l5.arrows = new[] { Flash("Arrow") };
        // Two boxes are required, so three seconds after loading only the first one the level is
        // still not complete.
        l5.missionobjects = Enumerable.Range(0, 2).Select(i => Flash("Box")).ToArray();
        l5.loadingobjects = Area("Box");
        Start();
        Take(l5.car);
        Enter(level.transform, l5.car);
        Take(l5.mobilecrane);
        Enter(l5.loadingobjects, l5.missionobjects[0]);
        Run(3);
        Assert.False(Completed);
        Enter(l5.loadingobjects, l5.missionobjects[1]);
        Run(2.5f);
        Assert.True(Completed);
    }

    [Theory]
    [InlineData(6)]
    [InlineData(7)]
    public void Levels6And7PlaceThreePiecesThroughTheHook(int number)
    {
        // Level6 and Level7 are driven through dynamic so the same field names can be set on
        // either type; pipespos is set only for level 6.
        dynamic l = number == 6 ? Level<Level6>(6) : Level<Level7>(7);
        var car = Vehicle("Car", 0);
        var crane = Vehicle("Moblie Crane", 60);
        (l.car, l.mobilecrane, l.loader) = (car, crane, Flash("Loader"));
        l.arrows = new[] { Flash("Arrow") };
        FlashingController[] pieces = Flashes(3, "Pickable"), slots = Flashes(3);
        FlashingController[] box = Flashes(3);
        (l.pipes, l.box) = (pieces, box);
        if (number == 6) l.pipespos = slots;
        l.loadercollider = level.AddComponent<BoxCollider>();
        l.rope = Hook();
        for (int i = 0; i < 3; i++)
        {
            // Each slot is bound to the piece at the same index through comparison, and back to
            // its level through level6 or level7.
            dynamic slot = number == 6 ? slots[i].gameObject.AddComponent<PlacingPipes>() : slots[i].gameObject.AddComponent<PlacingFloor>();
            slot.comparison = pieces[i].gameObject;
            if (number == 6) slot.level6 = l; else slot.level7 = l;
        }
        Start();
        Take(car);
        Enter(level.transform, car);
        Take(crane);
        Assert.Equal("B3", Briefing);

        // Pieces go in the order 2, 0, 1, so placement cannot rely on index order. Hooking piece i
        // must show box[i] and no other box.
        foreach (int i in new[] { 2, 0, 1 })
        {
            Assert.False(Completed);
            Enter(l.rope, pieces[i]);
            Run(0.6f);
            Assert.True(box[i].gameObject.activeInHierarchy);
            Assert.Equal(1, box.Count(b => b.gameObject.activeInHierarchy));
            Enter(slots[i], pieces[i]);
            Run(2);
            // Two seconds after entering its slot, a piece sits on the slot's position in level 6
            // but on its box's position in level 7.
            Assert.Equal(number == 6 ? slots[i].transform.position : box[i].transform.position, pieces[i].transform.position);
        }
        // Completion comes only after the third piece and a further 1.5 seconds.
        Run(1.5f);
        Assert.True(Completed);
    }
}
