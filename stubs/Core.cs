// Stand-in for Unity's API, written for this project's scripts (not the engine):
// objects, components, scripts, and the frames that a host runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum Space { World, Self }

    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o) => !(o is null) && o.alive;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);

        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target) => target.Owner.kept = true;

        // The object itself, or the one that a component belongs to.
        internal GameObject Owner => this as GameObject ?? ((Component)this).gameObject;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        internal readonly bool inScene;

        internal bool kept;

        public string tag = "Untagged";

        public int layer;

        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; }

        public GameObject(string name) : this(name, true)
        {
        }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        // Host side: an asset outside the scene, as a prefab is, for Instantiate to copy.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T(), true);

        internal Component Add(Component component, bool awake)
        {
            component.go = this;
            components.Add(component);
            if (awake && inScene && activeSelf)
            {
                component.Awaken();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Only Awake is sent here, once per script; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && inScene)
            {
                foreach (Component component in components.ToArray())
                {
                    component.Awaken();
                }
            }
        }

        /// <summary>
        /// The options are ignored: a message with no receiver is skipped, where Unity with
        /// RequireReceiver logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
            {
                script.Receive(methodName, value);
            }
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);

        /// <summary>
        /// A tag that is not defined just finds nothing here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.activeSelf && o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized]
        internal GameObject go;

        internal override bool alive => base.alive && go.alive;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public string tag { get => go.tag; set => go.tag = value; }

        public AudioSource audio => GetComponent<AudioSource>();

        public Animation animation => GetComponent<Animation>();

        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public Collider collider => GetComponent<Collider>();

        public Camera camera => GetComponent<Camera>();

        public Renderer renderer => GetComponent<Renderer>();

        public NetworkView networkView => GetComponent<NetworkView>();

        public T GetComponent<T>() where T : Component => go.GetComponent<T>();

        public Component GetComponent(Type type) => go.GetComponent(type);

        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);

        internal virtual void Awaken()
        {
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        [NonSerialized]
        internal bool awoken, started;

        internal override void Awaken()
        {
            if (!awoken)
            {
                awoken = true;
                Receive("Awake", null);
            }
        }

        // Calls this script's method of that name, public or not, converting a number to its parameter's type.
        internal void Receive(string name, object value)
        {
            if (!methods.TryGetValue((GetType(), name), out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                }
                methods[(GetType(), name)] = method;
            }
            if (method == null)
            {
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { value is IConvertible && parameters[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, parameters[0].ParameterType) : value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public sealed class Transform : Component
    {
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    // Host side: holds the scene and runs its frames, as the engine would.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();

        internal static string levelToLoad;

        static GameObject hovered;

        // Builds the named level's objects, as its scene would, once Application.LoadLevel has cleared the last one.
        public static Action<string> BuildLevel;

        // Set by Application.Quit: the host's run ends.
        public static bool quit;

        static float fixedTime;

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            Physics.touching.Clear();
            levelToLoad = null;
            hovered = null;
            quit = false;
            Time.time = fixedTime = 0;
            // Every frame lasts a fixed 0.02 s of game time, unlike Unity's measured frame time.
            Time.deltaTime = 0.02f;
            Input.Reset();
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Receive("Start", null);
            }
            // As Unity's fixed step: FixedUpdate runs once per 0.02 s of game time, so none or several times in a frame,
            // and Time.deltaTime is that step inside it.
            float frame = Time.deltaTime;
            for (Time.deltaTime = 0.02f; fixedTime + Time.deltaTime / 2 < Time.time; fixedTime += Time.deltaTime)
            {
                Physics.Step();
                Each("FixedUpdate");
            }
            Time.deltaTime = frame;
            MouseEvents();
            // No LateUpdate is sent here, unlike Unity.
            Each("Update");
            // Two passes, as Unity's layout and repaint events: the click goes to the first only.
            for (int pass = 0; pass < 2; pass++)
            {
                GUI.Begin(pass == 0);
                Each("OnGUI");
            }
            Input.EndFrame();
            foreach ((Object obj, float at) d in doomed.Where(d => d.at <= Time.time).ToArray())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            if (levelToLoad != null)
            {
                string level = levelToLoad;
                levelToLoad = null;
                objects.Where(o => !o.kept).ToList().ForEach(Kill);
                Application.loadedLevelName = level;
                BuildLevel?.Invoke(level);
            }
        }

        static MonoBehaviour[] Scripts() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void Each(string method)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                script.Receive(method, null);
            }
        }

        // A ray from the main camera through the mouse picks the object under it.
        static void MouseEvents()
        {
            Camera camera = objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).Where(c => c).OrderBy(c => c.tag != "MainCamera").FirstOrDefault();
            GameObject over = null;
            if (camera && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                over = hit.collider.gameObject;
            }
            if (over != hovered)
            {
                if (hovered)
                {
                    hovered.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
                }
                if (over)
                {
                    over.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
                }
                hovered = over;
            }
            if (over && Input.mouseDown)
            {
                over.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// No OnDestroy is sent here, unlike Unity.
        /// </summary>
        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                objects.Remove(gameObject);
            }
            else
            {
                ((Component)obj).go.components.Remove((Component)obj);
            }
        }

        // Copies the whole object: its components' fields, with references to its own parts pointing at the copy's.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original.Owner;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [source] = copy, [source.transform] = copy.transform };
            foreach (Component component in source.components.Skip(1))
            {
                map[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()), false);
            }
            foreach (Component component in source.components)
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            field.SetValue(map[component], Remap(field.GetValue(component), map));
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(source.activeSelf);
            return (Object)map[original];
        }

        /// <summary>
        /// A List field is not copied, so clone and original share one list; Unity gives the clone
        /// its own list.
        /// </summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length && copy is Object[]; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
        }
    }
}
