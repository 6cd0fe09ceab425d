// Unity's part of a run, in place of the editor's scenes and prefabs and the player's frame loop and touches:
// the build's scenes (StartUp, Main, Colourful), the prefabs "cycle" and "ans", frames of a fixed step,
// taps on objects by name, and a look at what the screen shows. The scripts do the rest.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    public const float Step = 0.02f;

    // FOLDER (made if missing) is Application.persistentDataPath; scene 0 is loaded.
    public static void Start(string folder)
    {
        // Quit first empties the scene list, the objects and any pending load, so a second Start
        // in the same process (each test calls one) neither keeps the earlier run's objects nor
        // adds its scenes twice.
        Application.Quit();
        Application.persistentDataPath = Directory.CreateDirectory(folder).FullName;
        // The order fixes the indexes: StartUp is 0, which LoadLevel(0) below relies on, then Main
        // is 1 and Colourful 2.
        Application.AddScene("StartUp", StartUpScene);
        Application.AddScene("Main", MainScene);
        Application.AddScene("Colourful", ColourfulScene);
        // Made like a scene object, then taken out of the scene by AddPrefab, so frames never run
        // its scripts and Find never returns it.
        GameObject cycle = Thing("cycle", 0, 0, 50, 50);
        cycle.AddComponent<Image>();
        cycle.AddComponent<CycleMotions>().cycleSpeed = 250;
        Resources.AddPrefab("cycle", cycle);
        GameObject ans = Thing("ans", 0, 0, 40, 40);
        ans.AddComponent<Image>();
        Resources.AddPrefab("ans", ans);
        // LoadLevel only records the index; Frame(0f) applies it at the end of that frame and
        // builds StartUp, and with a zero deltaTime no game time passes before the first Wait.
        Application.LoadLevel(0);
        Application.Frame(0f);
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames: Wait(0.1f) runs 5, Wait(3.1f) runs 155, and anything under half
        // a Step runs none.
        for (int frame = (int)Math.Round(seconds / Step); frame > 0; frame--)
        {
            Application.Frame(Step);
        }
    }

    // A touch at the centre of the active object NAME: one frame Began, one frame Ended.
    public static void Tap(string name)
    {
        // Find sees active objects only, so a hidden button counts as missing: a line is printed
        // and no frame runs.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        Vector2 centre = target.GetComponent<RectTransform>().anchoredPosition;
        // Began and Ended go into separate frames so scripts see each phase in its own frame; the
        // Ended touch also clicks an active Button under the point.
        EventSystem.Touch(centre, TouchPhase.Began);
        Application.Frame(Step);
        EventSystem.Touch(centre, TouchPhase.Ended);
        Application.Frame(Step);
    }

    // The loaded scene, then each active object with the sprite [c3] or "text" it shows, and (playing): one line,
    // as a text's trailing line break (a level read from saved.ascr ends with one) shows nothing.
    public static string Look()
    {
        string seen = Application.loadedLevelName;
        foreach (Transform shown in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            seen += " " + shown.name;
            Image image = shown.GetComponent<Image>();
            Text text = shown.GetComponent<Text>();
            AudioSource audio = shown.GetComponent<AudioSource>();
            if (image != null && image.sprite != null)
            {
                seen += " [" + image.sprite.name + "]";
            }
            if (text != null)
            {
                seen += " \"" + text.text.Trim() + "\"";
            }
            if (audio != null && audio.isPlaying)
            {
                seen += " (playing)";
            }
        }
        return seen;
    }

    /// <summary>
    /// new GameObject already adds the RectTransform as its first component and puts the object
    /// into the scene, so this lookup cannot return null; a size left at zero is hit only by a
    /// touch exactly at its centre.
    /// </summary>
    static GameObject Thing(string name, float x = 0, float y = 0, float width = 0, float height = 0)
    {
        GameObject thing = new GameObject(name);
        RectTransform rect = thing.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return thing;
    }

    // An image that touches hit.
    static GameObject Touchable(string name, float x, float y, string sprite = null)
    {
        // 60 by 60 with a Collider2D, so a raycast hits it within 30 units of its centre; the
        // sprite stays null unless Resources/NAME.png stands beside the program.
        GameObject thing = Thing(name, x, y, 60, 60);
        thing.AddComponent<Image>().sprite = Resources.Load<Sprite>(sprite);
        thing.AddComponent<Collider2D>();
        return thing;
    }

    static GameObject Label(string name, float x, float y, string text)
    {
        GameObject thing = Thing(name, x, y, 200, 40);
        thing.AddComponent<Text>().text = text;
        return thing;
    }

    static void StartUpScene()
    {
        Thing("shading", 400, 240, 800, 480).AddComponent<Image>();
        Thing("set", 255, 60, 10, 20).AddComponent<Image>();
        // Made only in this scene, yet the tests read it by name in Main and Colourful, so it must
        // survive loads, which Frame allows only for objects marked kept.
        Thing("varsystem").AddComponent<VariableManger>();
        AdsController ads = Thing("ads").AddComponent<AdsController>();
        ads.BannerID = "banner-unit";
        ads.VideoID = "interstitial-unit";
        ads.timetoShowBanner = 5f;
        ads.timetoUpdateBanner = 30f;
        StartUp startUp = Thing("startup").AddComponent<StartUp>();
        startUp.ScaleSpeed = 200f;
        startUp.alphaSpeed = 1f;
    }

    static void MainScene()
    {
        Thing("Main Camera").AddComponent<Camera>();
        Thing("shading", 400, 240, 800, 480).AddComponent<Image>();
        Touchable("sound", 740, 420);
        Thing("music").AddComponent<AudioSource>();
        Thing("click").AddComponent<AudioSource>();
        MainMenu menu = Thing("menu").AddComponent<MainMenu>();
        menu.alphaSpeed = 1f;
        // Both buttons start inactive with their clicks wired to the menu; the tests see NewGamebt
        // alone on a first run and both once a level is saved.
        menu.NewGamebt = Thing("NewGamebt", 400, 280, 240, 60);
        menu.NewGamebt.AddComponent<Button>().onClick = menu.NewGame;
        menu.NewGamebt.SetActive(false);
        menu.Continuebt = Thing("Continuebt", 400, 180, 240, 60);
        menu.Continuebt.AddComponent<Button>().onClick = menu.ContinueGame;
        menu.Continuebt.SetActive(false);
    }

    static void ColourfulScene()
    {
        Thing("Main Camera").AddComponent<Camera>();
        Thing("Canvas", 400, 240, 800, 480);
        GamePlay play = Thing("gameplay").AddComponent<GamePlay>();
        play.alphaSpeed = 1f;
        Touchable("sound", 740, 420);
        Touchable("main", 60, 420);
        Thing("music").AddComponent<AudioSource>();
        Thing("click").AddComponent<AudioSource>();
        Thing("startSound").AddComponent<AudioSource>();
        play.traffic = new GameObject[3];
        play.traffictext = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            play.traffic[i] = Thing("traffic" + i, 340 + 60 * i, 420, 50, 50);
            play.traffic[i].AddComponent<Image>();
            play.traffictext[i] = Label("traffictext" + i, 400, 360, (3 - i).ToString());
            play.traffic[i].SetActive(i == 0);
            play.traffictext[i].SetActive(i == 0);
        }
        Label("help", 400, 60, "remember the colours");
        Label("level", 400, 460, "");
        Thing("startpoint", 150, 240, 20, 20).AddComponent<itemsMotion>();
        Thing("endpoint", 650, 240, 20, 20).AddComponent<itemsMotion>();
        // Both points are active, so both are found; while disabled, Frame neither starts nor
        // updates them.
        foreach (itemsMotion point in UnityEngine.Object.FindObjectsOfType<itemsMotion>())
        {
            point.speed = 40f;
            point.distance = 60f;
            point.enabled = false;
        }
        Thing("ansposition", 400, 320, 40, 40);
        play.cycles = new GameObject[12];
        // Two rows of six: i = 7 gives c8 at x 250, y 110; each button's sprite has its own name,
        // and all start hidden.
        for (int i = 0; i < 12; i++)
        {
            play.cycles[i] = Touchable("c" + (i + 1), 150 + 100 * (i % 6), 200 - 90 * (i / 6), "c" + (i + 1));
            play.cycles[i].SetActive(false);
        }
        play.blackBackGround = Thing("blackBackGround", 400, 240, 800, 480);
        play.blackBackGround.AddComponent<Image>();
    }
}
