// Stand-in for UnityEngine's assets and audio (Sprite, Texture2D, AudioClip, Font, AudioSource):
// blank objects; nothing is drawn or played.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>A blank texture has no pixels: an empty image.</summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? null : texture.name };
        }
    }

    public class Font : Object
    {
        public static event Action<Font> textureRebuilt;

        public void RequestCharactersInTexture(string characters) { }

        internal static void Rebuilt(Font font) { if (textureRebuilt != null) { textureRebuilt(font); } }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Keeps what is set; playing is only a flag.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool loop;
        public float volume = 1f;
        public bool mute;

        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}
