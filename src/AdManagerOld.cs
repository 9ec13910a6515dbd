// BannerHide and ShowChartboost belong to an ad network that is not part of this build: here they
// only log.
using UnityEngine;

/// <summary>
/// Keeps the server address and the device id, and loads scenes.
/// </summary>
public class AdManagerOld : MonoBehaviour
{
    public static AdManagerOld instance;

    // The game server's address comes from the GAME_SERVER_URL setting, e.g. http://127.0.0.1:8080/
    public static string Url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");

    public static string UDID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string name)
    {
        Application.LoadLevel(name);
    }

    public void BannerHide()
    {
        Debug.Log("Ads: banner hidden");
    }

    public void ShowChartboost()
    {
        Debug.Log("Ads: interstitial shown");
    }
}
