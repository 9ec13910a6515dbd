/*
 * Handles an incoming push message: it logs the text and starts sendPlayerInfo on the
 * ChallengeAcceptHandler found by tag, which posts the player's data again.
 */
using UnityEngine;

public class ChallengeAcceptGCMHandler : MonoBehaviour
{
    string url;
    string alias;
    string uid;
    string gcm;
    string score;
    string email;


    void Start()
    {

    }

    public void onGCMReceived(string mssg)
    {

        Debug.Log("GCMRe " + mssg);

        ChallengeAcceptHandler challengeaccepthandler =
            GameObject.FindGameObjectWithTag("challengeaccepthandler").GetComponent<ChallengeAcceptHandler>();
        StartCoroutine(challengeaccepthandler.sendPlayerInfo());
    }

}
