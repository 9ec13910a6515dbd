/*
 * Builds one leaderboard row under three column headers and carries an opponent's details into the
 * challenge flow. initialize places the name, the time and a third-column widget in the row, and a
 * copy of this component put on the challenge button lets its OnClick store the opponent in
 * PlayerPrefs and load the upgrade scene.
 */
using UnityEngine;

public class OnlinePlayer : MonoBehaviour {
	
	[HideInInspector]
	public string name;
	[HideInInspector]
	public float time;
	[HideInInspector]
	public string uuid;
	
	private GameObject namelabel;
	private GameObject laptimelabel;
	private GameObject challengebutton;

	public OnlinePlayer(string uuid, string name, float time) {
		this.uuid = uuid;
		this.name = name;
		this.time = time;
	}
	
	
	public void initialize(int p, GameObject[] tableHeaders, GameObject[] onlineplayerprefabs) {
		
		//Name
		
		Vector3 position = tableHeaders[0].transform.position;
		namelabel = Instantiate(onlineplayerprefabs[0],position,Quaternion.identity) as GameObject;
		namelabel.transform.parent = tableHeaders[0].transform;
		namelabel.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		// Row p sits (p+1)*70 below its header, so p=0 gives -70 and p=2 gives -210.
		namelabel.transform.localPosition = new Vector3(0.0f,-(p+1) * 70.0f,0.0f);
		namelabel.GetComponent<UILabel>().text = name;
		
		//laptime
		Vector3 position2 = tableHeaders[1].transform.position;
		laptimelabel = Instantiate(onlineplayerprefabs[1],position2,Quaternion.identity) as GameObject;
		laptimelabel.transform.parent = tableHeaders[1].transform;
		laptimelabel.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		laptimelabel.transform.localPosition = new Vector3(0.0f,-(p+1) * 70.0f,0.0f);
		if(time != 0.0f) {
			// Splits seconds into hours, minutes and seconds, so 3725 gives 01:02:05; a zero time
			// shows a placeholder instead.
			string laptimestring = string.Format("{0:00}:{1:00}:{2:00}", Mathf.Floor(time / 3600), Mathf.Floor(time / 60 % 60), Mathf.Floor(time % 60));
			laptimelabel.GetComponent<UILabel>().text = laptimestring;
		}
		else
			laptimelabel.GetComponent<UILabel>().text = "----NA----";
		
		//challenge
		Vector3 position3 = tableHeaders[2].transform.position;
		
		// The row whose id matches this device gets a You! label in the third column instead of a
		// challenge button.
		if(uuid == AdManagerOld.UDID) {
			namelabel = Instantiate(onlineplayerprefabs[0],position3,Quaternion.identity) as GameObject;
			namelabel.transform.parent = tableHeaders[2].transform;
			namelabel.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			namelabel.transform.localPosition = new Vector3(0.0f,-(p+1) * 70.0f,0.0f);
			namelabel.GetComponent<UILabel>().text = "You!";
		}
		else {
			challengebutton = Instantiate(onlineplayerprefabs[2],position3,Quaternion.identity) as GameObject;
			challengebutton.transform.parent = tableHeaders[2].transform;
			challengebutton.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			challengebutton.transform.localPosition = new Vector3(0.0f,-(p+1) * 70.0f,0.0f);
			// The button needs its own OnlinePlayer holding these values, because OnClick reads
			// the fields of the component it is attached to.
			OnlinePlayer onlineplayer = challengebutton.AddComponent<OnlinePlayer>();
			onlineplayer.uuid = uuid;
			onlineplayer.name = name;
			onlineplayer.time = time;
		}
	}
	
	void OnClick() {
		// Setting ischallenge to 1 makes the result screen send a challenge report rather than an
		// accept report.
		PlayerPrefs.SetInt("ischallenge",1);
		PlayerPrefs.SetString("OpponentUUID",uuid);
		PlayerPrefs.SetString("OpponentName",name);
		PlayerPrefs.SetFloat("OpponentLapTime",time);
		AdManagerOld.instance.LoadScene("upgrade");
	}
}
