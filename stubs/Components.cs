// Stand-in for Unity's animation, audio, sprite, particle and camera components (UnityEngine).
// Nothing is drawn or played: each keeps the state the scripts set and read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>No controller asset exists: whoever builds the object names its entry state and
    /// the clips with their lengths. A one-shot state returns to the entry state when its clip
    /// ends; any other state stays until the next Play.</summary>
    public class Animator : Behaviour
    {
        public string entryState = "";
        readonly Dictionary<string, (float length, bool oneShot)> clips = new Dictionary<string, (float, bool)>();
        [System.NonSerialized] string state;
        [System.NonSerialized] float since;
        [System.NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void AddClip(string stateName, float length, bool oneShot = false) => clips[stateName] = (length, oneShot);

        /// <summary>Plays a state from its start, unless it is the one playing.</summary>
        public void Play(string stateName)
        {
            Advance();
            if (state == stateName) return;
            state = stateName;
            since = Time.time;
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            float length = clips.TryGetValue(state, out var clip) && clip.length > 0 ? clip.length : 1;
            return new AnimatorStateInfo(state, (Time.time - since) / length);
        }

        void Advance()
        {
            if (state == null)
            {
                state = entryState;
                since = Time.time;
            }
            if (clips.TryGetValue(state, out var clip) && clip.oneShot && Time.time - since >= clip.length)
            {
                since += clip.length;
                state = entryState;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Time in the state over its clip's length.</summary>
        public float normalizedTime { get; }

        public bool IsName(string name) => state == name;
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Playing lasts until Stop, or until the clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [System.NonSerialized] AudioClip playing;
        [System.NonSerialized] float startedAt;

        public bool isPlaying => playing != null && Time.time - startedAt < playing.length;

        public void Play()
        {
            playing = clip;
            startedAt = Time.time;
        }

        public void Stop() => playing = null;
    }

    public class Sprite : Object
    {
        internal Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    public class ParticleSystem : Component
    {
    }

    public class Camera : Behaviour
    {
        public float aspect = 16f / 9;
        public float orthographicSize = 5;

        /// <summary>The camera on the active object tagged "MainCamera".</summary>
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.inScene && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }
}
