// Stand-in for the Unity engine: what would be drawn, heard or felt. Nothing is rendered; the
// parts keep their state for the host to read, and sounds go to the host's output.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps the parameters set on it, for the host to read.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal readonly List<string> triggers = new List<string>();

        /// <summary>
        /// Each call appends another entry, so repeated triggers are all kept. In Unity a trigger
        /// is a single flag that stays set until a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// A name that was never set gives false without any message, while Unity warns that the
        /// parameter does not exist.
        /// </summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public bool emitting;

        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip, float volumeScale) => Engine.Output("[Sound] " + clip?.name + " at " + volumeScale.ToString("0.00"));
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    /// <summary>Setting a different value (kept within 0..1) invokes onValueChanged.</summary>
    public class Scrollbar : Behaviour
    {
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;

        public ScrollEvent onValueChanged = new ScrollEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float clamped = Mathf.Clamp(value, 0, 1);
                if (clamped == m_Value) return;
                m_Value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public Scrollbar horizontalScrollbar;
        public RectTransform viewport;
    }

    public class RectOffset
    {
        public int left;
        public int right;
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }
}
