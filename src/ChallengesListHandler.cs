/*
 * Loads the online player list five entries at a time. Each call to getDataList clears the table
 * headers, requests the next page from the current offset, and builds an OnlinePlayer for each
 * returned entry. FetchData is virtual, so a subclass can change how a page is requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using SimpleJSON;

public class ChallengesListHandler : MonoBehaviour
{

    /// <summary>
    /// Offset of the next page to request. Start resets it to 0.
    /// </summary>
    protected int pos;
    protected string URL = AdManagerOld.Url + "playerData0.php?pos=";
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
        for (int j = 0; j < tableheaders.Length; j++)
        {
            GameObject tableheader = tableheaders[j];
            for (int i = 0; i < tableheader.transform.childCount; i++)
            {
                Destroy(tableheader.transform.GetChild(i).gameObject);
            }
        }
        StartCoroutine(FetchData());
        // The offset advances by 5 right after the request starts. The coroutine builds its
        // request before its first yield, so the first call asks for 0 and the next for 5.
        pos += 5;
    }

    protected virtual IEnumerator FetchData()
    {
        loader.SetActive(true);
        // The request carries the offset, but the log line below prints the URL without it.
        WWW www = new WWW(URL + pos.ToString());
        Debug.Log(URL);
        yield return www;
        loader.SetActive(false);
        JSONNode playerData = JSON.Parse(www.text);
        // A reply that doesn't parse ends the coroutine and leaves the cleared tables empty.
        if (playerData == null) yield break;
        for (int i = 0; i < playerData.Count; i++)
        {

            OnlinePlayer onlineplayer = new OnlinePlayer(
                (string)playerData[i]["UID"],
                (string)playerData[i]["NAME"],
                float.Parse((string)playerData[i]["highscore"])
            );

            // The row index restarts at 0 for each page, so new entries take the rows that were
            // just cleared.
            onlineplayer.initialize(i, tableheaders, onlineplayerprefabs);
        }

    }

}
