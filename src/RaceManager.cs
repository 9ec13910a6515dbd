using UnityEngine;

/// <summary>
/// Keeps the race: HUD values, race time, positions and laps. It outlives the race scene so the
/// result screens can read finishposition; they (or "exitmainmenu") destroy it.
/// </summary>
public class RaceManager : MonoBehaviour
{
    public int totallaps = 1;
    public HudController hud;
    public Transform finishline;

    /// <summary>The player's place at the finish, 1 for first.</summary>
    public int finishposition;

    float racetime;
    bool finished;
    BikerControl playercontrol;
    BikerRaceProperties[] bikes;

    void Awake()
    {
        // Every race names its opponents from the first name.
        OpponentBikerControl.namecount = 0;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("playerbike");
        playercontrol = player.GetComponent<BikerControl>();
        GameObject[] opponents = GameObject.FindGameObjectsWithTag("opponent");
        // The player is bikes[0].
        bikes = new BikerRaceProperties[opponents.Length + 1];
        bikes[0] = player.GetComponent<BikerRaceProperties>();
        for (int i = 0; i < opponents.Length; i++)
            bikes[i + 1] = opponents[i].GetComponent<BikerRaceProperties>();
    }

    public void updateHUD()
    {
        hud.setHUDDisplay(PlayerPrefs.GetInt("gametype"));
        hud.setTotalLaps(totallaps);
        hud.setTotalPlayers(bikes.Length);
        hud.setCurrentLap(1);
        hud.setPosition(getPosition());
    }

    void Update()
    {
        if (finished || !playercontrol.getStartRace())
            return;
        racetime += Time.deltaTime;
        hud.setLapTime(racetime);
        hud.setPosition(getPosition());
    }

    /// <summary>The player's place now: more laps first, then nearer the finish line.</summary>
    int getPosition()
    {
        BikerRaceProperties me = bikes[0];
        float mine = Vector3.Distance(me.transform.position, finishline.position);
        int position = 1;
        foreach (BikerRaceProperties b in bikes)
        {
            if (b.laps > me.laps || (b != me && b.laps == me.laps
                && Vector3.Distance(b.transform.position, finishline.position) < mine))
                position++;
        }
        return position;
    }

    /// <summary>Called by FinishLine when a bike crosses it.</summary>
    public void lapcompleted(BikerRaceProperties bike)
    {
        bike.laps++;
        if (finished || bike != bikes[0])
            return;
        if (bike.laps < totallaps)
        {
            hud.setCurrentLap(bike.laps + 1);
            return;
        }
        finished = true;
        PlayerPrefs.SetFloat("LapTime", racetime);
        // Bikes that finished before the player are ahead of it.
        finishposition = 1;
        foreach (BikerRaceProperties b in bikes)
        {
            if (b != bike && b.laps >= totallaps)
                finishposition++;
        }
        string scene = "onlineresult";
        if (PlayerPrefs.GetInt("gameplay") == 0)
            scene = "result";
        else if (PlayerPrefs.GetInt("ischallenge") == 1)
            scene = "challengeresult";
        AdManagerOld.instance.LoadScene(scene);
    }
}
