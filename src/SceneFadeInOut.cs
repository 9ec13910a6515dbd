/*
 * Drives a full-screen overlay fade. Setting fadetoblack darkens it each frame until nearly
 * opaque, then switches to fadetoclear, which lightens it until nearly transparent, then shows the
 * HUD, refreshes it through RaceManager and sets the start light going.
 */
using UnityEngine;

public class SceneFadeInOut : MonoBehaviour {
	
	public float fadeSpeed = 1.5f;
	private bool sceneStarting = true;
	[HideInInspector] public bool fadetoblack;
	[HideInInspector] public bool fadetoclear;
	public GameObject startlight;
	private StartLightController startlightcontroller;
	public GameObject racemanager;
	private RaceManager racemanagerscript;
	public GameObject hud;
	
	void Awake()
	{
		guiTexture.pixelInset = new Rect( 0f, 0f, Screen.width, Screen.height );
		guiTexture.color = Color.clear;
		startlightcontroller = startlight.GetComponent<StartLightController>();
		hud.SetActive(false);
	}
	
	void Update()
	{
		if (fadetoblack)
			EndScene();
		else if (fadetoclear)
			StartScene();
	}
	
	
	/// <summary>
	/// Lerp by fadeSpeed*deltaTime closes a fixed share of the gap each frame, about 2.5% at 60
	/// fps, so the colour only approaches its target.
	/// </summary>
	void FadeToClear()
	{
		//change the display colors from black to clear
		guiTexture.color = Color.Lerp( guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime );
	}
	
	void FadeToBlack()
	{
		//change the display colors from clear to black
		guiTexture.color = Color.Lerp( guiTexture.color, Color.black, fadeSpeed * Time.deltaTime );
	}
	
	
	void StartScene()
	{
		FadeToClear();
		
		// The 0.05 threshold ends a fade that Lerp alone would never finish, snapping to clear and
		// disabling the overlay.
		if (guiTexture.color.a <= 0.05f)
		{
			guiTexture.color = Color.clear;
			guiTexture.enabled = false;
			fadetoclear = false;
			hud.SetActive(true);
			racemanagerscript = racemanager.GetComponent<RaceManager>();
			racemanagerscript.updateHUD();
			startlightcontroller.startlight = true;
		}
	}
	
	
	public void EndScene()
	{
		guiTexture.enabled = true;
		FadeToBlack();
		
		if (guiTexture.color.a >= 0.95f)
		{
			fadetoblack = false;
			fadetoclear = true;
		}
	}
}
