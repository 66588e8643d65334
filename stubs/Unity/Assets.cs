// Stand-in for UnityEngine's assets and audio (Texture2D, Sprite, Font, AudioClip, AudioSource):
// blank objects that keep what is set; nothing is drawn or played.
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
        /// <summary>A blank texture has no pixels: an empty image.</summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture == null ? null : texture.name };
        }
    }

    public class Font : Object
    {
        /// <summary>Never raised: there is no glyph texture to rebuild.</summary>
        public static event Action<Font> textureRebuilt { add { } remove { } }

        public void RequestCharactersInTexture(string characters) { }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool loop;
        public float volume = 1f;

        public void Play() { }
    }
}
