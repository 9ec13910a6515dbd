// The console host: it plays the engine's part for the game's scripts. It starts the game server
// stand-in on loopback (unless GAME_SERVER_URL names a server), loads "intro" and reads commands.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Host
{
    static GameServer.Server server;

    static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--server")
        {
            Console.WriteLine("Game server stand-in at " + new GameServer.Server().Start(int.Parse(args[1])));
            Thread.Sleep(Timeout.Infinite);
        }
        Start("intro");
        string line;
        // The loop ends when "quit" sets Application.quit, or at end of input when ReadLine
        // returns null.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            // A failing command, such as an unknown object name or a word that is not a number,
            // prints its message and the prompt carries on.
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        return 0;
    }

    /// <summary>A fresh game: prefs cleared, the server up, "intro" loaded, then the given scene.</summary>
    public static void Start(string scene)
    {
        // The invariant culture makes float.Parse read "0.5" the same on every machine, and prefs
        // print with a dot.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The server starts once per process: after the first call Url is set, so later calls
        // reuse it.
        if (AdManagerOld.Url == null)
        {
            server = new GameServer.Server();
            AdManagerOld.Url = server.Start();
        }
        Scenes.RegisterAll();
        Engine.Reset();
        // "intro" is loaded first every time so AdManagerOld exists, and its Awake has set
        // AdManagerOld.instance, before any other scene's scripts ask for it.
        Engine.Load("intro");
        if (scene != "intro") Engine.Load(scene);
    }

    public static GameServer.Server Server { get { return server; } }

    /// <summary>Runs one typed command, then frames until no request is in flight.</summary>
    public static void Command(string line)
    {
        // Words are split on single spaces, and rest is everything after the command word: "type
        // my name" gives rest "my name".
        string[] w = line.Trim().Split(' ');
        string rest = string.Join(" ", w.Skip(1));
        switch (w[0])
        {
            case "click": Find(w).SendMessage("OnClick"); break;
            case "press": Find(w).SendMessage("OnPress", true); break;
            case "release": Find(w).SendMessage("OnPress", false); break;
            // Types into the first object that has a UIInput; no name is given.
            case "type": Engine.Objects.First(o => o.GetComponent<UIInput>() != null).GetComponent<UIInput>().value = rest; break;
            // Extra words from index 3 are rejoined into one string argument, or null if there are
            // none; Find does not read w[2] here because it holds the method name.
            case "send": Find(w).SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
            case "tilt": Input.acceleration = new Vector3(float.Parse(w[1]), 0, 0); break;
            case "platform": Application.platform = w[1] == "android" ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer; break;
            case "wait": Engine.Run(float.Parse(w[1])); break;
            case "hold":
                // Enum.Parse needs the exact KeyCode name; the key stays down for S seconds of
                // frames.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                Input.Press(key);
                Engine.Run(float.Parse(w[2]));
                Input.Release(key);
                break;
            case "touch":
                // A touch is one Began frame, then Stationary for S seconds, then one Ended frame;
                // clearing touches afterwards keeps later frames from seeing it.
                Touch t = new Touch { position = new Vector2(float.Parse(w[1]), float.Parse(w[2])), phase = TouchPhase.Began };
                Input.touches = new[] { t };
                Engine.Frame();
                Input.touches[0].phase = TouchPhase.Stationary;
                Engine.Run(float.Parse(w[3]));
                Input.touches[0].phase = TouchPhase.Ended;
                Engine.Frame();
                Input.touches = new Touch[0];
                break;
            // prefs, show and quit return here, so they run no frames and the game does not
            // advance.
            case "prefs": Prefs(w); return;
            case "show": Show(); return;
            case "quit": Application.quit = true; return;
            default: Console.WriteLine("commands: click|press|release NAME [N], type TEXT, send NAME METHOD [ARG], hold KEY S, touch X Y S, tilt X, platform android|desktop, wait S, show, prefs [KEY VALUE], quit"); return;
        }
        Engine.Frame();
        // After the first frame it keeps running frames while a request is in flight, up to 600
        // more, so a request that never ends cannot hang the prompt.
        for (int i = 0; Engine.Busy && i < 600; i++) Engine.Frame();
    }

    /// <summary>The active object of that name; an optional number picks among several (from 0).</summary>
    static GameObject Find(string[] w)
    {
        GameObject[] found = Engine.Find(w[1]);
        // For example "click back 1" picks the second active "back"; for send, w[2] is the method
        // name, so the index stays 0.
        int n = w.Length > 2 && w[0] != "send" ? int.Parse(w[2]) : 0;
        if (found.Length <= n) throw new ArgumentException("no active object named " + w[1]);
        return found[n];
    }

    /// <summary>Lists the prefs, or sets one: an int, a float (with a dot) or a string.</summary>
    static void Prefs(string[] w)
    {
        if (w.Length > 2)
        {
            string v = string.Join(" ", w.Skip(2));
            if (int.TryParse(v, out int i)) PlayerPrefs.SetInt(w[1], i);
            else if (float.TryParse(v, out float f)) PlayerPrefs.SetFloat(w[1], f);
            else PlayerPrefs.SetString(w[1], v);
        }
        // All prefs are listed after any set, so the new value is shown.
        foreach (var p in PlayerPrefs.All) Console.WriteLine(p.Key + " = " + p.Value);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        foreach (GameObject o in Engine.Objects)
        {
            // Newlines are replaced so each label prints on one line.
            if (o.GetComponent<UILabel>() != null) Console.WriteLine("label " + o.name + ": " + o.GetComponent<UILabel>().text.Replace("\n", " "));
        }
        // Buttons are the objects that Scenes.Button built with a UIPlaySound; "shown" lists the
        // objects tagged "sprite".
        Console.WriteLine("buttons: " + string.Join(", ", Engine.Objects.Where(o => o.GetComponent<UIPlaySound>() != null).Select(o => o.name)));
        Console.WriteLine("shown: " + string.Join(", ", Engine.Objects.Where(o => o.tag == "sprite").Select(o => o.name)));
    }
}
