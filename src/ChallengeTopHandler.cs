/*
 * Fills table headers with the server's top players. The URL includes this device's ID and is
 * built when the component is created. getDataList clears each header's children and starts
 * FetchData. FetchData shows a loader, parses the JSON reply, and creates an OnlinePlayer for each
 * entry, passing its row index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using SimpleJSON;

public class ChallengeTopHandler : MonoBehaviour
{
    private string URL = AdManagerOld.Url + "getTop5.php?uid=" + AdManagerOld.UDID;
    public GameObject loader;
    public GameObject[] tableheaders;
    public GameObject[] onlineplayerprefabs;

    void Start()
    {
        getDataList();
    }

    public void getDataList()
    {
        for (int j = 0; j < tableheaders.Length; j++)
        {
            GameObject tableheader = tableheaders[j];
            for (int i = 0; i < tableheader.transform.childCount; i++)
            {
                // Destroy runs at the end of the frame, so childCount stays fixed during this loop
                // and every child is removed.
                Destroy(tableheader.transform.GetChild(i).gameObject);
            }
        }
        StartCoroutine(FetchData());
    }

    IEnumerator FetchData()
    {
        loader.SetActive(true);
        WWW www = new WWW(URL);
        Debug.Log(URL);
        yield return www;
        loader.SetActive(false);
        JSONNode playerData = JSON.Parse(www.text);
        // A reply that doesn't parse ends the coroutine and leaves the tables empty.
        if (playerData == null) yield break;
        for (int i = 0; i < playerData.Count; i++)
        {

            OnlinePlayer onlineplayer = new OnlinePlayer(
                (string)playerData[i]["UID"],
                (string)playerData[i]["NAME"],
                float.Parse((string)playerData[i]["highscore"])
            );

            onlineplayer.initialize(i, tableheaders, onlineplayerprefabs);
        }

    }

}
