/*
 * Shows the stored best time and makes sure the server knows this device. On Start, isplayerexist
 * asks the server whether the device ID exists and, if it does not, runs sendPlayerInfo to
 * register the player. sendPlayerInfo is public, so other components can start it too. Failures
 * are only logged.
 */
using UnityEngine;
using System.Collections;

using SimpleJSON;


public class ChallengeAcceptHandler : MonoBehaviour
{
    public UILabel timeLabel;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(isplayerexist());

        float besttime = PlayerPrefs.GetFloat("besttime");

        // Formats seconds as hours:minutes:seconds. For example, 3725 becomes 01:02:05.
        string formattedtime = string.Format("{0:00}:{1:00}:{2:00}",
                                             Mathf.Floor(besttime / 3600),
                                             Mathf.Floor(besttime / 60 % 60),
                                             Mathf.Floor(besttime % 60));

        timeLabel.text = Language.Get("your_time") + " : " + formattedtime;


    }

    IEnumerator isplayerexist()
    {
        string uid = AdManagerOld.UDID;
        string userurl = AdManagerOld.Url + "isPlayerExcist.php?UUID=" + uid;

        WWW w = new WWW(userurl);

        Debug.Log(userurl);
        yield return w;
        if (w.error == null)
        {
            Debug.Log(w.text);
            JSONNode pdata = JSON.Parse(w.text);
            // Only the first record's UID decides the outcome. If it is absent, the player is
            // registered.
            string existinguid = (string)pdata[0]["UID"];
            if (existinguid != null)
            {
                Debug.Log("user exists");
            }
            else
            {
                StartCoroutine(sendPlayerInfo());
            }
        }
        else
        {
            Debug.Log("WWW Error: " + w.error);
        }

    }



    /// <summary>
    /// Posts the alias and device ID with fixed values: score 1000, gcm "1" and email "m".
    /// </summary>
    public IEnumerator sendPlayerInfo()
    {
        string url = AdManagerOld.Url + "setPlayerData.php";
        string alias = PlayerPrefs.GetString("alias");
        string score = "1000";
        string uid = AdManagerOld.UDID;
        string gcm = "1";
        string email = "m";

        WWWForm form = new WWWForm();

        form.AddField("email", email);
        form.AddField("gcm", gcm);
        form.AddField("name", alias);
        form.AddField("uid", uid);
        form.AddField("score", score);

        WWW www = new WWW(url, form);

        Debug.Log(url);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

}
