/*
 * Runs levels 8 to 12 end to end in the built scene. Fields of each level component are wired to
 * flashing props, hidden tiles, particles and vehicles. The test then starts the level, switches
 * vehicles with Take, sends trigger, collision and particle messages by hand, and advances time
 * with Run. Checks cover the briefing, the Completed and Over flags, which objects are active,
 * where placed pieces end up and how often analytics lines were logged. Levels 11 and 12 share one
 * theory through dynamic, and the two outcomes of level 10 share another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The missions of levels 8 to 12.
public class MissionTests8to12 : LevelTest
{
    /// <summary>
    /// Hides a solid's mesh so later checks can see whether the level or a vehicle turned it back
    /// on or changed its material.
    /// </summary>
    GameObject Tile(string name, GameObject parent)
    {
        var tile = Scenes.Solid(name, parent, default);
        tile.GetComponent<MeshRenderer>().enabled = false;
        return tile;
    }

    [Fact]
    public void Level8FillsTheTilesAndWaitsUntilEachIsRolled()
    {
        var l8 = Level<Level8>(8);
        l8.mixture = Vehicle("Mixture", 0);
        l8.roller = Vehicle("RoadRoller", 60);
        l8.onbtn = Scenes.Add<Button>("On", scene.GameManager.pnGamePlay).gameObject;
        l8.floor = new[] { Tile("Ground Quad", level), Tile("Ground Quad", level) };
        l8.box = Flashes(2);
        foreach (var b in l8.box) b.GetComponent<MeshRenderer>().enabled = false;
        var particle = Scenes.Add<Particle>("Concrete", level);
        (particle.objectname, particle.newname, particle.leve8) = ("Ground Quad", "RollOver", l8);
        // The particle's newname and the roller's objectname are the same string, "RollOver",
        // which links the concrete pass to the rolling pass in this setup.
        var roller = l8.roller.gameObject.AddComponent<Roller>();
        (roller.objectname, roller.level8, roller.mat) = ("RollOver", l8, new Material());
        Start();
        Take(l8.mixture);
        // Pressing the mixer's on button moves the briefing to "B2" and shows every box.
        l8.onbtn.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("B2", Briefing);
        Assert.All(l8.box, b => Assert.True(b.GetComponent<MeshRenderer>().enabled));

        // A particle hit on the first tile hides box[0] within 0.1 s but leaves box[1] showing.
        // Both tiles must be hit before the briefing reaches "B3".
        particle.gameObject.SendMessage("OnParticleCollision", l8.floor[0]);
        Run(0.1f);
        Assert.False(l8.box[0].gameObject.activeInHierarchy);
        Assert.True(l8.box[1].gameObject.activeInHierarchy);
        particle.gameObject.SendMessage("OnParticleCollision", l8.floor[1]);
        Run(0.1f);
        Assert.Equal("B3", Briefing);

        Take(l8.roller);
        Enter(roller, l8.floor[0].transform);
        // One rolled tile is not enough after 3.5 s, though that tile already uses the roller's
        // material.
        Run(3.5f);
        Assert.False(Completed);
        Assert.Same(roller.mat, l8.floor[0].GetComponent<MeshRenderer>().material);
        Enter(roller, l8.floor[1].transform);
        Run(3.5f);
        Assert.True(Completed);
    }

    [Fact]
    public void Level9CountsAFloorOnlyWhenFilledThenFinishesTheRolledTiles()
    {
        var l9 = Level<Level9>(9);
        l9.mixture = Vehicle("Mixture", 0);
        l9.roller = Vehicle("RoadRoller", 60);
        // Floors and their position markers start inactive, and the floors start at a y scale of
        // 0.1 against a maxscale of 0.5.
        l9.maxscale = 0.5f;
        l9.floors = Enumerable.Range(0, 2).Select(i => Scenes.Make("Floor", level)).ToArray();
        l9.floorspos = Flashes(2).Select(f => f.gameObject).ToArray();
        foreach (var floor in l9.floors.Concat(l9.floorspos)) floor.SetActive(false);
        foreach (var floor in l9.floors) floor.transform.localScale = new Vector3(1, 0.1f, 1);
        var tiles = l9.floors.Select(f => Tile("Tile", f)).ToArray();
        foreach (var tile in tiles) tile.tag = "Floor";
        var particle = Scenes.Add<FloorParticle>("Concrete", level);
        (particle.tag, particle.name, particle.level) = ("Floor", "Filled", l9);
        var make = l9.roller.gameObject.AddComponent<MakeFloor>();
        (make.objectname, make.level, make.mat) = ("MakeFloor", l9, new Material());
        Start();
        Take(l9.mixture);
        Assert.False(l9.floors[0].activeInHierarchy);
        // The first floor is still hidden right after taking the mixer and appears within 4.5
        // seconds.
        Run(4.5f);
        Assert.True(l9.floors[0].activeInHierarchy);

        particle.gameObject.SendMessage("OnParticleCollision", tiles[0]);
        Run(0.3f);
        // A hit on the first tile shows floorspos[0], then hides it again within 3.3 s, yet the
        // briefing stays "B1". The second hit gives "B2" within 1.1 s.
        Assert.True(l9.floorspos[0].activeInHierarchy);
        Run(3);
        Assert.False(l9.floorspos[0].activeInHierarchy);
        Assert.Equal("B1", Briefing);
        particle.gameObject.SendMessage("OnParticleCollision", tiles[1]);
        Run(1.1f);
        Assert.Equal("B2", Briefing);

        Take(l9.roller);
        Assert.Equal("B3", Briefing);
        // Rolling both tiles through MakeFloor completes the level within 3.1 s.
        Enter(make, tiles[0].transform);
        Enter(make, tiles[1].transform);
        Run(3.1f);
        Assert.True(Completed);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Level10CarriesTheWallsOnTheTrailerToTheDropArea(bool carefully)
    {
        var l10 = Level<Level10>(10);
        l10.mobilecrane = Vehicle("Moblie Crane", 0);
        l10.loader = Vehicle("Loader", 60);
        // The trailer and walls sit at y -100, away from the origin where the other props are
        // made. The trailer's own BoxCollider serves as the LoadingWalls trigger.
        var trailer = Scenes.Solid("Trailer", level, new Vector3(0, -100, 0));
        trailer.transform.localScale = new Vector3(4, 2, 8);
        l10.tailer = trailer.AddComponent<FlashingController>();
        var walls = Flashes(2, "Pickable");
        foreach (var wall in walls) wall.transform.position = new Vector3(20, -100, 20);
        l10.walls = walls.Select(w => w.gameObject).ToArray();
        l10.arrows = new[] { Scenes.Make("Arrow", level), Scenes.Make("Arrow", level) };
        foreach (var arrow in l10.arrows) arrow.SetActive(false);
        var hook = l10.rope = Hook();
        var loading = l10.loadingobjects = trailer.AddComponent<LoadingWalls>();
        (loading.rope, loading.level, loading.pos, loading.trigger) = (hook, l10, Scenes.Make("Bed", trailer).transform, trailer.GetComponent<BoxCollider>());
        l10.loaderCollider = level.AddComponent<BoxCollider>();
        l10.dropwalls = Scenes.Add<DropWalls>("Drop Area", level);
        l10.dropwalls.level = l10;
        l10.dropwalls.gameObject.SetActive(false);
        // The trailer is painted green while the hook holds a wall and red otherwise, as the color
        // checks below show.
        var check = Scenes.Add<RaycastChecking>("Ray Check", level);
        (check.raypos, check.name, check.controller, check.rope) = (hook.gameObject, "Trailer", l10.tailer, hook);
        (check.setcolorondetect, check.setdefaultcolor) = (Color.green, Color.red);
        check.temp = Scenes.Make("Ray", level).transform;
        check.temp.eulerAngles = new Vector3(90, 0, 0);
        l10.checkraycasting = check.gameObject;
        Start();
        Take(l10.mobilecrane);
        Assert.Equal("B1", Briefing);
        // Switching to the loader too early and waiting 4.5 s must not end the game.
        Take(l10.loader);
        Run(4.5f);
        Assert.False(Over);
        Take(l10.mobilecrane);

        var trailerColor = trailer.GetComponent<MeshRenderer>().material;
        Assert.Equal(Color.red, trailerColor.color);
        Enter(hook, walls[0]);
        Run(0.1f);
        Assert.Equal(Color.green, trailerColor.color);
        Enter(trailer.transform, walls[0]);
        Run(0.1f);
        Assert.Equal(Color.red, trailerColor.color);
        Assert.Equal(1, loading.walls);
        Enter(hook, walls[1]);
        // Re-entering a wall already on the trailer leaves loading.walls at 1. Only the second
        // wall raises the count, and within 2 s it gives "B2" and enables the level's BoxCollider.
        Enter(trailer.transform, walls[0]);
        Assert.Equal(1, loading.walls);
        Enter(trailer.transform, walls[1]);
        Run(2);
        Assert.Equal("B2", Briefing);
        Assert.True(level.GetComponent<BoxCollider>().enabled);

        Take(l10.loader);
        Assert.True(l10.arrows[1].activeInHierarchy);
        Enter(level.transform, l10.loader);
        Assert.True(l10.dropwalls.gameObject.activeInHierarchy);
        // Setting the wall in the drop area completes the level, while letting it leave the
        // trailer trigger ends it as Over. In both cases objective 2 is logged once.
        if (carefully)
            Enter(l10.dropwalls, walls[0]);
        else
            trailer.SendMessage("OnTriggerExit", walls[0].GetComponent<Collider>());
        Run(4.6f);
        Assert.Equal(carefully, Completed);
        Assert.Equal(!carefully, Over);
        Assert.Equal(1, Logged("ZalrefenSdk LogEvent Level 10 | Objective2 Completed | Objective2 Completed | 1"));
    }

    [Theory]
    [InlineData(11)]
    [InlineData(12)]
    public void Levels11And12PlaceEachPickedPieceOnceInItsSlot(int number)
    {
        dynamic l = number == 11 ? Level<Level11>(11) : Level<Level12>(12);
        // The crane is made with crane: true. Level 11 starts its pieces with first set to 0 and
        // level 12 with 1.
        var crane = Vehicle("Crane", 0, crane: true);
        l.crane = crane;
        var pieces = Flashes(2, "Pickable", first: number == 11 ? 0 : 1);
        var slots = Flashes(2);
        // Each piece gets two child parts, four in all. In level 11 each part has a matching "Part
        // Place" at x 0 to 3.
        var parts = pieces.SelectMany(p => new[] { Scenes.Make("Part", p.gameObject), Scenes.Make("Part", p.gameObject) }).ToArray();
        if (number == 11)
            (l.pillars, l.pillarsdestination, l.pillarspos) = (pieces, slots, parts.Select((p, i) => Scenes.Make("Part Place", level, new Vector3(i, 0, 0)).transform).ToArray());
        else
            (l.walls, l.wallspos) = (pieces.Select(p => p.gameObject).ToArray(), slots.Select(s => s.gameObject).ToArray());
        AttachOnCollision_QR2 hook = l.rope = Hook();
        for (int i = 0; i < 2; i++)
        {
            // Slots start inactive, far below the scene, and each is bound to its piece by
            // comparison and back to the level through level or level12.
            slots[i].transform.position = new Vector3(10 * i, -100, 30);
            slots[i].gameObject.SetActive(false);
            var drop = slots[i].gameObject.AddComponent<WallsDropArea>();
            drop.comparison = pieces[i].gameObject;
            if (number == 11) drop.level = l; else drop.level12 = l;
        }
        Start();
        Take(crane);

        // Pieces go in the order 1, 0. Picking piece i shows slot i within 0.6 s. Within 1.2 s of
        // the piece entering the slot, the slot is inactive with no BoxCollider, the piece sits on
        // it and the hook holds nothing.
        foreach (int i in new[] { 1, 0 })
        {
            Enter(hook, pieces[i]);
            Run(0.6f);
            Assert.True(slots[i].gameObject.activeInHierarchy);
            Enter(slots[i], pieces[i]);
            Run(1.2f);
            Assert.False(slots[i].gameObject.activeInHierarchy || slots[i].GetComponent<BoxCollider>());
            Assert.Equal(slots[i].transform.position, pieces[i].transform.position);
            Assert.False(AttachOnCollision_QR2.Picked);
        }
        // The level completes only about two seconds after the last placement.
        Assert.False(Completed);
        Run(2);
        Assert.True(Completed);
        if (number == 11)
        {
            // After level 11 ends, parts[1], the second part of piece 0, stands on the last Part
            // Place at x 3, and the objective line is logged once.
            Assert.Equal(new Vector3(3, 0, 0), parts[1].transform.position);
            Assert.Equal(1, Logged("ZalrefenSdk LogEvent Level 11 | Objective 2 Pillars Placed: 2 | Objective 2 Not Completed | 0"));
        }
    }
}
