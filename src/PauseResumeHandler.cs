/*
 * Pauses and resumes the race: pause mutes music, writes a zero sound preference, swaps the pause
 * button for the resume panel, stops time and calls the ad manager.
 */
using UnityEngine;

public class PauseResumeHandler : MonoBehaviour {
	
	public GameObject pausebutton;
	public GameObject pauseresumecenter;
	
	private float soundval;
	private float musicval;
	
	private AudioSource musicsource;

	// Use this for initialization
	void Start () {
		pauseresumecenter.SetActive(false);
		musicsource = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
		soundval = PlayerPrefs.GetFloat("sound");
		musicval = PlayerPrefs.GetFloat("music");
	}

	public void pause() {
		musicsource.volume = 0.0f;
		PlayerPrefs.SetFloat("sound",0.0f);
		pauseresumecenter.SetActive(true);
		pausebutton.SetActive(false);
		Time.timeScale = 0;
		AdManagerOld.instance.ShowChartboost();
	}
	
	public void resume() {
		musicsource.volume = musicval;
		// Writes back the sound value read in Start, replacing the zero stored by pause.
		PlayerPrefs.SetFloat("sound",soundval);
		pauseresumecenter.SetActive(false);
		pausebutton.SetActive(true);
		Time.timeScale = 1;
	}

}
