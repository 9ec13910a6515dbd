// The race scene: a straight track with a track point every 50 m, the player and three opponents
// side by side at the start line, FinishLineEnabler's trigger halfway and the finish line at the end.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Metres along z: 800 gives 800 / 50 + 1 = 17 track points, at z = 0, 50, ... 800.
    /// </summary>
    const int TrackLength = 800;

    static void RegisterRace()
    {
        Engine.RegisterScene("racetrack1", RaceTrack);
    }

    static void RaceTrack()
    {
        // The +1 puts the last point on the finish line at z = 800.
        Transform[] points = new Transform[TrackLength / 50 + 1];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Make("trackpoint" + i).transform;
            points[i].position = new Vector3(0, 0, i * 50);
        }
        Add<InputManager>("inputmanager");
        // BikeResetHandler and WrongDirectionHandler share this one array of points.
        Add<BikeResetHandler>("bikeresethandler", "bikeresethandler").trackpoints = points;
        Add<WrongDirectionHandler>("wrongdirectionhandler", "wrongdirectionhandler").trackpoints = points;

        // The player starts at x = -3 and the opponents at 2i - 1, that is -1, 1 and 3, so the
        // four bikes stand 2 m apart on z = 0.
        dynamic player = RaceBike("playerbike", "playerbike", -3, typeof(BikerControl));
        GameObject p = player.gameObject;
        p.AddComponent<AudioSource>();
        p.AddComponent<InputController>();
        player.switchGear = Add<AudioSource>("gearswitch", null, p);
        player.bikerbody = player.transform;
        // This finds the capsule that RaceBike placed three levels below the root.
        player.bikecollider = player.GetComponentInChildren<CapsuleCollider>();
        player.brakelight = Make("brakelight", null, p);
        player.particleaccel = Make("particleaccel", null, p);
        player.particledrive = Make("particledrive", null, p);
        player.nitrosparticle = new[] { Make("nitroparticle", null, p) };
        player.bikelights = new[] { Make("bikelight", null, p) };
        for (int i = 0; i < 3; i++)
        {
            dynamic opponent = RaceBike("opponent" + i, "opponent", 2 * i - 1, typeof(OpponentBikerControl));
            // This replaces RaceBike's 1000: the opponents get 950, 1000 and 1050, from just under
            // the player's torque to just over it.
            opponent.torque = 950 + 50 * i;
            opponent.gameObject.AddComponent<SteerBehaviour>().trackpoints = points;
        }

        // The camera's CamSmoothFollow looks up the "playerbike" tag in Start, so the player bike
        // built above must exist when the scene starts.
        GameObject camera = Music("maincamera", "MainCamera").gameObject;
        camera.AddComponent<CamSmoothFollow>();
        camera.AddComponent<MotionBlur>();

        GameObject lights = Make("startlights", "startlightcontroller");
        // The three start lights are children of the controller and are tagged "sprite", so show
        // lists whichever are active.
        lights.AddComponent<StartLightController>().lights = new[]
        {
            Make("startlight1", "sprite", lights), Make("startlight2", "sprite", lights), Make("startlight3", "sprite", lights)
        };

        GameObject hud = Make("hud");
        HudController hudcontroller = Add<HudController>("hudcontroller");
        hudcontroller.nitrometer = Add<UISlider>("nitrometer", null, hud).gameObject;
        hudcontroller.needle = Make("needle", null, hud);
        hudcontroller.labelspeed = Label("speed", null, hud).gameObject;
        hudcontroller.eliminationtimer = Label("eliminationtimer", null, hud).gameObject;
        hudcontroller.playereliminated = Label("playereliminated", null, hud).gameObject;
        hudcontroller.laptime = Label("laptime", null, hud).gameObject;
        hudcontroller.position = Label("position", null, hud).gameObject;
        hudcontroller.totalplayers = Label("totalplayers", null, hud).gameObject;
        hudcontroller.currentlap = Label("currentlap", null, hud).gameObject;
        hudcontroller.totallaps = Label("totallaps", null, hud).gameObject;
        hudcontroller.wrongwaysprite = Make("wrongway", "sprite", hud);
        Button("nitro", hud);
        Button("reset", hud);
        Button("skipanimation");

        PauseResumeHandler pause = Add<PauseResumeHandler>("pauseresumehandler", "pauseresumehandler");
        pause.pausebutton = Button("pausegame", hud);
        pause.pauseresumecenter = Make("pausemenu");
        Button("resumegame", pause.pauseresumecenter);
        Button("exitmainmenu", pause.pauseresumecenter);

        BoxCollider halfway = Add<BoxCollider>("halfway");
        BoxCollider finish = Add<BoxCollider>("finishline");
        finish.gameObject.AddComponent<FinishLine>();
        halfway.gameObject.AddComponent<FinishLineEnabler>().finishline = finish.gameObject;
        // Each trigger is 400 m wide in x and 4 m deep, so it covers every lane, from x = -3 to 3.
        foreach (BoxCollider box in new[] { halfway, finish })
        {
            box.isTrigger = true;
            box.size = new Vector3(400, 4, 4);
        }
        // Halfway is at z = 400 and the finish at z = 800, on the last track point; the bikes
        // start at z = 0 and travel toward +z.
        halfway.transform.position = new Vector3(0, 0, TrackLength / 2);
        finish.transform.position = new Vector3(0, 0, TrackLength);

        RaceManager race = Add<RaceManager>("racemanager", "racemanager");
        race.hud = hudcontroller;
        // RaceManager measures each bike's distance to this transform to rank positions.
        race.finishline = finish.transform;

        // The GUITexture is added before SceneFadeInOut, on the same object.
        SceneFadeInOut fade = Make("fade").AddComponent<GUITexture>().gameObject.AddComponent<SceneFadeInOut>();
        fade.startlight = lights;
        fade.racemanager = race.gameObject;
        fade.hud = hud;
        Add<StartPoint>("startline", "startline").fade = fade;
    }

    /// <summary>
    /// A bike root with its control, at x on the start line: it travels along -forward, so it and
    /// its wheel colliders are turned round; its collider sits three parents below it.
    /// </summary>
    static Component RaceBike(string name, string tag, float x, System.Type control)
    {
        // The tag is how RaceManager and CamSmoothFollow find the bike roots: "playerbike" or
        // "opponent".
        GameObject root = Make(name, tag);
        // 1000 x 9 (first gear) / 0.5 m / 120 kg = 150 m/s2: past the 2 m/s the controls zero, in one step.
        Rigidbody body = root.AddComponent<Rigidbody>();
        body.mass = 120;
        body.drag = 1;
        root.AddComponent<BikerRaceProperties>();
        // Holding the control as dynamic lets the same field assignments serve whichever control
        // type is passed.
        dynamic c = root.AddComponent(control);
        c.biketransform = root.transform;
        c.automatic = true;
        c.torque = 1000f;
        Add<Animator>("biker", null, root);
        // The path root/a/b/collider puts the capsule three parents below the root, which is the
        // depth FinishLine walks up to find BikerRaceProperties.
        Add<CapsuleCollider>("collider", null, Make("b", null, Make("a", null, root)));
        c.frontwheel = Make("frontwheel", null, root);
        c.backwheel = Make("backwheel", null, root);
        c.frontWheelcollider = Add<WheelCollider>("frontwheelcollider", null, root).gameObject;
        c.backWheelcollider = Add<WheelCollider>("backwheelcollider", null, root).gameObject;
        c.frontWheelcollider.transform.localRotation = Quaternion.Euler(0, 180, 0);
        c.backWheelcollider.transform.localRotation = Quaternion.Euler(0, 180, 0);
        c.steerpoint = Make("steerpoint", null, root).transform;
        // Local z = -1 puts the steer point 1 m ahead in the direction of travel.
        c.steerpoint.localPosition = new Vector3(0, 0, -1);
        c.mapmarker = Make("mapmarker", null, root).transform;
        c.nametext = Add<TextMesh>("nametext", null, root).gameObject;
        // The root is placed last; the children made above keep their local offsets and move and
        // turn with it.
        root.transform.position = new Vector3(x, 0, 0);
        root.transform.rotation = Quaternion.Euler(0, 180, 0);
        return c;
    }
}
