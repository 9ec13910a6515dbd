/*
 * Runs the intro scene: on first launch it seeds default preferences and starts the music at the
 * stored volume. Once introcontroller is called, it either shows the alias popup or waits two
 * seconds and loads the menu. On Android the back key is passed to a Java class through Unity's
 * Android bridge.
 */
using UnityEngine;

public class IntroController : MonoBehaviour {
	
	private bool starttimer;
	private float timelapsed;
	
	public GameObject aliaspopup;
	
	private string alias;
	
	void Awake() {
	
		// GetInt gives 0 for an unset key, so a fresh install runs initPrefs, which stores isinit
		// as 1 so the defaults are seeded only once.
		int isinit = PlayerPrefs.GetInt("isinit");
		if(isinit == 0) {
			initPrefs();
		}
		
		float music = PlayerPrefs.GetFloat("music");
		AudioSource audiosource = GameObject.FindGameObjectWithTag("musiccontroller").GetComponent<AudioSource>();
		audiosource.volume = music;
		audiosource.Play();
	}

	// Use this for initialization
	void Start () {
		AdManagerOld.instance.BannerHide();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		aliaspopup.SetActive(false);
		alias = PlayerPrefs.GetString("alias");
	}
	
	// Update is called once per frame
	void Update () {
		if(starttimer) {
			timelapsed += Time.deltaTime;
			// Clearing starttimer after the load stops timelapsed from growing and keeps LoadScene
			// from being called again on later frames.
			if(timelapsed > 2.0f) {
				AdManagerOld.instance.LoadScene("menuscene");
				starttimer = false;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)  && Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentact = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass CrossPromotion = new AndroidJavaClass("com.veldalio.crosspromotion.ZYCrossPromotion");
            // The Java calls run on the activity's UI thread, and when onBackPressed returns true
            // the exit prompt is skipped.
            currentact.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                if (CrossPromotion.CallStatic<bool>("onBackPressed"))
                {
                    return;
                }
                CrossPromotion.CallStatic("showExitCP");
            }));
	    }
	}
	
	
	public void introcontroller() {
		if(alias == string.Empty) {
			aliaspopup.SetActive(true);
		}
		else {
			starttimer = true;
		}
	}
	
	void initPrefs() {
		PlayerPrefs.SetInt("currentbike",0);
		PlayerPrefs.SetInt("money",10000);
		PlayerPrefs.SetFloat("besttime",1000.0f);
		PlayerPrefs.SetInt("isinit",1);
		PlayerPrefs.SetFloat("music",0.5f);
		PlayerPrefs.SetFloat("sound",1.0f);
		PlayerPrefs.SetFloat("sensitivty",2.0f);
	}
}
