// Stand-in for the Unity engine: art, light and sound. Art is a blank named placeholder; a sound
// prints its clip's name.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public float intensity = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause) Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public string text = "";
    }
}
