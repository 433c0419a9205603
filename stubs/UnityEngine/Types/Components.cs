// Stands in for the Unity engine's plain components (UnityEngine.Collider, BoxCollider, MeshCollider, legacy
// Animation with its AnimationState, AudioSource/AudioClip, ParticleSystem, TextMesh, Canvas, RectTransform). Nothing is simulated,
// drawn or heard: each keeps the state code sets and reads. Animation.Play marks the named clip as playing until
// Stop (clips have no length here); ParticleSystem.Play/Stop set isPlaying; AudioSource plays nothing, but Play
// marks its clip as playing (isPlaying) until Stop. A RectTransform keeps the size (sizeDelta) that code sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float time { get; set; }
        public float length { get; set; }
        public bool enabled { get; set; }
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        private AnimationState m_playing;

        public bool isPlaying
        {
            get { return m_playing != null; }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_states.TryGetValue(name, out state))
                {
                    state = new AnimationState { name = name };
                    m_states[name] = state;
                }
                return state;
            }
        }

        // Plays the default clip, which has no name here.
        public bool Play()
        {
            return Play(string.Empty);
        }

        public bool Play(string animation)
        {
            if (m_playing != null && m_playing.name != animation)
            {
                m_playing.enabled = false;
            }
            m_playing = this[animation];
            m_playing.enabled = true;
            return true;
        }

        public void Stop()
        {
            if (m_playing != null)
            {
                m_playing.enabled = false;
                m_playing.time = 0f;
                m_playing = null;
            }
        }

    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
