using UnityEngine;

public class LoadingScript : MonoBehaviour
{
    /// <summary>
    /// Set by the button that opens the loading scene: the level to load next.
    /// </summary>
    public static string levelname;

    void Start()
    {
        Application.LoadLevel(levelname);
    }
}
