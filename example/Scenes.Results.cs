// Builders of the three result screens: offline, challenge sent, and challenge answered.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterResults()
    {
        Engine.RegisterScene("result", Result);
        Engine.RegisterScene("challengeresult", ChallengeResult);
        Engine.RegisterScene("onlineresult", OnlineResult);
    }

    /// <summary>
    /// Every result screen has a music object carrying the controller's tag and a restart button;
    /// the controller is added to that same object.
    /// </summary>
    static GameObject ResultScreen(string tag)
    {
        GameObject screen = Music("result music", tag).gameObject;
        Button("restart");
        return screen;
    }

    static void Result()
    {
        // The offline screen's controller uses the tag "resultcontroller", and this screen also
        // gets a gcmreceiver.
        ResultScreenController result = ResultScreen("resultcontroller").AddComponent<ResultScreenController>();
        result.playertime = Label("playertime").gameObject;
        result.playerposition = Label("playerposition").gameObject;
        Add<ResultOfflineGCMHandler>("gcmreceiver");
    }

    static void ChallengeResult()
    {
        // The challenge result and the online result both use the tag
        // "onlineresultscreencontroller".
        ChallengeResultController result = ResultScreen("onlineresultscreencontroller").AddComponent<ChallengeResultController>();
        result.playername = Label("playername").gameObject;
        result.challengetext = Label("challengetext").gameObject;
        result.playertime = Label("playertime").gameObject;
    }

    static void OnlineResult()
    {
        OnlineResultScreenController result = ResultScreen("onlineresultscreencontroller").AddComponent<OnlineResultScreenController>();
        result.playername = Label("playername").gameObject;
        result.opponentname = Label("opponentname").gameObject;
        result.playertime = Label("playertime").gameObject;
        result.opponenttime = Label("opponenttime").gameObject;
        // The crowns and the win and lose sprites are tagged "sprite", so show lists whichever of
        // them are active.
        result.mcrown = Make("mcrown", "sprite");
        result.ocrown = Make("ocrown", "sprite");
        result.playerwinsprite = Make("playerwinsprite", "sprite");
        result.playerlooseprite = Make("playerlooseprite", "sprite");
        result.opponentwinsprite = Make("opponentwinsprite", "sprite");
        result.opponentloosesprite = Make("opponentloosesprite", "sprite");
    }
}
