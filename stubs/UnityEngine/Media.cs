// Stand-in for the engine's animation, sound and display components (UnityEngine), and for the
// standard-asset image effect MotionBlur. Nothing is drawn or heard: sounds are logged.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// A parameter that was never set reads as false or 0 here with no message, where Unity's
        /// Animator logs a warning that the parameter does not exist.
        /// </summary>
        public bool GetBool(string name) { return values.TryGetValue(name, out object v) && (bool)v; }
        public void SetBool(string name, bool value) { values[name] = value; }
        public float GetFloat(string name) { return values.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetFloat(string name, float value) { values[name] = value; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;

        public void Play()
        {
            Debug.Log("Sound: " + name + " plays " + (clip == null ? "its clip" : clip.name) + " at volume " + volume);
        }

        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            Debug.Log("Sound: " + (shot == null ? "no clip" : shot.name) + " at volume " + volumeScale * volume);
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color;
    }

    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount;
    }
}
