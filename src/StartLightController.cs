using UnityEngine;

/// <summary>
/// Set off by SceneFadeInOut's startlight: the bikes rev at the line while the lights come on one a
/// second; a second after the last one the race starts and the lights go off.
/// </summary>
public class StartLightController : MonoBehaviour
{
    [HideInInspector] public bool startlight;
    public GameObject[] lights;

    float time;
    bool started;

    void Start()
    {
        foreach (GameObject l in lights)
            l.SetActive(false);
    }

    void Update()
    {
        if (!startlight || started)
            return;
        if (time == 0f)
            tellBikes("setStartGame");
        time += Time.deltaTime;
        for (int i = 0; i < lights.Length; i++)
            lights[i].SetActive(time > i && time < lights.Length);
        if (time >= lights.Length)
        {
            started = true;
            tellBikes("setStartRace");
        }
    }

    // The player's BikerControl and every OpponentBikerControl take the message.
    void tellBikes(string method)
    {
        GameObject.FindGameObjectWithTag("playerbike").SendMessage(method, true);
        foreach (GameObject o in GameObject.FindGameObjectsWithTag("opponent"))
            o.SendMessage(method, true);
    }
}
