using UnityEngine;

/// <summary>
/// The button of an AcceptListHandler row: a click takes up that challenge. win and loose stay as
/// the server sent them; the result screen parses them.
/// </summary>
public class AcceptChallenge : MonoBehaviour
{
    [HideInInspector]
    public string challengeid, uuid, opponentname, win, loose;
    [HideInInspector]
    public float time;

    void OnClick()
    {
        // 0 marks this player as answering a challenge, not issuing one.
        PlayerPrefs.SetInt("ischallenge", 0);
        PlayerPrefs.SetString("challengeid", challengeid);
        PlayerPrefs.SetString("OpponentUUID", uuid);
        PlayerPrefs.SetString("OpponentName", opponentname);
        PlayerPrefs.SetFloat("OpponentLapTime", time);
        PlayerPrefs.SetString("win", win);
        PlayerPrefs.SetString("loose", loose);
        AdManagerOld.instance.LoadScene("upgrade");
    }
}
