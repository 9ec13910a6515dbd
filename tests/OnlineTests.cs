/*
 * Runs the online screens against a local game server that Host starts, seeding players and
 * challenges by posting to the server's own pages, and checking the lists, labels and PlayerPrefs
 * that result. xUnit creates a new test class instance for each test, so OwnServer's constructor
 * and Dispose wrap every test: they clear the server address and set the device id to "me".
 * OnlineTests also fails any test whose run logged a line containing "Exception", such as the line
 * that Coroutine.Step logs when a coroutine throws.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;
using static MenuTests;

// Each test as device "me" on a server of its own (Dispose stops it and clears the address, so the
// next Host.Start starts a fresh one).
public class OwnServer : IDisposable
{
    public OwnServer()
    {
        // A null address makes the next Host.Start bring up a new server, and the server then sees
        // this player as uid "me".
        AdManagerOld.Url = null;
        Environment.SetEnvironmentVariable("DEVICE_ID", "me");
    }

    public virtual void Dispose()
    {
        // The server is stopped before the address and device id are cleared, so neither of them
        // leaks into the next test.
        Host.Server.Stop();
        AdManagerOld.Url = null;
        Environment.SetEnvironmentVariable("DEVICE_ID", null);
    }
}

// The online screens: going online, the challenge screen, push messages and the player and
// challenge lists.
public class OnlineTests : OwnServer
{
    static readonly HttpClient client = new HttpClient();

    /// <summary>
    /// The base Dispose runs first, so the server stops even when the log check below throws.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        Assert.DoesNotContain(Debug.lines, l => l.Contains("Exception"));
    }

    // Seeds the server through its own pages.
    internal static void Post(string page, string form)
    {
        // Blocks on the response and throws on a non-2xx status, failing the test while seeding;
        // AdManagerOld.Url is only set after Host.Start, so every test starts the host before it
        // posts.
        client.PostAsync(AdManagerOld.Url + page + ".php", new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
    }

    internal static void Player(string uid, int score)
    {
        // The uid also serves as the display name; the score is a lap time in seconds, shown as
        // hh:mm:ss (10 becomes 00:00:10).
        Post("setPlayerData", "email=m&gcm=1&name=" + uid + "&uid=" + uid + "&score=" + score);
    }

    // A list column's texts, row by row (null for a button).
    static string[] Column(string header)
    {
        Transform t = Engine.Find(header)[0].transform;
        // Rows are the header's children in order; the ?. operator gives null for a child that has
        // no UILabel, which is a button.
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<UILabel>()?.text).ToArray();
    }

    [Fact]
    public void OnlineOpensChallengeScreenOrErrorPopup()
    {
        Host.Start("menuscene");
        Run("click online");
        Assert.Equal("challengeaccept", Application.loadedLevelName);
        // Going online sets gameplay to 1, where going offline leaves it at 0.
        Assert.Equal(1, PlayerPrefs.GetInt("gameplay"));
        Run("click back");
        // Nothing listens on port 1, so the request fails and the error popup appears instead of
        // the challenge screen.
        AdManagerOld.Url = "http://127.0.0.1:1/";
        Run("click online");
        Assert.Single(Engine.Find("errorpopup"));
        Run("click okerror");
        Assert.Empty(Engine.Find("errorpopup"));
    }

    [Fact]
    public void ChallengeScreenShowsBestTimeAndRegistersNewPlayersOnly()
    {
        Host.Start("menuscene");
        Player("known", 5);
        Run("click online");
        Assert.Equal("Your time : 00:16:40", Engine.Find("timelabel")[0].GetComponent<UILabel>().text);
        // The new player "me" is registered with the local best time of 1000.
        Assert.Equal("1000", Host.Server.HighScore("me"));
        Environment.SetEnvironmentVariable("DEVICE_ID", "known");
        Run("click back", "click online");
        Assert.Equal("5", Host.Server.HighScore("known"));
        // "known" keeps its score of 5 rather than being registered again, so the server holds
        // just the two players.
        Assert.Equal(2, Host.Server.PlayerCount);
    }

    [Fact]
    public void PushMessageResendsPlayerData()
    {
        Host.Start("menuscene");
        Player("me", 7);
        Run("click online", "send gcmreceiver onGCMReceived hi");
        // The push message sends the local best time of 1000 again, overwriting the seeded 7.
        Assert.Equal("1000", Host.Server.HighScore("me"));
    }

    [Fact]
    public void TopFiveShowsLowestTimesAndOwnRow()
    {
        Host.Start("menuscene");
        int[] times = { 70, 10, 50, 20, 60, 40 };
        for (int i = 0; i < 6; i++) Player("p" + i, times[i]);
        Player("me", 30);
        Run("click online", "click challengetop");
        // Sorted ascending, the times give p1 10, p3 20, me 30, p5 40 and p2 50; p4 (60) and p0
        // (70) fall outside the top five.
        Assert.Equal(new[] { "p1", "p3", "me", "p5", "p2" }, Column("nameheader"));
        Assert.Equal(new[] { "00:00:10", "00:00:20", "00:00:30", "00:00:40", "00:00:50" }, Column("timeheader"));
        // The player's own row shows "You!" in place of a challenge button, so only 4 of the 5
        // rows get buttons.
        Assert.Equal(new[] { null, null, "You!", null, null }, Column("buttonheader"));
        Assert.Equal(4, Engine.Find("challengebutton(Clone)").Length);
    }

    [Fact]
    public void ChallengeListPagesAndChallengesARow()
    {
        Host.Start("menuscene");
        // p0 to p6 get times 10 to 16, except p5, which gets 0.
        for (int i = 0; i < 7; i++) Player("p" + i, i == 5 ? 0 : 10 + i);
        Run("click online", "click challengeothers");
        Assert.Equal(new[] { "p0", "p1", "p2", "p3", "p4" }, Column("nameheader"));
        Run("click nextchallengelist");
        // Page two holds p5, whose time of 0 shows as ----NA----, then p6 at 16 s and me at 1000
        // s.
        Assert.Equal(new[] { "----NA----", "00:00:16", "00:16:40" }, Column("timeheader"));
        Assert.Equal(new[] { null, null, "You!" }, Column("buttonheader"));
        // Index 1 is the second button on the page; since "me" has none, that is p6's row.
        Run("click challengebutton(Clone) 1");
        Assert.Equal("upgrade", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("ischallenge"));
        Assert.Equal("p6", PlayerPrefs.GetString("OpponentUUID"));
        Assert.Equal("p6", PlayerPrefs.GetString("OpponentName"));
        Assert.Equal(16f, PlayerPrefs.GetFloat("OpponentLapTime"));
    }

    [Fact]
    public void AcceptListPagesAndAcceptsARow()
    {
        Host.Start("menuscene");
        // c0 to c5 challenge me with times 20 to 25; the challenge to "other" must not appear in
        // my list.
        for (int i = 0; i < 6; i++) Post("challenge", "from=c" + i + "&name=c" + i + "&to=me&score=" + (20 + i));
        Post("challenge", "from=c0&to=other&score=9");
        PlayerPrefs.SetInt("ischallenge", 1);
        Run("click online", "click acceptchallenges");
        Assert.Equal(new[] { "c0", "c1", "c2", "c3", "c4" }, Column("nameheader"));
        Run("click nextacceptlist");
        // Page two holds only c5, the sixth challenge, with a time of 25 s.
        Assert.Equal(new[] { "00:00:25" }, Column("timeheader"));
        Run("click acceptbutton(Clone)");
        Assert.Equal("upgrade", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("ischallenge"));
        // c5's challenge was the sixth one posted, and it comes back as challengeid 6.
        Assert.Equal(new[] { "6", "c5", "c5", "0", "0" }, new[] { "challengeid", "OpponentUUID", "OpponentName", "win", "loose" }.Select(PlayerPrefs.GetString));
        Assert.Equal(25f, PlayerPrefs.GetFloat("OpponentLapTime"));
    }

    [Fact]
    public void SentChallengesListsOwnChallengesByPage()
    {
        Host.Start("menuscene");
        // Six challenges from me, with times 30 to 35; the one from p0 to me must not be listed
        // among the sent ones.
        for (int i = 0; i < 6; i++) Post("challenge", "from=me&to=p" + i + "&score=" + (30 + i));
        Post("challenge", "from=p0&to=me&score=9");
        Run("click online", "click sentchallenges");
        Assert.Equal(new[] { "00:00:30", "00:00:31", "00:00:32", "00:00:33", "00:00:34" }, Column("timeheader"));
        Run("click nextsentchallenge");
        // Five rows fill page one, so only the time of 35 is left for page two.
        Assert.Equal(new[] { "00:00:35" }, Column("timeheader"));
    }
}
