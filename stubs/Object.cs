// Stand-in for the Unity engine: the base of every engine object, with Unity's "fake null" (a
// destroyed object compares equal to null), and the asset types the scripts and the host use.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);
        public static T FindObjectOfType<T>() where T : Object => Engine.FindObjectOfType<T>();

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = Engine.GameObjectOf(original).transform;
            return Engine.Instantiate(original, null, source.position, source.rotation, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Instantiate(original, null, position, rotation, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => Engine.Instantiate(original, parent, Vector3.zero, Quaternion.identity, true);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object and names it after its type, while Unity's CreateInstance
        /// also calls the new instance's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class Material : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Only there so that `using UnityEngine.Rendering;` resolves; the scripts call nothing in it.</summary>
    public static class GraphicsSettings { }
}
