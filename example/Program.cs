/*
 * Drives the game from the console: it builds the menu managers, then a level whose chosen level,
 * car and time go into PlayerPrefs, then a three-point platform trail, and it wires each object's
 * fields and sends Start by hand where needed. It then reads standard input one line at a time,
 * finds the named active object and sends it the named message as many times as asked. Reading
 * stops at the end of input or once Application.quitting has fired.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

// The start: it plays the engine's part. The scenes are not written, so it builds their objects in
// code, wired as the scripts expect, starts them, then sends each press typed on standard input.
public static class Program
{
    public static int Main(string[] args)
    {
        // Exactly three arguments are needed; any other count prints the usage and exits with code
        // 1 before any object is built.
        if (args.Length != 3)
        {
            Console.WriteLine("usage: dotnet run --project example -- <level 1-3> <car 0-1> <level time in seconds>");
            return 1;
        }

        // The menu must come first, because StartLevel looks up MusicManager by name; without it,
        // Find gives null and GetComponent throws.
        StartMenu();
        // Malformed numbers throw FormatException. The time uses the invariant culture, so "90.5"
        // is always ninety and a half seconds.
        StartLevel(int.Parse(args[0]), int.Parse(args[1]), float.Parse(args[2], CultureInfo.InvariantCulture));
        LayTrail();

        bool quit = false;
        // Only the while test reads this flag, so if a message quits, that line's remaining
        // repeats still run before the loop stops.
        Application.quitting += delegate { quit = true; };
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // <object> <method> [times]
            string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2)
            {
                continue;
            }

            Console.WriteLine("> " + line);
            // Only active objects are found. An object built inactive, such as PauseMenu, cannot
            // be addressed until it is shown.
            GameObject target = GameObject.Find(words[0]);
            if (target == null)
            {
                Console.WriteLine("No active object is named " + words[0]);
                continue;
            }

            // With no count there is one send; zero or a negative count sends nothing, and a count
            // that is not a number throws.
            int times = words.Length > 2 ? int.Parse(words[2]) : 1;
            for (int i = 0; i < times; i++)
            {
                target.SendMessage(words[1]);
            }
        }

        return 0;
    }

    // The menu scene's managers, which live on into the level.
    public static void StartMenu()
    {
        var ads = new GameObject("AdsInAppManager").AddComponent<AdsInappManager>();
        ads.flurryID = "FLURRY_API_KEY";
        ads.TallaNoStudios = true;

        var music = new GameObject("MusicManager");
        music.AddComponent<AudioSource>();
        // There are two songs, so the index 1 chosen in StartLevel is LevelSong.
        music.AddComponent<MusicManager>().songs = new AudioClip[] { new AudioClip { name = "MenuSong" }, new AudioClip { name = "LevelSong" } };

        var sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>().buttonClick = new AudioClip { name = "ButtonClick" };

        var popUps = new GameObject("PopUpManager").AddComponent<PopUpManager>();
        // The canvas starts hidden. Its children are built active, so they count as shown once the
        // canvas is.
        var canvas = Child("PopUpCanvas", popUps.transform, false).transform;
        popUps.popUpCanvas = canvas.gameObject;
        popUps.popUpHeadingText = Child("HeadingText", canvas, true).AddComponent<Text>();
        popUps.popUpMessageText = Child("MessageText", canvas, true).AddComponent<Text>();
        popUps.okButton = Child("OKButton", canvas, true).AddComponent<Image>();
        popUps.appQuitYesButton = Child("QuitYesButton", canvas, true).AddComponent<Image>();
        popUps.appQuitNoButton = Child("QuitNoButton", canvas, true).AddComponent<Image>();
        popUps.rateYesButton = Child("RateYesButton", canvas, true).AddComponent<Image>();
        popUps.rateLaterButton = Child("RateLaterButton", canvas, true).AddComponent<Image>();
        popUps.rateNeverButton = Child("RateNeverButton", canvas, true).AddComponent<Image>();

        // AddComponent raises only Awake and OnEnable, so Start is sent by hand, and only after
        // every field above is set.
        ads.gameObject.SendMessage("Start");
        popUps.gameObject.SendMessage("Start");
    }

    // The level scene, with the choices that the level-select screen leaves behind.
    public static GameManager StartLevel(int level, int car, float seconds)
    {
        PlayerPrefs.SetInt("LEVELTOPLAY", level);
        PlayerPrefs.SetInt("Cars", car);
        PlayerPrefs.SetFloat("level" + level + "Time", seconds);
        GameObject.Find("MusicManager").GetComponent<MusicManager>().currentSong = 1;

        new GameObject("Camera").AddComponent<SmoothFollow>();
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.Levels = new GameObject[3];
        game.spawnpoints = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.Levels[i] = Child("Level" + (i + 1), null, false);
            game.spawnpoints[i] = new GameObject("SpawnPoint" + (i + 1));
            // The spawn points stand 100 units apart along z: at 0, 100 and 200.
            game.spawnpoints[i].transform.localPosition = new Vector3(0, 0, 100 * i);
        }

        game.Cars = new GameObject[2];
        game.SirenLight = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Both cars are built inactive, each with an AudioSource and an inactive SirenLight
            // child.
            game.Cars[i] = Child("PoliceCar" + (i + 1), null, false);
            game.Cars[i].AddComponent<AudioSource>();
            game.SirenLight[i] = Child("SirenLight", game.Cars[i].transform, false);
        }

        game.timerText = new GameObject("TimerText").AddComponent<Text>();
        game.steeringbtn = new GameObject("SteeringWheelButton");
        game.btncntrl = Child("SteeringButtonsButton", null, false);
        game.pausecontainer = Child("PauseMenu", null, false);

        game.gameObject.SendMessage("Start");
        return game;
    }

    // A trail of three points as the editor tool lays it; the first point bends towards the second.
    public static PlatformPoint[] LayTrail()
    {
        var builder = new GameObject("PlatformBuilder");
        builder.AddComponent<PlatformBuilder>();
        var points = new PlatformPoint[3];
        for (int i = 0; i < 3; i++)
        {
            // The points go at x = 0, 10 and 20 under the builder and are renamed Point1 to
            // Point3.
            points[i] = PlatformPoint.CreatePoint(i, builder.transform).GetComponent<PlatformPoint>();
            points[i].name = "Point" + (i + 1);
            points[i].transform.localPosition = new Vector3(10 * i, 0, 0);
        }

        points[0].IsBezier = true;
        for (int i = 0; i < 3; i++)
        {
            points[i].CheckForFirstOrLast();
            points[i].LoadHandles(i > 0);
        }

        // The first point's curve is computed from the second point's position and its handle's
        // end tangent, then drawn.
        PlatformPoint.DrawBezier(points[0].GetBezierPoints(points[1].transform.position, points[1].GetHandle().endTangent.position));
        return points;
    }

    static GameObject Child(string name, Transform parent, bool active)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        child.SetActive(active);
        return child;
    }
}
