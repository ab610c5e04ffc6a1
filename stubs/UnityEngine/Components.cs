// Stand-in for Unity's built-in components and assets: renderers, text, camera, animator, audio.
// Nothing is drawn or heard; each keeps what it was told, so the program can print the screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }

    public enum TextAnchor
    {
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }

    public class TextMesh : Component
    {
        public string text;
        public TextAlignment alignment;
        public FontStyle fontStyle;
        public TextAnchor anchor;
        public float characterSize = 1f;
        public int fontSize;
    }

    public class GUIElement : Behaviour
    {
    }

    public class GUIText : GUIElement
    {
        public string text;
        public Vector2 pixelOffset;
    }

    public class GUILayer : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float depth;
        public float orthographicSize = 5f;

        public static Camera[] allCameras
        {
            get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
        }

        /// <summary>
        /// Orthographic: the camera's position is the middle of the screen, bottom-left is 0, 0.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Every camera is taken as orthographic and unrotated here; Unity's version also
            // handles perspective cameras and the camera's rotation.
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 offset = position - transform.position;
            return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, offset.z);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Values set here are only stored; unlike Unity's Animator, they drive no states or
        /// transitions.
        /// </summary>
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { Parameters[name] = value; }
        public void SetBool(string name, bool value) { Parameters[name] = value; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Every clip started since the program last cleared it, for the printed screen.
        /// </summary>
        public static readonly List<string> Heard = new List<string>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying)
            {
                Heard.Add(clip.name);
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1f);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null && enabled)
            {
                Heard.Add(oneShot.name);
            }
        }

        void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
