using UnityEngine;
#if UNITY_ANDROID
public class ResultOfflineGCMHandler : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	public void onGCMReceived(string mssg) {
		Debug.Log("GCMRe "+ mssg);
		ResultScreenController resultcontroller = GameObject.FindGameObjectWithTag("resultcontroller").GetComponent<ResultScreenController>();
		StartCoroutine(resultcontroller.sendPlayerInfo());
	}
}
#endif
