/*
 * Checks the main menu's level buttons and the gameplay scene's panels, time scale and unlock
 * rules, with Preferences.Instance holding the chosen and unlocked levels. Menu and Gameplay save
 * those values first, build the scene and run the engine a tenth of a second before anything is
 * asserted. A test that builds a second scene calls Engine.Reset before it. Results are read from
 * Preferences, active panels, Application.loadedLevelName and counts of exact lines in Engine.Log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu, the level flow and the rules of unlocking.
public class MenuFlowTests : GameTest
{
    /// <summary>
    /// Finds the button's direct child named "lock"; a button without one gets null from FindChild,
    /// and the GetComponent call then throws NullReferenceException.
    /// </summary>
    static Image Lock(Button button) => button.transform.FindChild("lock").GetComponent<Image>();

    /// <summary>
    /// The unlock count is saved before the menu is made, and both flags are set before Run(0.1f),
    /// the engine's first step after the menu exists.
    /// </summary>
    static LevelSelection Menu(int unlocked, bool multipleLocks = false, bool test = false)
    {
        Preferences.Instance.LevelUnlock = unlocked;
        var menu = Scenes.MainMenu(new GameObject("Menu"));
        menu.multipleLocks = multipleLocks;
        menu.test = test;
        Run(0.1f);
        return menu;
    }

    /// <summary>
    /// Both values are saved before the scene is made and loaded, and Run(0.1f) then lets it start.
    /// </summary>
    static GameplayScene Gameplay(int level, int unlocked)
    {
        Preferences.Instance.Level = level;
        Preferences.Instance.LevelUnlock = unlocked;
        var scene = new GameplayScene();
        scene.Load();
        Run(0.1f);
        return scene;
    }

    [Fact]
    public void LevelSelectOpensTheUnlockedLevelsAndLocksTheRest()
    {
        var menu = Menu(3);

        // With 3 unlocked, buttons 0 to 2 (levels 1 to 3) are open with their locks hidden, and
        // every later one is closed and shows the shared lockSprite.
        Assert.All(menu.levels.Take(3), b => Assert.True(b.interactable && !Lock(b).gameObject.activeInHierarchy));
        Assert.All(menu.levels.Skip(3), b => Assert.False(b.interactable));
        Assert.All(menu.levels.Skip(3), b => Assert.Same(menu.lockSprite, Lock(b).sprite));
    }

    [Fact]
    public void LevelSelectGivesEachLockItsOwnSpriteOrOpensAllInTest()
    {
        var menu = Menu(1, multipleLocks: true);
        // Index 5 is the sixth button, so it is expected to carry the sixth entry of
        // multipleLockSprite.
        Assert.Same(menu.multipleLockSprite[5], Lock(menu.levels[5]).sprite);

        Engine.Reset();
        menu = Menu(1, test: true);
        Assert.All(menu.levels, b => Assert.True(b.interactable && !Lock(b).gameObject.activeInHierarchy));
    }

    [Fact]
    public void PickingALevelLoadsItAndBackShowsTheMainMenu()
    {
        var menu = Menu(12);
        // The fourth button, index 3, is expected to choose level 4.
        menu.levels[3].onClick.Invoke();

        Assert.Equal(4, Preferences.Instance.Level);
        Assert.True(menu.pleaseWait.activeInHierarchy);
        // Logged counts exact log lines, so each SDK call must happen exactly once per click.
        Assert.Equal(1, Logged("ZalrefenSdk ShowNative"));
        Assert.Equal(1, Logged("ZalrefenSdk HideBanner"));
        Assert.Equal("LoadingScene", Application.loadedLevelName);

        menu.btn_back();
        Assert.True(menu.mainMenu.activeInHierarchy);
        Assert.False(menu.levelSelection.activeInHierarchy);
    }

    [Fact]
    public void TheChosenLevelStartsAlone()
    {
        Menu(12).levels[1].onClick.Invoke();
        Engine.Reset();
        Time.timeScale = 0;
        // The level picked on the menu is read back after Engine.Reset, so the choice carries over
        // through Preferences.Instance; a time scale of 0 checks that starting the level sets it
        // back to 1.
        var scene = Gameplay(Preferences.Instance.Level, 12);
        Run(1);

        // Of the twelve level objects, only index 1 (level 2) is active.
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 12).Where(i => scene.Levels[i].activeInHierarchy));
        Assert.Equal(1, Time.timeScale);
        Assert.False(scene.GameManager.pnPleaseWait.activeInHierarchy);
        Assert.Equal(0, scene.GameManager.blacksreen.GetComponent<Image>().color.a);
        Assert.Equal(1, Logged("ZalrefenSdk LogScreen Level : 2"));
    }

    [Fact]
    public void PauseStopsTimeAndFillsItsSliderUntilResumed()
    {
        var gm = Gameplay(1, 1).GameManager;
        gm.btn_pause();
        Run(1);

        Assert.Equal(0, Time.timeScale);
        Assert.True(gm.pnPause.activeInHierarchy);
        Assert.False(gm.pnGamePlay.activeInHierarchy);
        Assert.Equal(1, gm.pause.value);

        gm.btn_resume();
        Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(gm.pnGamePlay.activeInHierarchy);
        Assert.False(gm.pnPause.activeInHierarchy);
        Assert.Equal(0, gm.pause.value);
    }

    [Fact]
    public void CompletingTheHighestLevelUnlocksTheNextOnce()
    {
        var gm = Gameplay(3, 3).GameManager;
        gm.LevelComplete();
        // The second LevelComplete must not unlock again: 3 becomes 4, not 5, and "Level Complete"
        // is logged once.
        gm.LevelComplete();
        Run(1);

        Assert.Equal(4, Preferences.Instance.LevelUnlock);
        Assert.Equal(0, Time.timeScale);
        Assert.True(gm.pnLevelComplete.activeInHierarchy);
        Assert.False(gm.pnGamePlay.activeInHierarchy);
        Assert.True(gm.nextButton.activeInHierarchy);
        Assert.Equal(1, gm.levelcomplete.value);
        Assert.Equal(1, Logged("Level Complete"));
    }

    /// <summary>
    /// Replaying level 2 with 3 unlocked keeps 3, while finishing level 12 of 12 keeps 12 and
    /// leaves the next button hidden.
    /// </summary>
    [Theory]
    [InlineData(2, 3, 3)]
    [InlineData(12, 12, 12)]
    public void CompletingUnlocksNothingOnReplayOrPastTheLast(int level, int unlocked, int expected)
    {
        var gm = Gameplay(level, unlocked).GameManager;
        gm.LevelComplete();
        Run(0.1f);

        Assert.Equal(expected, Preferences.Instance.LevelUnlock);
        Assert.Equal(level < 12, gm.nextButton.activeInHierarchy);
    }

    [Fact]
    public void GameOverShowsItsPanelOnceAndNeverAfterCompletion()
    {
        var gm = Gameplay(1, 1).GameManager;
        gm.GameOver();
        gm.GameOver();
        Run(1);
        Assert.True(gm.pnGameOver.activeInHierarchy);
        Assert.False(gm.pnGamePlay.activeInHierarchy);
        Assert.Equal(1, Logged("Game Over Fun"));
        gm.LevelComplete();
        Run(0.1f);
        Assert.False(gm.pnLevelComplete.activeInHierarchy);

        Engine.Reset();
        gm = Gameplay(1, 1).GameManager;
        gm.LevelComplete();
        gm.GameOver();
        Run(1);
        Assert.False(gm.pnGameOver.activeInHierarchy);
    }

    [Fact]
    public void NextReplayMainMenuAndMoreFunLeaveTheLevel()
    {
        var gm = Gameplay(3, 4).GameManager;
        gm.btn_Next();
        Assert.Equal(4, Preferences.Instance.Level);
        Assert.True(gm.pnPleaseWait.activeInHierarchy);
        Assert.Equal("LoadingScene", Application.loadedLevelName);

        Engine.Reset();
        gm = Gameplay(12, 12).GameManager;
        gm.btn_Next();
        Assert.Equal(12, Preferences.Instance.Level);

        Engine.Reset();
        gm = Gameplay(5, 5).GameManager;
        gm.btn_Replay();
        Assert.Equal("LoadingScene", Application.loadedLevelName);
        Assert.Equal(5, Preferences.Instance.Level);

        Engine.Reset();
        gm = Gameplay(5, 5).GameManager;
        Time.timeScale = 0;
        gm.btn_MainMenu();
        Run(0.4f);
        // The null relies on Engine.Reset having cleared the name that btn_Replay recorded; the
        // main menu is expected to load between 0.4 and 0.6 seconds in, even though the time scale
        // is 0.
        Assert.Null(Application.loadedLevelName);
        Run(0.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        ZalrefenSdk.Instance.moreFunURL = "https://example.com/more";
        // The logged OpenURL line must carry the address that MoreFunURL returns.
        gm.btn_moreFun();
        Assert.Equal(1, Logged("OpenURL https://example.com/more"));
    }
}
