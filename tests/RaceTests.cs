/*
 * Drives whole races on the racetrack1 scene through text commands sent to Host, then checks HUD
 * labels, sprite names, tags, Bike getters and player prefs. Run and Until are the shared drivers:
 * every command batch is followed by a scan of Debug.lines for "Exception", and Until advances the
 * game in 0.1 second waits. Race is the common setup for most tests, and ResultTests calls Until,
 * Race and Shown as well. Label comes from MenuTests through the static import.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuTests;

// The race on the racetrack1 builder: start, ride, nitro, upgrade, opponents, HUD, reset and pause,
// and Bike's rules.
public class RaceTests
{
    /// <summary>
    /// Each test step goes through here, so an exception logged by any earlier command fails the
    /// step that follows it.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string c in commands) Host.Command(c);
        Assert.DoesNotContain(Debug.lines, l => l.Contains("Exception"));
    }

    /// <summary>
    /// The condition is checked before each wait, so an already true condition costs no time; with
    /// seconds = 4.5, at most 45 waits of 0.1 run before the assertion fails.
    /// </summary>
    internal static void Until(Func<bool> done, float seconds)
    {
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < seconds, "timed out");
            Run("wait 0.1");
        }
    }

    static GameObject Player { get { return GameObject.FindGameObjectWithTag("playerbike"); } }
    static Bike Bike { get { return Player.GetComponent<Bike>(); } }
    /// <summary>
    /// Names of every engine object tagged "sprite", in engine order; tests compare these arrays as
    /// sequences.
    /// </summary>
    internal static string[] Shown() { return Engine.Objects.Where(o => o.tag == "sprite").Select(o => o.name).ToArray(); }
    /// <summary>
    /// The tests read the negated forward axis as the bike's heading, and holding LeftArrow is
    /// expected to make its x negative.
    /// </summary>
    static Vector3 Heading() { return -Player.transform.forward; }

    // From the upgrade screen, with the given prefs, to the start of the race.
    internal static void Race(params string[] prefs)
    {
        Host.Start("upgrade");
        foreach (string p in prefs) Run("prefs " + p);
        Run("click race", "click skipanimation");
        // Returns only once the player's BikerControl reports the race started, or fails after 10
        // seconds.
        Until(() => Player.GetComponent<BikerControl>().getStartRace(), 10);
    }

    [Fact]
    public void FadeHudAndLightsStartTheRace()
    {
        // Runs the same start sequence with and without skipping the animation; without the skip,
        // the HUD gets 6 seconds to appear instead of 4.5.
        foreach (bool skip in new[] { true, false })
        {
            Host.Start("upgrade");
            Run("click race", "wait 2");
            Assert.Equal("racetrack1", Application.loadedLevelName);
            Assert.Equal(0, Bike.animatorstate(0));
            if (skip) Run("click skipanimation");
            Until(() => Engine.Find("laptime").Length > 0, skip ? 4.5f : 6);
            Assert.Equal(new[] { "/1", "1", "/4", "3" }, new[] { Label("totallaps"), Label("currentlap"), Label("totalplayers"), Label("position") });
            // Lights are timed from the moment the lap time label appears: one light after 0.5 s,
            // two after 1.5 s, none after 3.5 s, when every bike's animator is in state 1.
            Run("wait 0.5");
            Assert.Equal(new[] { "startlight1" }, Shown());
            Assert.Equal(5, Bike.animatorstate(0));
            Run("wait 1");
            Assert.Equal(2, Shown().Length);
            Run("wait 2");
            Assert.Empty(Shown());
            Assert.Equal(1, Bike.animatorstate(0));
            Assert.True(GameObject.FindGameObjectsWithTag("opponent").All(o => o.GetComponent<Bike>().animatorstate(0) == 1));
        }
    }

    [Fact]
    public void RideSpeedsUpShiftsTurnsAndBrakes()
    {
        Race();
        Run("wait 5");
        Assert.True(Bike.getCurrentGear() > 2 && int.Parse(Label("speed")) > 60);
        // The speed label is the Bike speed halved and truncated, so a speed of 130.7 shows "65".
        Assert.Equal((int)(Bike.getSpeed() / 2), int.Parse(Label("speed")));
        Assert.NotEqual(28f, Engine.Find("needle")[0].transform.rotation.eulerAngles.z, 0);
        Assert.Equal(1f, Engine.Find("nitrometer")[0].GetComponent<UISlider>().sliderValue);
        Assert.Contains(Debug.lines, l => l.Contains("gearswitch plays"));
        Run("hold LeftArrow 1");
        Assert.True(Heading().x < -0.05f);
        Run("platform android", "tilt 0.3", "wait 3");
        Assert.True(Heading().x > 0.05f);
        // After ResetAxes the current tilt becomes the new neutral, so the heading must stay
        // within two decimals over the next 2 seconds.
        Run("send playerbike ResetAxes", "wait 1");
        float calibrated = Heading().x;
        Run("wait 2");
        Assert.Equal(calibrated, Heading().x, 2);
        // Touching the screen for one second with no tilt is expected to bring speed under 10 and
        // drop back to first gear.
        Run("tilt 0", "touch 10 10 1");
        Assert.True(Bike.getSpeed() < 10 && Bike.getCurrentGear() == 1);
    }

    [Fact]
    public void BikeBrakesOnClosedThrottleAndDrivesInGear()
    {
        Race();
        WheelCollider[] wheels = Player.GetComponentsInChildren<WheelCollider>();
        // fixedupdate is called directly so the wheel torques can be read right after setAccel,
        // without waiting for physics frames.
        Bike.setAccel(0);
        Bike.fixedupdate();
        Assert.True(wheels.All(w => w.brakeTorque == 2000) && wheels[1].motorTorque == 0);
        Bike.setAccel(0.5f);
        Bike.fixedupdate();
        // At half throttle, wheels[1] must get 1000 * 9 * 0.5 = 4500 motor torque with no brake on
        // any wheel.
        Assert.True(wheels.All(w => w.brakeTorque == 0) && wheels[1].motorTorque == 1000 * 9 * 0.5f);
    }

    [Fact]
    public void NitroDrainsPushesAndRefills()
    {
        // "isnitrofull 1" starts the gauge full, so the first reading is exactly 100.
        Race("isnitrofull 1");
        Run("wait 3");
        Assert.Equal(100f, Bike.getNitroLevel());
        float speed = Bike.getSpeed();
        Run("press nitro", "wait 2");
        // Two seconds of nitro leave 40 to 60, and one second after release the gauge has refilled
        // to 65 to 85.
        Assert.InRange(Bike.getNitroLevel(), 40, 60);
        Assert.True(Bike.getSpeed() > speed + 50);
        Transform cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Assert.True(Vector3.Distance(cam.position, Player.transform.position) > 5.3f);
        Run("release nitro", "wait 1");
        Assert.InRange(Bike.getNitroLevel(), 65, 85);
    }

    [Fact]
    public void EngineUpgradeIsFaster()
    {
        float[] distance = new float[2];
        for (int i = 0; i < 2; i++)
        {
            // Race 0 runs without the engine upgrade pref and race 1 with it; each is measured by
            // z position after 8 seconds.
            Race("isengineupgrade " + i);
            Run("wait 8");
            distance[i] = Player.transform.position.z;
        }
        Assert.True(distance[1] > distance[0] + 10);
    }

    static string[] Opponents()
    {
        return GameObject.FindGameObjectsWithTag("opponent").Select(o => o.GetComponent<BikerRaceProperties>().bikername).ToArray();
    }

    [Fact]
    public void OpponentsAreNamedAlikeEachRaceAndFollowTheTrack()
    {
        Race();
        // The same three names in the same order must appear after leaving through the pause menu
        // and starting a new race.
        string[] names = { "Franklin", "Dudley", "Reuben" };
        Assert.Equal(names, Opponents());
        Run("wait 8");
        Assert.All(GameObject.FindGameObjectsWithTag("opponent"), o => Assert.True(o.transform.position.z > 200 && Mathf.Abs(o.transform.position.x) < 4));
        Run("click pausegame", "click exitmainmenu", "click offline", "click race");
        Assert.Equal(names, Opponents());
    }

    [Fact]
    public void WrongWayShowsOnlyAfterTwelveSeconds()
    {
        Race();
        // A full left tilt while touching for 3 seconds turns the bike around; wrongDir is set at
        // once, but the position label and sprite change only after 3 more seconds.
        Run("platform android", "tilt -1", "touch 10 10 3", "tilt 0");
        Assert.True(WrongDirectionHandler.wrongDir);
        Assert.NotEqual("-", Label("position"));
        Assert.Empty(Shown());
        Run("wait 3");
        Assert.Equal("-", Label("position"));
        Assert.Equal(new[] { "wrongway" }, Shown());
        Assert.Equal("00:00:06", Label("laptime"));
    }

    [Fact]
    public void ResetPutsTheBikeOnTheTrack()
    {
        Race();
        Run("wait 2", "hold LeftArrow 2", "wait 3");
        Assert.True(Player.transform.position.x < -10);
        Run("click reset");
        Vector3 p = Player.transform.position;
        // The reset point sits on the track centre line at a z that is a multiple of 50, facing
        // +z, with zero velocity.
        Assert.True(Mathf.Abs(p.x) < 0.01f && p.z % 50 < 0.1f);
        Assert.True(Vector3.Distance(Heading(), Vector3.forward) < 0.01f);
        Assert.Equal(0f, Bike.getVelocity().magnitude);
    }

    [Fact]
    public void PauseStopsAndResumeRestores()
    {
        Race();
        AudioSource music = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
        Run("wait 1", "click pausegame");
        Vector3 p = Player.transform.position;
        Run("wait 1");
        // Pausing freezes time, mutes the music and stores sound 0; resuming restores timeScale 1,
        // volume 0.5 and sound 1.
        Assert.True(Time.timeScale == 0 && music.volume == 0 && PlayerPrefs.GetFloat("sound") == 0);
        Assert.Equal(p, Player.transform.position);
        Assert.Contains("Ads: interstitial shown", Debug.lines);
        Run("click resumegame", "wait 1");
        Assert.True(Time.timeScale == 1 && music.volume == 0.5f && PlayerPrefs.GetFloat("sound") == 1);
        Assert.True(Player.transform.position.z > p.z);
        Run("click pausegame", "click exitmainmenu");
        Assert.Equal("menuscene", Application.loadedLevelName);
        // Leaving to the menu must not carry the race manager object over into menuscene.
        Assert.Null(GameObject.FindGameObjectWithTag("racemanager"));
    }
}
