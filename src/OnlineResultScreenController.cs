/*
 * Settles an online race after it ends: it reads both lap times and names from PlayerPrefs, marks
 * the winner, pays the player and posts results to the server. The ischallenge flag stored earlier
 * picks which report is sent, and a new local best also posts a high score. Each post is a
 * coroutine that waits for its WWW request and only logs the reply or error.
 */
using UnityEngine;
using System.Collections;

public class OnlineResultScreenController : MonoBehaviour {
	
	private WWWForm form;
	private WWW www;
	private string url;
	
	private GameObject racemanagerobj;

	public GameObject playername;
	public GameObject opponentname;
	public GameObject mcrown;
	public GameObject ocrown;
	public GameObject playertime;
	public GameObject opponenttime;
	
	public GameObject playerwinsprite, playerlooseprite, opponentwinsprite, opponentloosesprite;
	
	float mtime;
	float otime;
	
	string oppuuid;
	string muuid;
	
	int iswin;
	
	string mname;
	string oname;
	
	void Awake() {
		float music = PlayerPrefs.GetFloat("music");
		AudioSource audiosource = GetComponent<AudioSource>();
		audiosource.volume = music;
		audiosource.Play();
	}

	// Use this for initialization
	void Start () {
		racemanagerobj = GameObject.FindGameObjectWithTag("racemanager");
		// In the challenge flow the opponent's id, name and lap time read here are the ones
		// OnlinePlayer.OnClick stored.
		mtime = PlayerPrefs.GetFloat("LapTime");
		oppuuid = PlayerPrefs.GetString("OpponentUUID");
		otime = PlayerPrefs.GetFloat("OpponentLapTime");
		muuid = AdManagerOld.UDID;
		oname = PlayerPrefs.GetString("OpponentName");
		mname = PlayerPrefs.GetString("alias");
		
		string playertimestring = string.Format("{0:00}:{1:00}:{2:00}", Mathf.Floor(mtime / 3600), Mathf.Floor(mtime / 60 % 60), Mathf.Floor(mtime % 60));
		string opponenttimestring = string.Format("{0:00}:{1:00}:{2:00}", Mathf.Floor(otime / 3600), Mathf.Floor(otime / 60 % 60), Mathf.Floor(otime % 60));
		playertime.GetComponent<UILabel>().text = playertimestring;
		opponenttime.GetComponent<UILabel>().text = opponenttimestring;
		playername.GetComponent<UILabel>().text = mname;
		opponentname.GetComponent<UILabel>().text = oname;
		// A lower or equal time wins, so a tie goes to the player; a win pays 2000 money and a
		// loss 500.
		if(mtime <= otime) {
			iswin = 1;
			int money = PlayerPrefs.GetInt("money");
			PlayerPrefs.SetInt("money",money + 2000);
			mcrown.SetActive(true);
			ocrown.SetActive(false);
			playerwinsprite.SetActive(true);
			playerlooseprite.SetActive(false);
			opponentwinsprite.SetActive(false);
			opponentloosesprite.SetActive(true);
		}
		else {
			iswin = 0;
			int money = PlayerPrefs.GetInt("money");
			PlayerPrefs.SetInt("money",money + 500);
			mcrown.SetActive(false);
			ocrown.SetActive(true);
			playerwinsprite.SetActive(false);
			playerlooseprite.SetActive(true);
			opponentwinsprite.SetActive(true);
			opponentloosesprite.SetActive(false);
		}
		
		
		int ischallenge = PlayerPrefs.GetInt("ischallenge");
		// 1 means the player sent the challenge and 0 means they are answering one; any other
		// value sends neither report.
		if(ischallenge == 1)
			StartCoroutine(sendChallengeResult());
		else if(ischallenge == 0)
			StartCoroutine(sendAcceptResult());
		
		
		//update local score
		float localbest = PlayerPrefs.GetFloat("besttime");
		// A zero lap time is replaced by the current best, so the stored best is rewritten with
		// itself and that same value is posted.
		if(mtime < localbest) {
			if(mtime == 0.0f)
				mtime = localbest;
				
			PlayerPrefs.SetFloat("besttime", mtime);
			StartCoroutine(sendResult());
		}
	}
	
	IEnumerator sendChallengeResult() {
		form = new WWWForm();
		url = AdManagerOld.Url + "challenge.php";
		
		form.AddField("from",muuid);
		form.AddField("to",oppuuid);
		form.AddField("score",mtime.ToString());

		www = new WWW(url, form);
		yield return www;
		if(www.error == null)
			Debug.Log("WWW Ok!: " + www.text);
		else
			Debug.Log("WWW Error: "+ www.error);
		
	}
	
	IEnumerator sendAcceptResult() {
		form = new WWWForm();
		url = AdManagerOld.Url + "setWin.php";
		
		
		form.AddField("uid", PlayerPrefs.GetString("challengeid"));
		form.AddField("fromid", oppuuid);
		form.AddField("name",mname);
		form.AddField("result", iswin.ToString());
		
		// The win and loose counts are stored as strings: with win "3" and a win, twin is 4 and
		// tloose stays at the stored losses. int.Parse throws on an empty or non-numeric string,
		// which ends the coroutine before the request.
		int twin = int.Parse(PlayerPrefs.GetString("win")) + iswin;
		int tloose = int.Parse(PlayerPrefs.GetString("loose")) + (1-iswin);
		form.AddField("win",twin.ToString());
		form.AddField("lost",tloose.ToString());

		www = new WWW(url, form);
		yield return www;
		if(www.error == null)
			Debug.Log("WWW Ok!: " + www.text);
		else
			Debug.Log("WWW Error: "+ www.error);
		
	}
	
	IEnumerator sendResult() {
		WWWForm form = new WWWForm();
		string url = AdManagerOld.Url + "setHighScore.php";
		
		form.AddField("uid",muuid);
		form.AddField("score",mtime.ToString());
		
		WWW www = new WWW(url, form);
		yield return www;
		if(www.error == null)
			Debug.Log("WWW Ok!: " + www.text);
		else
			Debug.Log("WWW Error: "+ www.error);
	}
	
	public void restart() {
		Destroy(racemanagerobj);
		AdManagerOld.instance.LoadScene("intro");
	}
}
