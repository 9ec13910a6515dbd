/*
 * Drives the real game scripts through text commands given to Host.Command (click, type, send,
 * wait, hold, prefs, platform) and checks the results in PlayerPrefs, the loaded level name,
 * UILabel texts and the lines Debug has logged. Test parallelization is turned off for the whole
 * assembly because Engine's object list and PlayerPrefs are static, so tests running at once would
 * share them. Run and Label are shared with OnlineTests through a using static import.
 */
using System.Collections;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// First start, alias, menu buttons, garage, settings, language, Android extras and button sounds,
// through the host's scene builders and the real scripts.
public class MenuTests
{
    public static void Run(params string[] commands)
    {
        // Commands run in the order given, and no result is checked here; the assertions that
        // follow do that.
        foreach (string c in commands) Host.Command(c);
    }

    public static string Label(string name)
    {
        // Reads the first object with that name, so if none exists the [0] index throws
        // IndexOutOfRangeException.
        return Engine.Find(name)[0].GetComponent<UILabel>().text;
    }

    [Fact]
    public void FirstStartWritesPrefsAndPlaysIntroMusic()
    {
        Host.Start("intro");
        // Comparing object arrays checks all six defaults in one assertion and keeps types apart,
        // so money and currentbike must come back as ints and the rest as floats.
        Assert.Equal(new object[] { 10000, 1000f, 0.5f, 1f, 2f, 0 },
                     new object[] { PlayerPrefs.GetInt("money"), PlayerPrefs.GetFloat("besttime"), PlayerPrefs.GetFloat("music"),
                                    PlayerPrefs.GetFloat("sound"), PlayerPrefs.GetFloat("sensitivty"), PlayerPrefs.GetInt("currentbike") });
        // The music controller's volume takes the music pref of 0.5.
        Assert.Equal(0.5f, GameObject.FindGameObjectWithTag("musiccontroller").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void AliasIsAskedForThenSavedAndTheIntroMovesOn()
    {
        Host.Start("intro");
        Run("send introcontroller introcontroller", "click createalias");
        // With nothing typed, the alias is rejected and the scene stays on intro.
        Assert.Equal("Invalid Alias", Label("aliaserror"));
        Assert.Equal("intro", Application.loadedLevelName);
        Run("type Ann", "click createalias");
        Assert.Equal("Ann", PlayerPrefs.GetString("alias"));
        Assert.Equal("menuscene", Application.loadedLevelName);

        Engine.Load("intro");
        // With an alias already saved, no popup appears: the scene is still intro after 1.9 s and
        // reaches menuscene by 2.1 s, so the automatic move falls inside that 0.2 s window.
        Run("send introcontroller introcontroller", "wait 1.9");
        Assert.Empty(Engine.Find("aliaspopup"));
        Assert.Equal("intro", Application.loadedLevelName);
        Run("wait 0.2");
        Assert.Equal("menuscene", Application.loadedLevelName);
    }

    [Fact]
    public void MenuButtonsOpenTheirScenesAndBack()
    {
        Host.Start("menuscene");
        string[] expected = { "upgrade", "menuscene", "garage", "menuscene", "settings", "menuscene" };
        string[] clicks = { "offline", "back", "garage", "back", "settings", "back" };
        // expected[i] is the level after clicks[i], so each back click returns to menuscene.
        for (int i = 0; i < clicks.Length; i++)
        {
            Run("click " + clicks[i]);
            Assert.Equal(expected[i], Application.loadedLevelName);
        }
        // Going offline leaves gameplay at 0, whereas the online button sets it to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("gameplay"));
        Run("click exitgame");
        Assert.True(Application.quit);
    }

    [Fact]
    public void GarageStepsRoundAndBuysOnlyWithEnoughMoney()
    {
        Host.Start("garage");
        Run("click previousbike");
        // previousbike from bike 0 wraps round to bike2, which is then the only active object
        // tagged sprite.
        Assert.Equal(new[] { "bike2" }, System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("sprite"), o => o.name));
        Run("click buybike");
        Assert.Equal("Not enough money", Label("garageinfo"));
        Assert.Equal(10000, PlayerPrefs.GetInt("money"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentbike"));
        // Two nextbike clicks from bike2 land on the bike saved as currentbike 1; buying it costs
        // 5000 of the 10000.
        Run("click nextbike", "click nextbike", "click buybike");
        Assert.Equal(5000, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentbike"));
        Assert.Equal("Money : 5000\nOwned", Label("garageinfo"));
        Run("click previousbike", "click buybike");
        // Bike 0 is owned from the start, so buying it again only selects it, and money stays at
        // 5000.
        Assert.Equal(0, PlayerPrefs.GetInt("currentbike"));
        Assert.Equal(5000, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void SettingsResetRestoresFirstRunValues()
    {
        Host.Start("settings");
        Run("prefs music 0.1", "prefs sound 0.2", "prefs sensitivty 3.5", "click resetsettings");
        // These are the same values that a first start writes.
        Assert.Equal(new[] { 0.5f, 1f, 2f }, new[] { PlayerPrefs.GetFloat("music"), PlayerPrefs.GetFloat("sound"), PlayerPrefs.GetFloat("sensitivty") });
    }

    [Fact]
    public void SpanishLanguageRowAndTimeLabel()
    {
        Host.Start("settings");
        Assert.Equal("Español", Label("language_es name"));
        Assert.Equal("Spanish", Label("language_es englishname"));
        Run("send language_es SwitchLanguage");
        // The label is read in the newly loaded scene, so the language chosen in settings carries
        // across scene loads.
        Engine.Load("challengeaccept");
        string text = GameObject.FindGameObjectWithTag("challengeaccepthandler").GetComponent<ChallengeAcceptHandler>().timeLabel.text;
        // English is restored before the assertion, so a failure cannot leave Spanish behind for
        // later tests; 00:16:40 is the default best time of 1000 s, that is 16 min 40 s.
        Language.SwitchLanguage("en");
        Assert.Equal("Tu tiempo : 00:16:40", text);
    }

    [Fact]
    public void AndroidBackShowsExitPromptAndRateOpensMarket()
    {
        Host.Start("intro");
        Run("hold Escape 0.1");
        Assert.DoesNotContain(Debug.lines, l => l.EndsWith(".showExitCP"));
        // Escape shows the exit prompt only after the platform is switched to Android.
        Run("platform android", "hold Escape 0.1");
        Assert.Contains(Debug.lines, l => l.EndsWith(".showExitCP"));
        Engine.Load("menuscene");
        Run("click rateus");
        Assert.Equal("market://details?id=com.example.bikeracing", Application.openedURL);
    }

    [Fact]
    public void ButtonClickPlaysItsClip()
    {
        Host.Start("menuscene");
        Run("click settings");
        // The expected line is the format of the stub's AudioSource.PlayOneShot, for a clip named
        // "settings click" whose scale times source volume is 1.
        Assert.Contains("Sound: settings click at volume 1", Debug.lines);
    }

    class Probe : MonoBehaviour
    {
        public int steps;

        public IEnumerator Count()
        {
            // One step happens before the yield and one after, so steps shows how far the
            // coroutine has run.
            steps++;
            yield return 0;
            steps++;
        }
    }

    [Fact]
    public void EngineRunsCoroutineToFirstYieldAndDefersDestroyAndLoad()
    {
        Host.Start("menuscene");
        Probe probe = new GameObject("probe").AddComponent<Probe>();
        probe.StartCoroutine(probe.Count());
        // StartCoroutine runs the routine up to its first yield before returning.
        Assert.Equal(1, probe.steps);
        Object.Destroy(probe.gameObject);
        Application.LoadLevel("settings");
        // Destroy and LoadLevel are only queued: until the next frame the object still compares
        // non-null and the level is unchanged.
        Assert.True(probe.gameObject != null);
        Assert.Equal("menuscene", Application.loadedLevelName);
        Engine.Frame();
        // The frame resumes the coroutine for its second step, destroys the object, which then
        // equals null under Object's ==, and loads the queued level.
        Assert.Equal(2, probe.steps);
        Assert.True(probe.gameObject == null);
        Assert.Equal("settings", Application.loadedLevelName);
    }
}
