/*
 * Fetches a page of the challenges sent to this device from getChallenges.php, showing the loader
 * while the request runs. Each challenge is built into a row by OnlinePlayer.initialize, as in the
 * parent list. The button of that row then swaps its OnlinePlayer for an AcceptChallenge, which
 * carries the challenge's id, the challenger and the win and loose values.
 */
using UnityEngine;
using System.Collections;

using SimpleJSON;

/// <summary>
/// Lists the challenges sent to this player as ChallengesListHandler lists players; each row's
/// button accepts its challenge.
/// </summary>
public class AcceptListHandler : ChallengesListHandler
{
    void Awake()
    {
        // The page number pos is appended at each fetch, so this one base URL serves every page.
        URL = AdManagerOld.Url + "getChallenges.php?uid=" + AdManagerOld.UDID + "&pos=";
    }

    protected override IEnumerator FetchData()
    {
        loader.SetActive(true);
        WWW www = new WWW(URL + pos);
        yield return www;
        loader.SetActive(false);
        JSONNode challenges = JSON.Parse(www.text);
        // A reply that does not parse ends the fetch with no rows; the loader is already hidden.
        if (challenges == null) yield break;
        // Rows are added as the last children of the button column, which is what the lookup below
        // relies on.
        Transform buttons = tableheaders[2].transform;
        for (int i = 0; i < challenges.Count; i++)
        {
            JSONNode c = challenges[i];
            OnlinePlayer challenger = new OnlinePlayer((string)c["UID"], (string)c["NAME"], float.Parse((string)c["highscore"]));
            challenger.initialize(i, tableheaders, onlineplayerprefabs);
            // The row's button, just added, accepts instead of challenging.
            GameObject button = buttons.GetChild(buttons.childCount - 1).gameObject;
            Destroy(button.GetComponent<OnlinePlayer>());
            AcceptChallenge accept = button.AddComponent<AcceptChallenge>();
            accept.challengeid = (string)c["ID"];
            accept.uuid = challenger.uuid;
            accept.opponentname = challenger.name;
            accept.time = challenger.time;
            accept.win = (string)c["win"];
            accept.loose = (string)c["loose"];
        }
    }
}
