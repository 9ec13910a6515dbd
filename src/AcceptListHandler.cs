using UnityEngine;
using System.Collections;

using SimpleJSON;

/// <summary>
/// Lists the challenges sent to this player, five a page, with OnlinePlayer's row layout; each
/// row's button accepts its challenge.
/// </summary>
public class AcceptListHandler : MonoBehaviour
{
    int pos;
    private string URL = AdManagerOld.Url + "getChallenges.php?uid=" + AdManagerOld.UDID + "&pos=";
    public GameObject loader;
    public GameObject[] tableheaders;
    public GameObject[] onlineplayerprefabs;

    void Start()
    {
        pos = 0;
        getDataList();
    }

    public void getDataList()
    {
        foreach (GameObject tableheader in tableheaders)
        {
            for (int i = 0; i < tableheader.transform.childCount; i++)
            {
                Destroy(tableheader.transform.GetChild(i).gameObject);
            }
        }
        StartCoroutine(FetchData());
        pos += 5;
    }

    IEnumerator FetchData()
    {
        loader.SetActive(true);
        WWW www = new WWW(URL + pos);
        yield return www;
        loader.SetActive(false);
        JSONNode challenges = JSON.Parse(www.text);
        Transform buttons = tableheaders[2].transform;
        for (int i = 0; i < challenges.Count; i++)
        {
            JSONNode c = challenges[i];
            OnlinePlayer challenger = new OnlinePlayer((string)c["UID"], (string)c["NAME"], float.Parse((string)c["highscore"]));
            challenger.initliaze(i, tableheaders, onlineplayerprefabs);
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
