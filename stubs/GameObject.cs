// Stand-in for the Unity engine: game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isPrefab;
        internal bool keepOnLoad;
        internal bool pendingDestroy;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Engine.Register(this);
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A tag that was never defined just compares unequal here, while Unity reports an error
        /// for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) => Engine.FindWithTag(tag);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            if (value) Engine.Activated(this);
            else Engine.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => Engine.AddComponent(this, type, new HashSet<Type>());

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        internal Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>
        /// Components on inactive game objects are collected too, while Unity's
        /// GetComponentsInChildren and GetComponentInChildren without includeInactive skip inactive
        /// game objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            foreach (Component c in t.gameObject.components) if (c is T item && !c.destroyed) found.Add(item);
            foreach (Transform child in t.children) Collect(child, found);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;
        /// <summary>
        /// Setting enabled only stores the flag here, while in Unity enabling or disabling a script
        /// also calls its OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get => isEnabled; set => isEnabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.InvokeRepeating(this, methodName, time, repeatRate);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 lossyScale => parentTransform is null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get => parentTransform is null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation;
            set => m_LocalRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * Vector3.right;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // World position and rotation are kept across the change, but localScale is left
                // as it was, while Unity's parent setter also adjusts the local scale so that the
                // world scale stays the same.
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction, new Vector3(0, 1, 0));
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        internal Vector3 TransformPoint(Vector3 local) => position + rotation * Vector3.Scale(lossyScale, local);

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (world - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>The rectangle's size, taken as its sizeDelta (no anchors here).</summary>
        public Rect rect => new Rect { width = sizeDelta.x };
    }
}
