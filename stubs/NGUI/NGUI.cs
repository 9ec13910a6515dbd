// Stand-in for the NGUI widget library: labels, sliders, text input and its sound helper, with
// just the members the game's scripts use. Nothing is drawn; the host reads the values.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public static class NGUITools
{
    static AudioSource source;

    /// <summary>Plays the clip through one engine AudioSource that outlives scene loads.</summary>
    public static void PlaySound(AudioClip clip, float volume, float pitch)
    {
        if (source == null)
        {
            GameObject go = new GameObject("NGUI sound");
            Object.DontDestroyOnLoad(go);
            source = go.AddComponent<AudioSource>();
        }
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
    }
}
