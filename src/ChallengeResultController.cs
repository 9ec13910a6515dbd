/*
 * Result screen after a race. Start reads the player's and opponent's lap times from PlayerPrefs,
 * shows the player's time, and adds 1000 money. Depending on the "ischallenge" flag, it either
 * sends a new challenge or reports the win and loss counts for an accepted one. If the lap beats
 * the stored best time, it saves and uploads that too. Each upload runs as its own coroutine, and
 * errors only show as a label text or a log line.
 */
using UnityEngine;
using System.Collections;


using SimpleJSON;

public class ChallengeResultController : MonoBehaviour
{
    public GameObject playername;
    public GameObject challengetext;
    public GameObject playertime;

    private WWWForm form;
    private WWW www;
    private string url;

    GameObject racemanagerobj;

    private float mtime;
    private float otime;
    private string oppuuid;
    private string muuid;
    private int iswin;
    private string mname, oname;
    private string mformattedtime;
    private string challengetextstring;
    UILabel challengetextlabel;

    void Awake()
    {

        float val = PlayerPrefs.GetFloat("music");
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.volume = val;
        audioSource.Play();
    }

    // Use this for initialization
    void Start()
    {
        racemanagerobj = GameObject.FindGameObjectWithTag("racemanager");

        mtime = PlayerPrefs.GetFloat("LapTime");

        oppuuid = PlayerPrefs.GetString("OpponentUUID");
        otime = PlayerPrefs.GetFloat("OpponentLapTime");
        muuid = AdManagerOld.UDID;

        oname = PlayerPrefs.GetString("OpponentName");
        mname = PlayerPrefs.GetString("alias");



        mformattedtime = string.Format("{0:00}:{1:00}:{2:00}",
                                       Mathf.Floor(mtime / 3600),
                                       Mathf.Floor(mtime / 60 % 60),
                                       Mathf.Floor(mtime % 60));

        playertime.GetComponent<UILabel>().text = mformattedtime;
        playername.GetComponent<UILabel>().text = mname;

        challengetextlabel = challengetext.GetComponent<UILabel>();

        int money = PlayerPrefs.GetInt("money");
        // Every visit to this screen adds 1000 money, whatever the outcome.
        PlayerPrefs.SetInt("money", money + 1000);

        // A tie counts as a win.
        if (mtime <= otime)
        {
            iswin = 1;
        }
        else
        {
            iswin = 0;
        }


        // Flag 1 sends a new challenge, flag 0 reports an accepted one, and any other value sends
        // neither.
        int ischallenge = PlayerPrefs.GetInt("ischallenge");
        if (ischallenge == 1)
        {
            StartCoroutine(sendChallengeResult());
        }
        else if (ischallenge == 0)
        {
            StartCoroutine(sendAcceptResult());
        }

        float besttime = PlayerPrefs.GetFloat("besttime");
        // A lap time of 0 is replaced by the stored best time, so 0 is never saved as the best.
        if (mtime < besttime)
        {
            if (mtime == 0)
            {
                mtime = besttime;
            }
            PlayerPrefs.SetFloat("besttime", mtime);
            StartCoroutine(sendResult());
        }
    }


    IEnumerator sendChallengeResult()
    {
        form = new WWWForm();
        url = AdManagerOld.Url + "challenge.php";

        form.AddField("from", muuid);
        form.AddField("to", oppuuid);
        form.AddField("score", mtime.ToString());
        form.AddField("name", mname);

        www = new WWW(url, form);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
            challengetextstring = "Successfully challenged\n" + oname + " with\n Lap-Time of " + mformattedtime;
            challengetextlabel.text = challengetextstring;
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            challengetextstring = "Please check\n internet connection.\n Challenge not send";
            challengetextlabel.text = challengetextstring;
        }
    }

    IEnumerator sendAcceptResult()
    {
        form = new WWWForm();
        url = AdManagerOld.Url + "setWin.php";

        form.AddField("uid", PlayerPrefs.GetString("challengeid"));


        // The stored "win" and "loose" values must be integer strings, or int.Parse throws and
        // nothing is sent. Example: win "3" with a win gives 4, and loose stays the same.
        int twin = int.Parse(PlayerPrefs.GetString("win")) + iswin;
        int tloose = int.Parse(PlayerPrefs.GetString("loose")) + (1 - iswin);

        form.AddField("win", twin.ToString());
        form.AddField("lost", tloose.ToString());

        www = new WWW(url, form);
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

    IEnumerator sendResult()
    {
        WWWForm form = new WWWForm();
        string url = AdManagerOld.Url + "setHighScore.php";

        form.AddField("uid", muuid);
        form.AddField("score", mtime.ToString());

        WWW www = new WWW(url, form);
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

    /// <summary>
    /// Removes the race manager before loading the intro scene.
    /// </summary>
    public void restart()
    {
        Destroy(racemanagerobj);
        AdManagerOld.instance.LoadScene("intro");
    }
}
