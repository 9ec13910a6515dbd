/*
 * Shows the race result: it plays this screen's music at the saved music volume, shows the saved
 * LapTime and the finishing position read from the surviving race manager, and on restart destroys
 * that manager before loading the intro.
 */
using UnityEngine;
using System.Collections;

public class ResultScreenController : MonoBehaviour
{
    public GameObject playertime;
    public GameObject playerposition;

    GameObject racemanagerobj;

    void Awake()
    {
        float music = PlayerPrefs.GetFloat("music");
        AudioSource audiosource = GetComponent<AudioSource>();
        audiosource.volume = music;
        audiosource.Play();
    }

    void Start()
    {
        // The race manager outlives the race scene and keeps the player's finishing position.
        racemanagerobj = GameObject.FindGameObjectWithTag("racemanager");

        float mtime = PlayerPrefs.GetFloat("LapTime");
        // Seconds become hours:minutes:seconds, so a time of 3725.4 shows as 01:02:05.
        playertime.GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}:{2:00}",
                                                                Mathf.Floor(mtime / 3600),
                                                                Mathf.Floor(mtime / 60 % 60),
                                                                Mathf.Floor(mtime % 60));
        // RaceManager.lapcompleted sets finishposition when the player completes the last lap.
        playerposition.GetComponent<UILabel>().text = racemanagerobj.GetComponent<RaceManager>().finishposition.ToString();
    }

    /// <summary>
    /// The same request as ChallengeAcceptHandler's: this player's alias, id and starting score.
    /// </summary>
    public IEnumerator sendPlayerInfo()
    {
        return new ChallengeAcceptHandler().sendPlayerInfo();
    }

    public void restart()
    {
        // The race manager is kept across scene loads, so it stays alive until it is destroyed
        // here.
        Destroy(racemanagerobj);
        AdManagerOld.instance.LoadScene("intro");
    }
}
