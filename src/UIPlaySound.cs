using UnityEngine;

#if UNITY_3_5
[UnityEngine.AddComponentMenu("NGUI Interaction/Play Sound")]
#else
[UnityEngine.AddComponentMenu("NGUI/Interaction/Play Sound")]
#endif
public class UIPlaySound : MonoBehaviour
{
    public enum Trigger {OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease,}

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    [Range(0f,1f)] public float volume = 1f;
    [Range(0f,2f)] public float pitch = 1f;
    GameObject playerbiker;

    void OnHover (bool isOver)
    {
        if (enabled)
        {
            if ((isOver && trigger == Trigger.OnMouseOver) ||
                (!isOver && trigger == Trigger.OnMouseOut))
            {
                NGUITools.PlaySound(audioClip, volume, pitch);
            }
        }
    }

    void OnPress (bool isPressed)
    {


        if (name.Equals("nitro"))
        {
            if (isPressed)
            {
                if (playerbiker == null)
                    playerbiker = GameObject.FindGameObjectWithTag("playerbike");
                playerbiker.GetComponent<BikerControl>().setNitro(true);
            }
            else
            {
                if (playerbiker == null)
                    playerbiker = GameObject.FindGameObjectWithTag("playerbike");
                playerbiker.GetComponent<BikerControl>().setNitro(false);
            }
        }

        if (enabled)
        {
            if ((isPressed && trigger == Trigger.OnPress) ||
                (!isPressed && trigger == Trigger.OnRelease))
            {
                NGUITools.PlaySound(audioClip, volume, pitch);
            }
        }
    }



    void OnClick () 
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            NGUITools.PlaySound(audioClip, volume, pitch);

            if (name.Equals("createalias"))
            {
                UIInput aliasobj = GameObject.FindGameObjectWithTag("aliasname").GetComponent<UIInput>();
                string alias = aliasobj.value;
                if (alias == string.Empty)
                {
                    GameObject.FindGameObjectWithTag("aliaserror").GetComponent<UILabel>().text = "Invalid Alias";
                }
                else
                {
                    PlayerPrefs.SetString("alias", alias);
                    AdManagerOld.instance.LoadScene("menuscene");
                }
            }
            else if (name.Equals("offline"))
            {
                PlayerPrefs.SetInt("gametype", 0);
                PlayerPrefs.SetInt("gameplay", 0);      // 0 play, 1 challenge
                AdManagerOld.instance.LoadScene("upgrade");

            }
            else if (name.Equals("online")){

                CheckInternetConnection conn = new CheckInternetConnection();
                StartCoroutine( conn.checkforconnection(AdManagerOld.Url+ "isConnected.php",this));

            }
            else if (name.Equals("acceptchallenges"))
            {
                AdManagerOld.instance.LoadScene("accept");
            }
            else if (name.Equals("challengeothers"))
            {
                AdManagerOld.instance.LoadScene("challenges");
            }
            else if (name.Equals("sentchallenges"))
            {
                AdManagerOld.instance.LoadScene("sentchallenges");
            }
            else if (name.Equals("challengetop"))
            {
                AdManagerOld.instance.LoadScene("challengetop");
            }
            else if( name.Equals("race"))
            {
                LoadingScript.levelname = "racetrack1";
                AdManagerOld.instance.BannerHide();
                AdManagerOld.instance.LoadScene("loadingscene");
            }
            else if (name.Equals("reset"))
            {
                if (playerbiker == null)
                    playerbiker = GameObject.FindGameObjectWithTag("playerbike");
                playerbiker.GetComponent<BikerControl>().resetbike();
            }
            else if( name.Equals("garage"))
            {
                LoadingScript.levelname = "garage";
                AdManagerOld.instance.LoadScene("loadingscene");
            }
            else if( name.Equals("settings"))
            {
                AdManagerOld.instance.LoadScene("settings");
            }
            else if( name.Equals("shareapp"))
            {

            }
            else if (name.Equals("pausegame"))
            {
                GameObject.FindGameObjectWithTag("pauseresumehandler").GetComponent<PauseResumeHandler>().pause();
            }
            else if (name.Equals("resumegame"))
            {
                GameObject.FindGameObjectWithTag("pauseresumehandler").GetComponent<PauseResumeHandler>().resume();
            }
            else if( name.Equals("exitgame"))
            {
                Time.timeScale = 1;
                PlayerPrefs.SetFloat("sound", 1);
                Application.Quit();
            }
            else if( name.Equals("exitmainmenu"))
            {
                Time.timeScale = 1;
                PlayerPrefs.SetFloat("sound", 1);
                Destroy(GameObject.FindGameObjectWithTag("racemanager"));
                AdManagerOld.instance.LoadScene("menuscene");
            }
            else if (name.Equals("nextchallengelist"))
            {
                ChallengesListHandler listhandler = GameObject.FindGameObjectWithTag("challengeslisthandler").GetComponent<ChallengesListHandler>();
                listhandler.getDataList();
            }
            else if (name.Equals("nextacceptlist"))
            {
                AcceptListHandler listhandler = GameObject.FindGameObjectWithTag("acceptlisthandler").GetComponent<AcceptListHandler>();
                listhandler.getDataList();
            }
            else if (name.Equals("nextsentchallenge"))
            {
                SentChallenges listhandler = GameObject.FindGameObjectWithTag("sentchallengehandler").GetComponent<SentChallenges>();
                listhandler.getDataList();
            }
            else if(name.Equals("okerror"))
            {
                ErrorHandler errorhandler = GameObject.FindGameObjectWithTag("onlinebutton").GetComponent<ErrorHandler>();
                errorhandler.showErrorpop(false);
            }
            else if(name.Equals("resetsettings"))
            {
                GameObject.FindGameObjectWithTag("settingscontroller").GetComponent<SettingsController>().reset();
            }
            else if (name.Equals("skipanimation"))
            {
                GameObject.FindGameObjectWithTag("startline").GetComponent<StartPoint>().skipanimation();
            }
            else if (name.Equals("rateus"))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                    string marketurl = "market://details?id=" + currentActivity.Call<string>("getPackageName");
                    Application.OpenURL(marketurl);
                }
            }
            else if (name.Equals("restart"))
            {
                int gameplay = PlayerPrefs.GetInt("gameplay");
                if (gameplay == 0)
                {
                    GameObject.FindGameObjectWithTag("resultcontroller").GetComponent<ResultScreenController>().restart();
                }
                else
                {
                    int ischallenge = PlayerPrefs.GetInt("ischallenge");
                    if (ischallenge == 1)
                    {
                        GameObject.FindGameObjectWithTag("onlineresultscreencontroller").GetComponent<ChallengeResultController>().restart();
                    }
                    else
                    {
                        GameObject.FindGameObjectWithTag("onlineresultscreencontroller").GetComponent<OnlineResultScreenController>().restart();
                    }
                }
            }
            else if( name.Equals("nextbike"))
            {
                GameObject.FindGameObjectWithTag("garagecontroller").GetComponent<GarageController>().shownextbike();
            }
            else if( name.Equals("previousbike"))
            {
                GameObject.FindGameObjectWithTag("garagecontroller").GetComponent<GarageController>().showpreviousbike();
            }
            else if( name.Equals("buybike"))
            {
                GameObject.FindGameObjectWithTag("garagecontroller").GetComponent<GarageController>().buybike();
            }
            else if (name.Equals("back"))
            {
                string levelname = Application.loadedLevelName;
                
                if (levelname == "garage")
                {
                    AdManagerOld.instance.LoadScene("menuscene");
                }
                else if (levelname == "settings")
                {
                    AdManagerOld.instance.LoadScene("menuscene");
                }
                else if (levelname == "challengeaccept")
                {
                    AdManagerOld.instance.LoadScene("menuscene");
                }
                else if (levelname == "challenges")
                {
                    AdManagerOld.instance.LoadScene("challengeaccept");
                }
                else if (levelname == "accept")
                {
                    AdManagerOld.instance.LoadScene("challengeaccept");
                }
                else if (levelname == "sentchallenges")
                {
                    AdManagerOld.instance.LoadScene("challengeaccept");
                }
                else if (levelname == "challengetop")
                {
                    AdManagerOld.instance.LoadScene("challengeaccept");
                }
                else if (levelname == "upgrade")
                {
                    int gameplay = PlayerPrefs.GetInt("gameplay");
                    if (gameplay == 0)
                    {
                        AdManagerOld.instance.LoadScene("menuscene");
                    }
                    else if (gameplay == 1)
                    {
                        AdManagerOld.instance.LoadScene("challengeaccept");
                    }
                }
            }
        }
    }
    

    public void isInternetConnectedCallback(bool isconnected)
    {
        if (isconnected)
        {
            PlayerPrefs.SetInt("gametype", 0);
            PlayerPrefs.SetInt("gameplay", 1);      // 0 play, 1 challenge
            AdManagerOld.instance.LoadScene("challengeaccept");

        }
        else
        {
            Debug.Log("check Your Internet Connection");
            Debug.Log(gameObject.name);
            ErrorHandler err = gameObject.GetComponent<ErrorHandler>();
            err.showErrorpop(true);
        }
    }

}
