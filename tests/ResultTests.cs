/*
 * Rides a race on racetrack1 until the scene switches to a result screen, then checks labels,
 * prefs, money and what the test server recorded. The setup delegate passed to RaceTo sets the
 * prefs that choose the offline, challenge or answered-challenge flow before the race is started.
 * OwnServer provides Host.Server, whose HighScore, WinOf, LostOf and IsAnswered show what the game
 * reported.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuTests;
using static RaceTests;

// A race ridden to its end on racetrack1, then the offline, challenge and answered-challenge result
// screens.
public class ResultTests : OwnServer
{
    /// <summary>
    /// Formats seconds as hours, minutes and seconds, each floored to two digits; 3725 gives
    /// "01:02:05".
    /// </summary>
    static string Clock(float t) { return string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(t / 3600), Math.Floor(t / 60 % 60), Math.Floor(t % 60)); }

    // A race from the upgrade screen, with prefs set by the given setup, ridden to the result scene.
    static void RaceTo(string scene, Action setup)
    {
        Host.Start("upgrade");
        setup();
        Host.Command("click race");
        Host.Command("click skipanimation");
        // Waits up to 400 steps of 0.1 s, about 40 seconds of game time, for the target scene;
        // commands go straight to Host, so logged exceptions are not checked here.
        for (int i = 0; i < 400 && Application.loadedLevelName != scene; i++) Host.Command("wait 0.1");
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void OfflineFinishShowsTimeAndPositionThenRestarts()
    {
        RaceTo("result", () => { });
        float laptime = PlayerPrefs.GetFloat("LapTime");
        Assert.InRange(laptime, 10, 30);
        Assert.Equal(Clock(laptime), Label("playertime"));
        int position = GameObject.FindGameObjectWithTag("racemanager").GetComponent<RaceManager>().finishposition;
        Assert.InRange(position, 1, 4);
        Assert.Equal(position.ToString(), Label("playerposition"));
        // No high score is stored until the gcmreceiver gets a message, after which the server
        // holds 1000 for "me".
        Assert.Null(Host.Server.HighScore("me"));
        Host.Command("send gcmreceiver onGCMReceived hi");
        Assert.Equal("1000", Host.Server.HighScore("me"));
        Host.Command("click restart");
        Assert.Equal("intro", Application.loadedLevelName);
        Assert.Null(GameObject.FindGameObjectWithTag("racemanager"));
        Assert.DoesNotContain(Debug.lines, l => l.Contains("Exception"));
    }

    /// <summary>
    /// Prefs that make the next race a challenge against the player "rival", shown as "Rival".
    /// </summary>
    static void Challenger()
    {
        PlayerPrefs.SetInt("gameplay", 1);
        PlayerPrefs.SetInt("ischallenge", 1);
        PlayerPrefs.SetString("OpponentUUID", "rival");
        PlayerPrefs.SetString("OpponentName", "Rival");
    }

    [Fact]
    public void ChallengeIsStoredOrReportedUnsent()
    {
        Host.Start("upgrade");
        // Registers "me" with score 1000 on the test server before the challenge is sent.
        OnlineTests.Player("me", 1000);
        RaceTo("challengeresult", Challenger);
        float laptime = PlayerPrefs.GetFloat("LapTime");
        Assert.Equal(11000, PlayerPrefs.GetInt("money"));
        Assert.Equal("Successfully challenged\nRival with\n Lap-Time of " + Clock(laptime), Label("challengetext"));
        Assert.Equal("0", Host.Server.WinOf("1"));
        Assert.Equal(laptime, PlayerPrefs.GetFloat("besttime"));
        // The lap time is saved as besttime and also reported as the server high score, matching
        // to three decimals.
        Assert.Equal(laptime, float.Parse(Host.Server.HighScore("me")), 3);

        string url = AdManagerOld.Url;
        // Port 1 on the loopback address is used so the challenge request fails to connect; the
        // URL is restored before the assertions so later requests reach the server again.
        AdManagerOld.Url = "http://127.0.0.1:1/";
        RaceTo("challengeresult", Challenger);
        AdManagerOld.Url = url;
        Assert.Equal("Please check\n internet connection.\n Challenge not send", Label("challengetext"));
        Assert.Null(Host.Server.WinOf("2"));
    }

    [Fact]
    public void AnsweredChallengeShowsCrownsPaysAndReportsCounts()
    {
        Host.Start("upgrade");
        // Three challenges from rival are posted first, so ids 1 to 3 exist for the loop below.
        for (int i = 0; i < 3; i++) OnlineTests.Post("challenge", "from=rival&to=me&score=30");
        string[] crowns = { "mcrown", "playerwinsprite", "opponentloosesprite" };
        string[] lost = { "ocrown", "playerlooseprite", "opponentwinsprite" };
        foreach (int id in new[] { 1, 2, 3 })
        {
            RaceTo("onlineresult", () =>
            {
                PlayerPrefs.SetInt("gameplay", 1);
                PlayerPrefs.SetString("challengeid", id.ToString());
                // Only race 2 gets an opponent lap time of 1 second, which the player cannot beat,
                // so it shows the lost sprites and pays 10500 instead of 12000.
                PlayerPrefs.SetFloat("OpponentLapTime", id == 2 ? 1f : 1000f);
                if (id < 3) PlayerPrefs.SetString("win", "2");
                PlayerPrefs.SetString("loose", "3");
            });
            Assert.Equal(id == 2 ? lost : crowns, Shown().Where(n => crowns.Contains(n) || lost.Contains(n)));
            Assert.Equal(id == 2 ? 10500 : 12000, PlayerPrefs.GetInt("money"));
        }
        // Win and loss counts that the server must hold once the three answered races have been
        // reported.
        Assert.Equal(new[] { "3", "3", "2", "4" }, new[] { Host.Server.WinOf("1"), Host.Server.LostOf("1"), Host.Server.WinOf("2"), Host.Server.LostOf("2") });
        // Without a "win" pref the report throws and is not sent; the screen is shown all the same.
        Assert.False(Host.Server.IsAnswered("3"));
    }
}
