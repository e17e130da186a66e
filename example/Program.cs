// Plays level 1 from the main menu to its complete panel through the game's own classes, doing
// the engine's part: it makes the scenes' objects, runs the engine stand-in's loop and gives the
// player's touches and buttons and the physics contacts. Lines starting with ">" are the
// player's and the physics' part; the rest is what the game shows and asks for.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main()
    {
        var menu = Scenes.MainMenu(new GameObject("Main Menu Scene"));
        Engine.Run(0.1f);
        Console.WriteLine("Levels open: " + string.Join(", ", menu.levels.Where(b => b.interactable).Select(b => b.name)));

        Step("The player picks level 1");
        menu.levels[0].onClick.Invoke();
        Engine.Reset();
        var scene = new GameplayScene();
        var level1 = new Level1Scene(scene);
        scene.Load();
        Engine.Run(6);

        Step("The player turns the camera round");
        scene.Look(120);
        Engine.Run(0.5f);
        scene.Look(0);

        Step("The player holds a finger on the car");
        scene.HoldOn(0);

        Step("The car drives into the marked area");
        GameplayScene.Enter(level1.Level.gameObject, level1.Car);
        Engine.Run(0.5f);

        Step("The player holds a finger on the pallet jack");
        scene.HoldOn(90);

        Step("The cement is lifted into the loading area");
        GameplayScene.Enter(level1.LoadingArea, level1.Cement);
        Engine.Run(3);

        Console.WriteLine("Level complete panel shown: " + scene.GameManager.pnLevelComplete.activeInHierarchy);
        Console.WriteLine("Levels unlocked: " + Preferences.Instance.LevelUnlock);
    }

    static void Step(string what) => Console.WriteLine("> " + what);
}
