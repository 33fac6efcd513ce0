// Stand-in for the Unity engine: the player loop that the host (example/, tests/) drives. It keeps
// the objects, sends the scripts' messages frame by frame, runs coroutines and repeated invokes,
// finds trigger and collision contacts, destroys at the end of the frame and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static string sceneToLoad;
        static int building;
        static int frameCount;

        internal static string activeScene = "";

        /// <summary>Where the log lines, sounds and vibrations go.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>The live objects of the scene and those kept across loads, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

        #region Host

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a scene now, as the player does at start.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }

            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent is null && !go.keepOnLoad) Destroy(go);
            }
            DestroyPending();

            activeScene = name;
            building++;
            try { build(); }
            finally { building--; }

            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.activeInHierarchy) AwakeObject(go);
            }
        }

        /// <summary>Takes a built object and its children out of the scene: it gets no messages and no
        /// query finds it, but it can be instantiated.</summary>
        public static void MakePrefab(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                t.gameObject.isPrefab = true;
                objects.Remove(t.gameObject);
            }
        }

        public static void SetPointer(float x, float y) => Input.pointer = new Vector3(x, y, 0);
        public static void SetPointerHeld(bool held) => Input.held = held;
        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

        /// <summary>One frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();

            foreach (MonoBehaviour b in Live<MonoBehaviour>().ToList())
            {
                if (!b.started && b.enabled && Runs(b) && !PendingDestroy(b.gameObject))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }

            foreach (MonoBehaviour b in Live<MonoBehaviour>().ToList())
            {
                // Only Update is sent in this loop, and the frame sends no FixedUpdate or
                // LateUpdate, both of which Unity calls.
                if (b.started && b.enabled && Runs(b)) Send(b, "Update");
            }

            StepCoroutines();
            StepInvocations();
            // Contacts are checked once a frame, after Update and the coroutines. In Unity,
            // trigger and collision messages come from the physics step, which runs before Update.
            StepContacts();
            DestroyPending();

            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                LoadScene(scene);
            }

            Input.EndFrame();
        }

        /// <summary>Destroys everything and starts the clock, the random generator and the input
        /// again; the registered scenes stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Destroy(go);
            DestroyPending();
            coroutines.Clear();
            invocations.Clear();
            touching.Clear();
            sceneToLoad = null;
            activeScene = "";
            frameCount = 0;
            Time.time = 0;
            Random.InitState(Random.Seed);
            Input.Clear();
        }

        #endregion

        #region Objects

        internal static void Register(GameObject go) => objects.Add(go);

        static bool Runs(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        static bool PendingDestroy(GameObject go)
        {
            for (Transform t = go.transform; t is object; t = t.parent)
            {
                if (t.gameObject.pendingDestroy) return true;
            }
            return false;
        }

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        internal static Component AddComponent(GameObject go, Type type, HashSet<Type> adding)
        {
            adding.Add(type);
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!required.type.IsAbstract && !adding.Contains(required.type) && go.GetComponent(required.type) == null)
                {
                    AddComponent(go, required.type, adding);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = go;
            go.components.Add(component);
            // Awake runs at once only outside a scene build; during LoadScene it waits until the
            // whole scene exists. Unity instead calls Awake inside AddComponent.
            if (component is MonoBehaviour b && building == 0 && !go.isPrefab && go.activeInHierarchy) Awake(b);
            return component;
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            // No OnEnable follows Awake here, while Unity calls OnEnable right after Awake on an
            // active, enabled script.
            Send(b, "Awake");
        }

        static void AwakeObject(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Awake(b);
        }

        /// <summary>Awake for what an activation made live: the object and its active children.</summary>
        internal static void Activated(GameObject go)
        {
            if (building > 0 || go.isPrefab || !go.activeInHierarchy) return;
            foreach (Transform t in go.GetComponentsInChildren<Transform>())
            {
                if (t.gameObject.activeInHierarchy) AwakeObject(t.gameObject);
            }
        }

        /// <summary>Coroutines stop for good when their object goes inactive.</summary>
        internal static void Deactivated(GameObject go)
        {
            foreach (Coroutine c in coroutines)
            {
                if (!c.owner.gameObject.activeInHierarchy) c.done = true;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.pendingDestroy = true;
            toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                List<Object> batch = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;

            if (obj is Component component)
            {
                if (component is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }

            var root = (GameObject)obj;
            Transform[] hierarchy = root.GetComponentsInChildren<Transform>();
            foreach (Transform t in hierarchy)
            {
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.awoken) Send(b, "OnDestroy");
                }
            }
            foreach (Transform t in hierarchy)
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                objects.Remove(t.gameObject);
            }
            root.transform.parent?.children.Remove(root.transform);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            Transform t = GameObjectOf(target).transform;
            while (t.parent is object) t = t.parent;
            t.gameObject.keepOnLoad = true;
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T found) return found;
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed) return t;
                }
            }
            return null;
        }

        internal static GameObject FindWithTag(string tag)
            => objects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && go.tag == tag);

        internal static IEnumerable<T> Live<T>() where T : Component
            => objects.Where(go => !go.destroyed && go.activeInHierarchy)
                      .SelectMany(go => go.components.OfType<T>())
                      .Where(c => !c.destroyed);

        internal static void RequestLoad(string name) => sceneToLoad = name;

        #endregion

        #region Instantiate

        /// <summary>A copy of the original's object with its children and components: each
        /// component a new instance whose public and serialized fields take the original's values,
        /// with references inside the copied hierarchy pointing at the copies.</summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3 position, Quaternion rotation, bool underParent) where T : Object
        {
            GameObject source = GameObjectOf(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";

            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }

            if (underParent)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            else
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }

            if (building == 0 && copy.activeInHierarchy) Activated(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform)
            {
                tag = source.tag,
                layer = source.layer,
                activeSelfValue = source.activeSelfValue,
            };
            map[source] = copy;
            map[source.transform] = copy.transform;

            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }

            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = Clone(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when list.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }

            Type type = value.GetType();
            if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.IsDefined(typeof(SerializableAttribute), false))
            {
                foreach (FieldInfo f in type.GetFields(Declared)) f.SetValue(value, CopyValue(f.GetValue(value), map));
            }
            // A [Serializable] class instance that is not a Unity object is returned as it is, so
            // copy and original share it. Unity serializes such a field by value and gives the
            // copy its own instance.
            return value;
        }

        #endregion

        #region Messages

        /// <summary>Calls a script's message by name, private ones too, taking the most derived
        /// declaration; an exception is printed, as the console would, and the frame goes on.</summary>
        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            // Messages with an argument only match one-parameter methods, so an OnCollisionEnter
            // declared with no parameter is never called here, though Unity calls that form.
            int count = argument == null ? 0 : 1;
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message, count), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(Declared).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == count);
                }
                messages[(type, message, count)] = method;
            }
            if (method == null) return;

            try
            {
                method.Invoke(b, count == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Output("[Exception] " + e.GetType().Name + ": " + e.Message + (where != null ? " " + where : ""));
        }

        #endregion

        #region Coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null) c.done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }

            if (!more)
            {
                c.done = true;
                return;
            }

            c.resumeFrame = frameCount + 1;
            // Only WaitForSeconds delays. Any other yielded value, a nested IEnumerator or
            // Coroutine included, resumes next frame. Unity instead waits for a nested coroutine
            // to finish and honours WaitForEndOfFrame and WaitForFixedUpdate.
            c.resumeTime = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!Runs(c.owner))
                {
                    c.done = true;
                    continue;
                }
                if (frameCount >= c.resumeFrame && Time.time >= c.resumeTime - 1e-4f) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float time, float rate)
            => invocations.Add(new Invocation { owner = owner, method = method, next = Time.time + time, rate = rate });

        static void StepInvocations()
        {
            invocations.RemoveAll(i => i.owner.destroyed);
            foreach (Invocation i in invocations.ToList())
            {
                if (Time.time < i.next - 1e-4f) continue;
                i.next += i.rate;
                Send(i.owner, i.method);
            }
        }

        #endregion

        #region Contacts

        /// <summary>Trigger enter, stay and exit, and collision enter, for the pairs of boxes that
        /// overlap after the Updates; a destroyed or disabled collider sends no exit.</summary>
        static void StepContacts()
        {
            List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();

            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two enabled colliders whose bounds boxes overlap make contact, with no
                    // Rigidbody needed. Unity sends these messages only when at least one of the
                    // pair has a Rigidbody, and tests real shapes.
                    if (!a.bounds.Intersects(b.bounds)) continue;

                    var pair = a.id < b.id ? (a, b) : (b, a);
                    now.Add(pair);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!touching.Contains(pair))
                    {
                        if (trigger)
                        {
                            Contact(a, "OnTriggerEnter", b);
                            Contact(b, "OnTriggerEnter", a);
                        }
                        else
                        {
                            // Collisions send enter only; Unity also sends OnCollisionStay and
                            // OnCollisionExit.
                            Contact(a, "OnCollisionEnter", new Collision(b));
                            Contact(b, "OnCollisionEnter", new Collision(a));
                        }
                    }
                    else if (trigger)
                    {
                        Contact(a, "OnTriggerStay", b);
                        Contact(b, "OnTriggerStay", a);
                    }
                }
            }

            var live = new HashSet<Collider>(colliders);
            foreach ((Collider a, Collider b) in touching)
            {
                if (now.Contains((a, b)) || !(a.isTrigger || b.isTrigger)) continue;
                if (!live.Contains(a) || !live.Contains(b) || !a.enabled || !b.enabled) continue;
                Contact(a, "OnTriggerExit", b);
                Contact(b, "OnTriggerExit", a);
            }
            touching = now;
        }

        static void Contact(Collider self, string message, object other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken && !b.destroyed) Send(b, message, other);
            }
        }

        #endregion
    }
}
