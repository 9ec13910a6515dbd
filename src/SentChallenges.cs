using UnityEngine;

/// <summary>
/// The challenges this player sent, listed as ChallengesListHandler lists players.
/// </summary>
public class SentChallenges : ChallengesListHandler
{
    void Awake()
    {
        URL = AdManagerOld.Url + "getSentChallenges.php?uid=" + AdManagerOld.UDID + "&pos=";
    }
}
