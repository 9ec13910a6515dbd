/*
 * Race HUD. setHUDDisplay must be called first: it finds the player's bike by tag, and until then
 * Update draws no needle, speed, position or nitro. Each frame, Update reads RPM, speed and nitro
 * from BikerControl and shows the wrong-way marker. Lap, player count and timers come in through
 * the public setters from elsewhere. An elimination message clears itself after 2 seconds.
 */
using UnityEngine;

public class HudController : MonoBehaviour
{

    public GameObject nitrometer;
    UISlider nitroslider;
    public GameObject needle;
    public GameObject labelspeed;
    UILabel speedlabel;
    public GameObject eliminationtimer;
    UILabel eliminationtimerlabel;
    public GameObject playereliminated;
    UILabel playereliminatedlabel;
    public GameObject laptime;
    UILabel laptimelabel;
    public GameObject position;
    UILabel positionlabel;
    public GameObject totalplayers;
    UILabel totalplayerslabel;
    public GameObject currentlap;
    UILabel currentlaplabel;
    public GameObject totallaps;
    UILabel totallapslabel;
    public GameObject wrongwaysprite;

    bool iseliminationshown;
    float eliminationlabeltime;

    GameObject playerbike;
    BikerControl playerbikercontrol;

    int lastgear;
    Transform needletr;
    int lastspeed;
    int positionval;
    int lastpositionval;

    string na;
    bool canshowwrongway;
    float time;

    void Start()
    {
        laptimelabel = laptime.GetComponent<UILabel>();
        nitroslider = nitrometer.GetComponent<UISlider>();
        speedlabel = labelspeed.GetComponent<UILabel>();
        playereliminatedlabel = playereliminated.GetComponent<UILabel>();
        eliminationtimerlabel = eliminationtimer.GetComponent<UILabel>();
        positionlabel = position.GetComponent<UILabel>();
        totalplayerslabel = totalplayers.GetComponent<UILabel>();
        totallapslabel = totallaps.GetComponent<UILabel>();
        currentlaplabel = currentlap.GetComponent<UILabel>();
        needletr = needle.transform;
        wrongwaysprite.SetActive(false);
        na = "-";
    }


    void Update()
    {
        time += Time.deltaTime;
        // The wrong-way marker can't appear during the first 12 seconds of the scene.
        if (time > 12f && !canshowwrongway)
        {
            canshowwrongway = true;
        }

        if (playerbikercontrol != null)
        {
            // The needle turns 1 degree per 25 RPM, up to 260 degrees, with a fixed offset of 28.
            // For example, 5000 RPM gives -200 + 28 = -172.
            float needleangle = -(playerbikercontrol.getMotorRPM() / 25);
            needleangle = Mathf.Clamp(needleangle, -260f, 0f);

            needletr.rotation = Quaternion.Euler(0, 0, needleangle + 28);

            // The shown speed is half the bike's speed, cut to a whole number. The label is
            // rewritten only when that number changes.
            int speed = (int)(playerbikercontrol.getSpeed() / 2);

            if (speed != lastspeed)
            {
                speedlabel.text = speed.ToString();
                lastspeed = speed;
            }

            if (WrongDirectionHandler.wrongDir && canshowwrongway)
            {
                // While going the wrong way, the position shows "-" in place of a number.
                positionlabel.text = na;
                wrongwaysprite.SetActive(true);

            }
            else
            {
                positionlabel.text = positionval.ToString();
                lastpositionval = positionval;
                wrongwaysprite.SetActive(false);
            }

            // The nitro level runs from 0 to 100, and the slider takes 0 to 1.
            nitroslider.sliderValue = playerbikercontrol.getNitroLevel() / 100;
        }

        if (iseliminationshown)
        {
            eliminationlabeltime += Time.deltaTime;
            // The elimination text stays for 2 seconds after setPlayerEliminatedLabel.
            if (eliminationlabeltime >= 2f)
            {
                playereliminatedlabel.text = string.Empty;
                iseliminationshown = false;
                eliminationlabeltime = 0;
            }
        }

    }

    public void setEliminationTimerLabel(string text)
    {
        eliminationtimerlabel.text = text;
    }

    public void setPlayerEliminatedLabel(string text)
    {
        playereliminatedlabel.text = text;
        iseliminationshown = true;
    }

    public void setTotalLaps(int n)
    {
        totallapslabel.text = "/" + n.ToString();
    }

    public void setTotalPlayers(int n)
    {
        totalplayerslabel.text = "/" + n.ToString();
    }

    public void setPosition(int position)
    {
        positionval = position;
    }

    public void setCurrentLap(int currentlap)
    {
        if (currentlaplabel != null)
        {
            currentlaplabel.text = currentlap.ToString();
        }
    }

    /// <summary>
    /// Game type 0 hides both elimination widgets. Every game type then binds the player bike.
    /// </summary>
    public void setHUDDisplay(int gametype)
    {
        if (gametype == 0)
        {
            playereliminated.SetActive(false);
            eliminationtimer.SetActive(false);
        }

        playerbike = GameObject.FindGameObjectWithTag("playerbike");
        playerbikercontrol = playerbike.GetComponent<BikerControl>();
    }

    public void setLapTime(float time)
    {
        // Formats seconds as hours:minutes:seconds. For example, 3725 becomes 01:02:05.
        string formattedtime = string.Format("{0:00}:{1:00}:{2:00}",
                                             Mathf.Floor(time / 3600),
                                             Mathf.Floor(time / 60 % 60),
                                             Mathf.Floor(time % 60));
        laptimelabel.text = formattedtime;
    }
}
