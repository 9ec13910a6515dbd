using UnityEngine;

public class SettingsController : MonoBehaviour
{
    /// <summary>
    /// Writes back the first-run values that IntroController.initPrefs sets.
    /// </summary>
    public void reset()
    {
        PlayerPrefs.SetFloat("music", 0.5f);
        PlayerPrefs.SetFloat("sound", 1.0f);
        PlayerPrefs.SetFloat("sensitivty", 2.0f);
    }
}
