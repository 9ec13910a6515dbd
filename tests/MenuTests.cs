using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs 1-3 and 22-26 (shared/JOBS.md), through the host's scene builders and the real scripts.
public class MenuTests
{
    static void Run(params string[] commands)
    {
        foreach (string c in commands) Host.Command(c);
    }

    [Fact]
    public void FirstStartWritesPrefsAndPlaysIntroMusic()
    {
        Host.Start("intro");
        Assert.Equal(10000, PlayerPrefs.GetInt("money"));
        Assert.Equal(1000f, PlayerPrefs.GetFloat("besttime"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("sensitivty"));
        Assert.Equal(0.5f, GameObject.FindGameObjectWithTag("musiccontroller").GetComponent<AudioSource>().volume);
    }
}
