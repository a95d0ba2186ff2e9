// Stand-in for the Unity engine: animation, audio, particles, art assets, the camera and WWW.
// Nothing is drawn or heard; each keeps its state (trigger set, clip playing) to be read back.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>Every trigger set, in order.</summary>
        public List<string> triggers { get; private set; } = new List<string>();

        /// <summary>The state last played, or null.</summary>
        public string state { get; private set; }

        public void SetTrigger(string name) => triggers.Add(name);

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;

        public void SetInteger(string name, int value) => parameters[name] = value;

        public void Play(string stateName) => state = stateName;

        public void Play(string stateName, int layer) => state = stateName;

        public void Play(int stateNameHash) => state = stateNameHash.ToString();

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state ?? "" } } };
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        internal bool playing;
        internal bool paused;

        public bool isPlaying => playing && !paused;

        /// <summary>Paused, one-shots included, until UnPause.</summary>
        public bool isPaused => paused;

        /// <summary>Every clip started with PlayOneShot, in order.</summary>
        public List<AudioClip> oneShots { get; private set; } = new List<AudioClip>();

        public void Play()
        {
            playing = clip != null;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause() => paused = true;

        public void UnPause() => paused = false;
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }
        }

        public struct MainModule
        {
            internal ParticleSystem system;

            public MinMaxCurve startSize { get => system.startSize; set => system.startSize = value; }
        }

        internal MinMaxCurve startSize;

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule { system = this };

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Material : Object { }

    public class Camera : Behaviour
    {
        /// <summary>The screen is the world's plane, one unit a pixel.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    /// <summary>A download; with no network here it finishes at once with a blank texture.</summary>
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { this.url = url; }

        public string url { get; }
        public Texture2D texture { get; } = new Texture2D(1, 1);
        public override bool keepWaiting => false;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>The exposed parameters (volumes in decibels), 0 until set.</summary>
    public class AudioMixer : Object
    {
        internal Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            parameters.TryGetValue(name, out value);
            return true;
        }
    }
}

namespace UnityEngine.Rendering
{
    // Espeto.cs imports this namespace and uses none of it; the engine's render pipeline types
    // are not rebuilt.
    enum RenderingNotRebuilt { }
}
