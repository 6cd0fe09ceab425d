// One test for each job of the game (../shared/JOBS.md), run through the example's scenes as the game joins them,
// then the rules the jobs rest on. The engine stand-in is static like Unity, so the tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using admob;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh instance and so its own empty folder, and Game.Start resets the engine;
/// the Admob singleton is never reset, so tests compare ad counts with the count read before.
/// </summary>
public class JobTests
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    string Saved(string file)
    {
        // Trim drops the line break the saves end with, so level:2 followed by its line break
        // compares equal to level:2.
        return File.ReadAllText(Path.Combine(folder, file)).Trim();
    }

    // Starts the game on the saves given ("level:N", "setting:N") and waits for the menu.
    void ToMenu(string level = null, string sound = null)
    {
        if (level != null)
        {
            // Written before Start so StartUp reads it, ending in a line break like the game's own
            // save.
            File.WriteAllText(Path.Combine(folder, "saved.ascr"), level + "\n");
        }
        if (sound != null)
        {
            File.WriteAllText(Path.Combine(folder, "setting.ascr"), sound + "\n");
        }
        Game.Start(folder);
        // 8 s is well past the 3.6 s by which the first test already sees Main.
        Game.Wait(8f);
    }

    void ToRemember(string level, string button)
    {
        ToMenu(level);
        Game.Tap(button);
        WaitFor(() => Var.Process == "remember");
    }

    static VariableManger Var
    {
        get { return GameObject.Find("varsystem").GetComponent<VariableManger>(); }
    }

    static GamePlay Play
    {
        // The first GamePlay among active objects; outside Colourful the array is empty and this
        // throws.
        get { return UnityEngine.Object.FindObjectsOfType<GamePlay>()[0]; }
    }

    static int Interstitials
    {
        get { return Admob.Instance().interstitialsShown; }
    }

    static void WaitFor(Func<bool> done)
    {
        // Checks before every frame so it stops as soon as done holds; after 3000 frames, 60 s of
        // game time, the assert fails the test.
        for (int frame = 0; frame < 3000 && !done(); frame++)
        {
            Application.Frame(Game.Step);
        }
        Assert.True(done());
    }

    static void TapAll(IEnumerable<string> colours)
    {
        foreach (string colour in colours)
        {
            Game.Tap(colour);
        }
    }

    static string Wrong(string right)
    {
        // Any colour but the right one: right c1 gives c2, any other gives c1; both buttons exist
        // at every level tested, since each shows at least four colours.
        return new[] { "c1", "c2" }.First(colour => colour != right);
    }

    [Fact]
    public void StartUpFirstRunSavesSoundGrowsTheBarAndOpensMain()
    {
        Game.Start(folder);
        Game.Wait(1.6f);
        Assert.Equal("sound:1", Saved("setting.ascr"));
        Assert.Equal("yes", Var.isfirsttime);
        Assert.Equal("StartUp", Application.loadedLevelName);
        // The bar starts 10 wide and has grown to at least 300 by 1.6 s.
        Assert.True(GameObject.Find("set").GetComponent<RectTransform>().sizeDelta.x >= 300);
        Game.Wait(2f);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void LaterRunReadsTheSavesAndTheMenuOffersContinue()
    {
        ToMenu("level:4", "setting:2");
        Assert.Equal(4, int.Parse(Var.mylevel));
        // setting:2 shows the mute1 sprite, and a saved level adds Continuebt.
        Assert.EndsWith(" sound [mute1] music click menu NewGamebt Continuebt", Game.Look());
    }

    [Fact]
    public void MenuOnFirstRunShowsNewGameAloneAndPlaysMusic()
    {
        ToMenu();
        Assert.EndsWith(" sound [on] music (playing) click menu NewGamebt", Game.Look());
    }

    [Fact]
    public void NewGameSavesLevelOneAndOpensColourful()
    {
        ToMenu();
        Game.Tap("NewGamebt");
        // The click sound and the save happen on the tap itself; Colourful comes up within the 2 s
        // after.
        Assert.Contains(" click (playing)", Game.Look());
        Assert.Equal("level:1", Saved("saved.ascr"));
        Game.Wait(2f);
        Assert.StartsWith("Colourful ", Game.Look());
        Assert.Contains(" level \"1\"", Game.Look());
    }

    [Fact]
    public void ContinueOpensColourfulAtTheSavedLevel()
    {
        ToMenu("level:5");
        Game.Tap("Continuebt");
        Game.Wait(2f);
        Assert.StartsWith("Colourful ", Game.Look());
        Assert.Contains(" level \"5\"", Game.Look());
    }

    [Fact]
    public void SoundButtonGoesOnMute1Mute2AndOnInMainAndColourful()
    {
        ToMenu();
        Game.Tap("sound");
        Assert.Contains(" sound [mute1] music click ", Game.Look());
        Assert.Equal("setting:2", Saved("setting.ascr"));
        Game.Tap("sound");
        Assert.Equal("setting:3", Saved("setting.ascr"));
        Game.Tap("NewGamebt");
        Assert.Contains(" sound [mute2] music click menu", Game.Look());
        Game.Wait(2f);
        Game.Tap("sound");
        Assert.Contains(" sound [on] main music (playing) ", Game.Look());
        Assert.Equal("setting:1", Saved("setting.ascr"));
    }

    [Fact]
    public void LevelCountsDownSendsTheCyclesThenShowsTheColours()
    {
        Func<string, Vector2> at = name => GameObject.Find(name).GetComponent<RectTransform>().anchoredPosition;
        ToMenu();
        Game.Tap("NewGamebt");
        WaitFor(() => Var.Process == "start");
        Game.Wait(0.1f);
        // 0.1 s into the countdown the first light shows 3 with the start sound playing.
        Assert.Contains(" startSound (playing) traffic0 traffictext0 \"3\"", Game.Look());
        WaitFor(() => Var.Process == "gameplay");
        Vector2 start = at("startpoint");
        Game.Wait(3.1f);
        // The point moves on y only; after 3.1 s its x is still 150.
        Assert.Equal(start.x, at("startpoint").x);
        Assert.NotEqual(start.y, at("startpoint").y);
        Assert.Contains(" cycle [" + Play.shownCycle[0] + "]", Game.Look());
        WaitFor(() => Var.Process == "remember");
        Vector2[] still = { at("startpoint"), at("endpoint") };
        Game.Wait(1f);
        // Once remembering starts, both points stand still.
        Assert.Equal(still, new[] { at("startpoint"), at("endpoint") });
        Assert.Equal(3, Play.shownCycle.Count);
        // Level 1 offers c1 to c4 and asks for 3 colours, as in the first row of the theory below.
        Assert.EndsWith(" (playing) level \"1\" startpoint endpoint ansposition c1 [c1] c2 [c2] c3 [c3] c4 [c4]", Game.Look());
    }

    [Fact]
    public void RightColoursMarkTrueSaveAndReloadAtTheNextLevel()
    {
        ToRemember("level:1", "Continuebt");
        int shown = Interstitials;
        RectTransform first = GameObject.Find(Play.shownCycle[0]).GetComponent<RectTransform>();
        // Touches sent by hand to hold the press across a frame: the pressed colour grows from 60
        // to 90 wide and goes back to 60 on release.
        UnityEngine.EventSystems.EventSystem.Touch(first.anchoredPosition, TouchPhase.Began);
        Application.Frame(Game.Step);
        Assert.Equal(90f, first.sizeDelta.x);
        UnityEngine.EventSystems.EventSystem.Touch(first.anchoredPosition, TouchPhase.Ended);
        Application.Frame(Game.Step);
        Assert.Equal(60f, first.sizeDelta.x);
        Assert.EndsWith(" true [true]", Game.Look());
        TapAll(Play.shownCycle.Skip(1).ToList());
        Game.Wait(0.1f);
        Assert.Equal("level:2", Saved("saved.ascr"));
        // Level 1 is odd, so winning it shows one interstitial.
        Assert.Equal(shown + 1, Interstitials);
        Game.Wait(1.5f);
        Assert.StartsWith("Colourful ", Game.Look());
        Assert.Contains(" level \"2\"", Game.Look());
        // The reloaded scene has a new GamePlay whose list starts empty.
        Assert.Empty(Play.shownCycle);
    }

    [Fact]
    public void WrongColourMarksFalseAndEndsTheGameInMain()
    {
        ToRemember(null, "NewGamebt");
        int shown = Interstitials;
        Game.Tap(Wrong(Play.shownCycle[0]));
        Assert.EndsWith(" false [false]", Game.Look());
        Game.Wait(3f);
        // Back in Main, with level 1 saved by New Game, Continuebt shows too.
        Assert.EndsWith(" menu NewGamebt Continuebt", Game.Look());
        Assert.Equal(shown + 1, Interstitials);
    }

    [Fact]
    public void MainButtonGoesBackToTheMenu()
    {
        ToMenu();
        Game.Tap("NewGamebt");
        Game.Wait(2f);
        Game.Tap("main");
        Game.Wait(1.5f);
        Assert.StartsWith("Main ", Game.Look());
    }

    [Fact]
    public void BannerShowsAfterItsTimeAndAgainEachUpdate()
    {
        int shown = Admob.Instance().bannersShown;
        Game.Start(folder);
        // With timetoShowBanner at 5: none at 4.9 s, one by 5.1 s, and a second 30 s later.
        Game.Wait(4.9f);
        Assert.Equal(shown, Admob.Instance().bannersShown);
        Game.Wait(0.2f);
        Assert.Equal(shown + 1, Admob.Instance().bannersShown);
        Game.Wait(30f);
        Assert.Equal(shown + 2, Admob.Instance().bannersShown);
    }

    /// <summary>
    /// Rows are level, colours asked for and colour buttons shown: level 4 asks for 4 among c1 to
    /// c4, level 6 for 4 among c1 to c12; level % 2 is the interstitials expected, one for levels 1
    /// and 3, none for 2, 4 and 6.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 4)]
    [InlineData(2, 3, 8)]
    [InlineData(3, 3, 12)]
    [InlineData(4, 4, 4)]
    [InlineData(6, 4, 12)]
    public void LevelSetsCyclesColoursAndButtonsAndOddLevelsShowAnInterstitial(int level, int count, int colours)
    {
        ToRemember("level:" + level, "Continuebt");
        Assert.Equal(count, Play.shownCycle.Count);
        Assert.All(Play.shownCycle, colour => Assert.InRange(int.Parse(colour.Substring(1)), 1, colours));
        // The level's last colour button is found and the next one is not, being hidden or absent.
        Assert.NotNull(GameObject.Find("c" + colours));
        Assert.Null(GameObject.Find("c" + (colours + 1)));
        int shown = Interstitials;
        TapAll(Play.shownCycle.ToList());
        Game.Wait(0.1f);
        Assert.Equal("level:" + (level + 1), Saved("saved.ascr"));
        Assert.Equal(shown + level % 2, Interstitials);
    }

    [Fact]
    public void WinBelowTheSavedLevelKeepsTheSave()
    {
        // New Game plays level 1 over a save of 5: winning moves mylevel to 2 but leaves the save
        // at 5.
        ToRemember("level:5", "NewGamebt");
        TapAll(Play.shownCycle.ToList());
        Game.Wait(0.1f);
        Assert.Equal("2", Var.mylevel);
        Assert.Equal("level:5", Saved("saved.ascr"));
    }

    [Fact]
    public void WrongColourAtTheLastPlaceEndsTheGameWithoutLevelUp()
    {
        ToRemember("level:1", "Continuebt");
        List<string> shown = Play.shownCycle.ToList();
        TapAll(shown.Take(shown.Count - 1));
        // Every colour right but the last still loses: no level up, and Main loads.
        Game.Tap(Wrong(shown.Last()));
        Game.Wait(1.5f);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal(1, int.Parse(Var.mylevel));
        Assert.Equal("level:1", Saved("saved.ascr"));
    }
}
