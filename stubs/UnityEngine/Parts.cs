// Stand-in for the Unity engine's components beside physics: Camera (a real perspective projection on
// Screen.width x height), Animator (kept parameters, no controller asset), Animation, AudioSource,
// AudioListener, NavMeshAgent (straight moves at its speed), and blank renderers, textures and particles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// A disabled camera tagged MainCamera is still returned here, unlike Unity, which returns
        /// only an enabled one.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        float PixelWidth { get { return Screen.width * rect.width; } }
        float PixelHeight { get { return Screen.height * rect.height; } }
        float Focal { get { return PixelHeight * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z;
            float k = Mathf.Abs(z) < 1e-6f ? 0f : Focal / z;
            return new Vector3(Screen.width * rect.x + PixelWidth * 0.5f + local.x * k, Screen.height * rect.y + PixelHeight * 0.5f + local.y * k, z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3(position.x - Screen.width * rect.x - PixelWidth * 0.5f, position.y - Screen.height * rect.y - PixelHeight * 0.5f, Focal);
            return transform.position + transform.rotation * (local * (position.z / Focal));
        }

        // In front of the camera and on its part of the screen.
        internal bool Sees(Vector3 position)
        {
            Vector3 p = WorldToScreenPoint(position);
            float left = Screen.width * rect.x, bottom = Screen.height * rect.y;
            return p.z > nearClipPlane && p.x >= left && p.x <= left + PixelWidth && p.y >= bottom && p.y <= bottom + PixelHeight;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), far - transform.position);
        }
    }

    // With no controller asset the animator is in no state, as in Unity: IsName answers no name.
    public struct AnimatorStateInfo
    {
        public bool IsName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        Dictionary<int, int> m_integers = new Dictionary<int, int>();
        Dictionary<int, bool> m_triggers = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }

        public void SetInteger(int id, int value) { m_integers[id] = value; }
        public int GetInteger(int id)
        {
            int value;
            return m_integers.TryGetValue(id, out value) ? value : 0;
        }
        public void SetTrigger(int id) { m_triggers[id] = true; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        // The animated skeleton: kinematic bones go back to their pose while the animator runs.
        Dictionary<Transform, Pose> m_poses;
        struct Pose { public Vector3 m_position; public Quaternion m_rotation; }

        internal void Tick()
        {
            if (m_poses == null)
            {
                m_poses = new Dictionary<Transform, Pose>();
                foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>(true))
                    if (body.transform != transform) m_poses[body.transform] = new Pose { m_position = body.transform.localPosition, m_rotation = body.transform.localRotation };
            }
            foreach (KeyValuePair<Transform, Pose> pose in m_poses)
            {
                if (pose.Key == null || !pose.Key.GetComponent<Rigidbody>().isKinematic) continue;
                pose.Key.localPosition = pose.Value.m_position;
                pose.Key.localRotation = pose.Value.m_rotation;
            }
        }
    }

    public class AnimationState
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// An unknown name makes a new state with zero length in this stub, unlike Unity, which
        /// returns null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_states.TryGetValue(name, out state)) m_states[name] = state = new AnimationState();
                return state;
            }
        }
        /// <summary>
        /// Always returns true and plays nothing, unlike Unity, which returns false when there is
        /// no clip of that name.
        /// </summary>
        public bool Play(string name) { return true; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float m_start = float.PositiveInfinity;
        bool m_playing;

        /// <summary>
        /// With no clip the source counts as playing for one frame's deltaTime here, unlike Unity,
        /// where Play does nothing without a clip.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!m_playing || Time.s_time < m_start) return m_playing;
                float length = clip != null && clip.length > 0f ? clip.length : Time.deltaTime;
                return loop || Time.s_time - m_start <= length;
            }
        }
        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            m_playing = true;
            m_start = Time.s_time + delay;
        }
        public void Stop() { m_playing = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool pathPending;
        Vector3 m_destination;
        bool m_moving;

        public float remainingDistance { get { return m_moving ? Vector3.Distance(transform.position, m_destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_moving = true;
            return true;
        }
        public void Stop() { m_moving = false; }

        internal void Tick(float dt)
        {
            if (!m_moving || !enabled) return;
            Vector3 d = m_destination - transform.position;
            d.y = 0f;
            if (d.magnitude > 1e-4f) transform.rotation = Quaternion.LookRotation(d);
            transform.position = Vector3.MoveTowards(transform.position, m_destination, speed * dt);
        }
    }

    public class Texture : Object { }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        internal bool m_visible;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        public float time;

        public void Simulate(float t, bool withChildren, bool restart) { time = (restart ? 0f : time) + t; }
    }
}
