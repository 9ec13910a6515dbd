using UnityEngine;

/// <summary>
/// The start-line intro: after introtime, or at once on the skip button, it starts the fade, once.
/// </summary>
public class StartPoint : MonoBehaviour
{
    public float introtime = 3f;
    public SceneFadeInOut fade;

    float time;
    bool skipped;

    void Update()
    {
        time += Time.deltaTime;
        if (time > introtime)
            skipanimation();
    }

    public void skipanimation()
    {
        if (!skipped)
        {
            skipped = true;
            fade.fadetoblack = true;
        }
    }
}
