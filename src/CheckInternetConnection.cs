/*
 * Checks whether a URL can be reached and reports true or false to the given UIPlaySound, based
 * only on whether the request returned an error.
 */
using UnityEngine;
using System.Collections;

public class CheckInternetConnection : MonoBehaviour
{

    public IEnumerator checkforconnection(string url, UIPlaySound callback)
    {

        WWW www = new WWW(url);

        Debug.Log(url);
        yield return www;
        if (www.error == null)
        {
            callback.isInternetConnectedCallback(true);
        }
        else
        {
            callback.isInternetConnectedCallback(false);
        }
    }
}
