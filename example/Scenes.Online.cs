// Builders of the online screens: the challenge menu and its four player lists.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterOnline()
    {
        Engine.RegisterScene("challengeaccept", ChallengeAccept);
        Engine.RegisterScene("challenges", () => List<ChallengesListHandler>("challengeslisthandler", "nextchallengelist", "challengebutton"));
        Engine.RegisterScene("accept", () => List<AcceptListHandler>("acceptlisthandler", "nextacceptlist", "acceptbutton"));
        Engine.RegisterScene("sentchallenges", () => List<SentChallenges>("sentchallengehandler", "nextsentchallenge", "challengebutton"));
        Engine.RegisterScene("challengetop", () => List<ChallengeTopHandler>(null, null, "challengebutton"));
    }

    static void ChallengeAccept()
    {
        Add<ChallengeAcceptHandler>("challengeaccepthandler", "challengeaccepthandler").timeLabel = Label("timelabel");
        Add<ChallengeAcceptGCMHandler>("gcmreceiver");
        Buttons("acceptchallenges", "challengeothers", "sentchallenges", "challengetop", "back");
    }

    /// <summary>
    /// A list screen: the handler's loader, its name, time and button columns, and row prefabs to
    /// fill them (the four handlers share these fields but no base class).
    /// </summary>
    static void List<T>(string tag, string next, string button) where T : Component
    {
        dynamic list = Add<T>("list", tag);
        list.loader = Make("loader");
        list.tableheaders = new[] { Make("nameheader"), Make("timeheader"), Make("buttonheader") };
        list.onlineplayerprefabs = new[] { Label("namelabel").gameObject, Label("timelabel").gameObject, Button(button) };
        foreach (GameObject prefab in list.onlineplayerprefabs) Engine.MakePrefab(prefab);
        Buttons("back");
        if (next != null) Button(next);
    }
}
