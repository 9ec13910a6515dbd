/*
 * Shows or hides an error popup, which starts hidden.
 */
using UnityEngine;

public class ErrorHandler : MonoBehaviour
{

    public GameObject errorpop;

    void Start()
    {
        errorpop.SetActive(false);
    }

    public void showErrorpop(bool val)
    {
        errorpop.SetActive(val);
    }
}
