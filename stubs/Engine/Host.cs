// The engine stand-in's host: it does what the Unity player and the scene files would do. It sends
// the scripts their messages, runs frames and coroutines, destroys objects at the end of a frame,
// loads the scenes that the start or a test registers (scenes are not written: each is a builder
// that creates its objects), copies prefabs, and fills serialized fields as a scene or asset file
// would. Not part of Unity: only the start (example/) and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Engine
{
    public static class Host
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static List<GameObject> objects = new List<GameObject>();
        // In execution order (DefaultExecutionOrder), then in order of creation.
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object target, float due)> doomed = new List<(Object, float)>();
        static List<AsyncOperation> loads = new List<AsyncOperation>();
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static AsyncOperation activating;
        static int pendingScene = -1;
        static int building;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<Type, int> orders = new Dictionary<Type, int>();

        /// <summary>Seconds of unscaled time one frame lasts.</summary>
        const float FrameTime = 1f / 30f;

        /// <summary>Exceptions the scripts threw in their messages and coroutines, as the engine's console would show them.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>Every line Debug wrote.</summary>
        public static List<string> Log { get; } = new List<string>();

        internal static Scene ActiveScene { get; private set; }

        #region The host's part
        /// <summary>A clean engine: no objects, scenes, time or static state, in the stand-ins and in the given assemblies.</summary>
        public static void Reset(params Assembly[] alsoReset)
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            doomed.Clear();
            loads.Clear();
            scenes.Clear();
            activating = null;
            pendingScene = -1;
            building = 0;
            ActiveScene = default;
            Errors.Clear();
            Log.Clear();
            foreach (Assembly assembly in alsoReset.Prepend(typeof(Host).Assembly).Distinct())
                ResetStatics(assembly);
        }

        static void ResetStatics(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition || type.Namespace == typeof(Host).Namespace || type.Name.Contains('<') || type.IsDefined(typeof(CompilerGeneratedAttribute)))
                    continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
                if (type.TypeInitializer != null)
                {
                    // The runtime runs a type initializer once; calling its body again sets the
                    // fields as at start.
                    DynamicMethod rerun = new DynamicMethod("Reinitialize", null, Type.EmptyTypes, type.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
        }

        /// <summary>Adds a scene to the build: its index is the order of registration.</summary>
        public static int RegisterScene(string name, Action build)
        {
            scenes.Add((name, build));
            return scenes.Count - 1;
        }

        /// <summary>Loads a scene at once, as the player loads the first one.</summary>
        public static void LoadScene(string name) => DoLoad(SceneIndex(name));

        /// <summary>Creates objects as a scene file would: their Awake and OnEnable run once all are made and filled.</summary>
        static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
                Flush();
        }

        /// <summary>An object kept as a prefab: it does not run, and Instantiate copies it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>A new object, under a parent if one is given.</summary>
        public static GameObject New(string name, GameObject parent = null)
        {
            GameObject gameObject = new GameObject(name);
            if (parent != null)
                Reparent(gameObject.transform, parent.transform, false);
            return gameObject;
        }

        /// <summary>A new object holding a T whose fields are filled (pairs of name and value) before it wakes.</summary>
        public static T Add<T>(string name, params object[] fields) where T : Component => Add<T>(New(name), fields);

        /// <summary>Adds a T to an object, its fields filled (pairs of name and value) before it wakes.</summary>
        public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
        {
            T component = null;
            Build(() => component = Fill(gameObject.AddComponent<T>(), fields));
            return component;
        }

        /// <summary>
        /// Sets fields by name (pairs of name and value), then gives every serialized field still unset
        /// what a scene file would: an empty string, array or list, a new serializable class, and a
        /// blank placeholder for engine objects (art, widgets). The game's own components stay null.
        /// </summary>
        public static T Fill<T>(T target, params object[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
            {
                FieldInfo field = FindField(target.GetType(), (string)fields[i]) ?? throw new ArgumentException("No field " + fields[i] + " in " + target.GetType().Name);
                field.SetValue(target, Convert(fields[i + 1], field.FieldType));
            }
            Defaults(target, target as Object, 0);
            return target;
        }

        /// <summary>Reads a field by name, private ones included.</summary>
        public static T Get<T>(object target, string field) => (T)(FindField(target.GetType(), field) ?? throw new ArgumentException("No field " + field)).GetValue(target);

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            // Every frame lasts exactly FrameTime of unscaled time in this stub, whereas in Unity
            // the frame length varies with the device and is capped by Time.maximumDeltaTime.
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            MonoBehaviour[] running = behaviours.ToArray();
            foreach (MonoBehaviour behaviour in running)
            {
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            // FixedUpdate runs once per frame here whenever scaled time moves; Unity runs it on
            // its own fixed timestep, so it can run zero, one or several times in a single frame.
            if (Time.deltaTime > 0f)
                SendAll(running, true, "FixedUpdate");
            SendAll(running, true, "Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && coroutine.yieldFrame < Time.frameCount && (coroutine.waiting == null || coroutine.waiting()))
                    Step(coroutine);
            }
            // OnGUI gets one call per frame here, while Unity calls it once per GUI event, which
            // is usually at least twice a frame (layout, then repaint).
            SendAll(running, true, "OnGUI");

            foreach (AsyncOperation load in loads.ToArray())
            {
                // In this stub a load reaches 0.9 in its first frame, and with
                // allowSceneActivation its scene is built at the end of the next frame; in Unity
                // that time depends on the scene being loaded.
                if (load.progress < 0.9f)
                {
                    load.progress = 0.9f;
                }
                else if (load.allowSceneActivation && pendingScene < 0)
                {
                    loads.Remove(load);
                    activating = load;
                    pendingScene = load.sceneIndex;
                }
            }
            foreach ((Object target, float due) in doomed.ToArray())
            {
                if (due <= Time.time)
                {
                    doomed.Remove((target, due));
                    DestroyNow(target);
                }
            }
            Input.keysDown.Clear();
            Input.buttonsDown.Clear();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                DoLoad(index);
            }
        }

        /// <summary>Runs frames for this many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime / 2f;
            while (Time.unscaledTime < end)
                Frame();
        }

        /// <summary>Runs frames until the condition holds, for at most this many seconds; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end)
                    return false;
                Frame();
            }
            return true;
        }

        /// <summary>The device sends the game to the background (true) or back (false).</summary>
        public static void Pause(bool paused) => SendAll(behaviours.ToArray(), false, "OnApplicationPause", paused);

        /// <summary>The player quits the game.</summary>
        public static void Quit() => SendAll(behaviours.ToArray(), false, "OnApplicationQuit");

        /// <summary>A key pressed during the next frame.</summary>
        public static void Press(KeyCode key) => Input.keysDown.Add(key);

        /// <summary>A mouse button or touch pressed during the next frame.</summary>
        public static void Click(int button) => Input.buttonsDown.Add(button);

        /// <summary>The first live T outside the prefabs, inactive ones included.</summary>
        public static T Find<T>() => FindAll<T>().FirstOrDefault();

        /// <summary>Every live T outside the prefabs, inactive ones included, in creation order.</summary>
        public static List<T> FindAll<T>() => objects.Where(o => !InPrefab(o)).SelectMany(o => o.components.OfType<T>()).ToList();
        #endregion

        #region What the engine does
        internal static void Created(GameObject gameObject) => objects.Add(gameObject);

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                int order = Order(behaviour.GetType());
                behaviours.Insert(behaviours.FindLastIndex(other => Order(other.GetType()) <= order) + 1, behaviour);
                if (building == 0 && behaviour.owner.activeInHierarchy)
                    Wake(behaviour);
            }
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (!behaviour.destroyed && behaviour.enabledValue && !behaviour.enableSent && behaviour.owner.activeInHierarchy)
            {
                behaviour.enableSent = true;
                Send(behaviour, "OnEnable");
            }
        }

        static void Flush()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.awoken && !behaviour.destroyed && behaviour.owner.activeInHierarchy)
                    Wake(behaviour);
            }
        }

        static bool Runs(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.awoken && behaviour.enabledValue && behaviour.owner.activeInHierarchy;

        static Transform Root(Transform transform)
        {
            while (transform.parentTransform != null)
                transform = transform.parentTransform;
            return transform;
        }

        static bool InPrefab(GameObject gameObject) => Root(gameObject.transform).gameObject.prefab;

        internal static void SetActive(GameObject gameObject, bool value)
        {
            if (gameObject.self == value)
                return;
            bool was = gameObject.activeInHierarchy;
            gameObject.self = value;
            Changed(gameObject.transform, was);
        }

        static void Changed(Transform transform, bool was)
        {
            bool now = transform.gameObject.activeInHierarchy;
            if (was && !now)
                Deactivate(transform);
            else if (!was && now && building == 0)
                Activate(transform);
        }

        static void Activate(Transform transform)
        {
            GameObject gameObject = transform.gameObject;
            foreach (Component component in gameObject.components.ToArray())
            {
                if (!gameObject.activeInHierarchy)
                    return;
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                    Wake(behaviour);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.self && gameObject.activeInHierarchy)
                    Activate(child);
            }
        }

        static void Deactivate(Transform transform)
        {
            foreach (Component component in transform.gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                    StopAll(behaviour);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.self)
                    Deactivate(child);
            }
        }

        static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.enableSent)
            {
                behaviour.enableSent = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!behaviour.enabledValue)
                Disable(behaviour);
            else if (behaviour.awoken && building == 0)
                Wake(behaviour);
        }

        internal static void Reparent(Transform transform, Transform parent, bool worldPositionStays)
        {
            bool was = transform.gameObject.activeInHierarchy;
            Vector3 world = transform.position;
            Detach(transform);
            transform.parentTransform = parent;
            parent?.children.Add(transform);
            if (worldPositionStays)
                transform.position = world;
            Changed(transform, was);
        }

        internal static void Keep(Object target)
        {
            Root(target is GameObject gameObject ? gameObject.transform : ((Component)target).transform).gameObject.kept = true;
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target)
                doomed.Add((target, Time.time + delay));
        }

        static void DestroyNow(Object target)
        {
            if (!target)
                return;
            if (target is GameObject gameObject)
            {
                DestroyTree(gameObject.transform);
            }
            else if (target is Component component && !(target is Transform))
            {
                DestroyComponent(component);
                component.owner.components.Remove(component);
            }
            else
            {
                target.destroyed = true;
            }
        }

        static void DestroyTree(Transform transform)
        {
            foreach (Transform child in transform.children.Concat(transform.extras).ToArray())
                DestroyTree(child);
            GameObject gameObject = transform.gameObject;
            foreach (Component component in gameObject.components.ToArray())
                DestroyComponent(component);
            Detach(transform);
            objects.Remove(gameObject);
            gameObject.destroyed = true;
        }

        static void Detach(Transform transform)
        {
            transform.parentTransform?.children.Remove(transform);
            transform.parentTransform?.extras.Remove(transform);
        }

        static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Disable(behaviour);
                StopAll(behaviour);
                if (behaviour.awoken)
                    Send(behaviour, "OnDestroy");
                behaviours.Remove(behaviour);
            }
            component.destroyed = true;
        }
        #endregion

        #region Messages
        static int Order(Type type)
        {
            if (!orders.TryGetValue(type, out int order))
                orders[type] = order = type.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
            return order;
        }

        /// <summary>To the running behaviours; with startedOnly, to those that have had their Start.</summary>
        static void SendAll(MonoBehaviour[] list, bool startedOnly, string message, params object[] arguments)
        {
            foreach (MonoBehaviour behaviour in list)
            {
                if (Runs(behaviour) && (behaviour.started || !startedOnly))
                    Send(behaviour, message, arguments);
            }
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(Fields).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arguments.Length);
                messages[(type, message)] = method;
            }
            if (method == null)
                return;
            try
            {
                if (method.Invoke(behaviour, arguments) is IEnumerator routine)
                    StartCoroutine(behaviour, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, type.Name + "." + message);
            }
        }

        static void Report(Exception exception, string where)
        {
            Errors.Add(exception);
            Console.Error.WriteLine(where + ": " + exception);
        }

        internal static void Logged(string line) => Log.Add(line);
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            owner.coroutines.Add(coroutine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine coroutine)
        {
            coroutine.done = true;
            owner.coroutines.Remove(coroutine);
            coroutines.Remove(coroutine);
        }

        internal static void StopAll(MonoBehaviour behaviour)
        {
            foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                StopCoroutine(behaviour, coroutine);
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.waiting = null;
            while (!coroutine.done)
            {
                if (coroutine.stack.Count == 0)
                {
                    StopCoroutine(coroutine.owner, coroutine);
                    return;
                }
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e, coroutine.owner.GetType().Name + " coroutine");
                    StopCoroutine(coroutine.owner, coroutine);
                    return;
                }
                if (coroutine.done)
                    return;
                if (!more)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                coroutine.yieldFrame = Time.frameCount;
                switch (top.Current)
                {
                    case CustomYieldInstruction instruction:
                        coroutine.waiting = () => !instruction.keepWaiting;
                        return;
                    case IEnumerator nested:
                        coroutine.stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        float end = Time.time + wait.seconds;
                        coroutine.waiting = () => Time.time >= end;
                        return;
                    case Coroutine other:
                        coroutine.waiting = () => other.done;
                        return;
                    case AsyncOperation load:
                        coroutine.waiting = () => load.isDone;
                        return;
                    default:
                        return;
                }
            }
        }
        #endregion

        #region Scenes
        internal static int SceneIndex(string name) => scenes.FindIndex(scene => scene.name == name);

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings");
            else
                pendingScene = index;
        }

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation load = new AsyncOperation { sceneIndex = index };
            loads.Add(load);
            return load;
        }

        static void DoLoad(int index)
        {
            if (index < 0)
                throw new ArgumentException("No such scene is registered");
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parentTransform == null && !gameObject.kept && !gameObject.prefab && gameObject)
                    DestroyTree(gameObject.transform);
            }
            ActiveScene = new Scene { name = scenes[index].name, buildIndex = index };
            Build(scenes[index].build);
            if (activating != null)
            {
                activating.progress = 1f;
                activating.isDone = true;
                activating = null;
            }
            SceneManager.Loaded(ActiveScene);
        }
        #endregion

        #region Copies and fields
        internal static Object Clone(Object original, Transform parent, Vector3? position)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).owner;
            Build(() =>
            {
                Transform root = CopyTree(source.transform, map);
                root.gameObject.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component component && !(component is Transform))
                        CopyFields(component, (Component)pair.Value, map);
                }
                Reparent(root, parent, false);
                if (position.HasValue)
                    root.position = position.Value;
            });
            return (Object)map[original];
        }

        static Transform CopyTree(Transform source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.gameObject.name) { self = source.gameObject.self };
            Transform transform = copy.transform;
            map[source.gameObject] = copy;
            map[source] = transform;
            transform.local = source.local;
            transform.scale = source.scale;
            transform.euler = source.euler;
            if (source is RectTransform rect)
                ((RectTransform)transform).size = rect.size;
            foreach (Component component in source.gameObject.components.Skip(1))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType());
                if (component is Behaviour behaviour)
                    ((Behaviour)added).enabledValue = behaviour.enabledValue;
                copy.Attach(added);
                Added(added);
                map[component] = added;
            }
            foreach (Transform child in source.children)
            {
                Transform childCopy = CopyTree(child, map);
                childCopy.parentTransform = transform;
                transform.children.Add(childCopy);
            }
            foreach (Transform extra in source.extras)
            {
                Transform extraCopy = CopyTree(extra, map);
                extraCopy.parentTransform = transform;
                transform.extras.Add(extraCopy);
            }
            return transform;
        }

        static bool IsEngine(Type type) => type.Assembly == typeof(Host).Assembly;

        static bool IsBase(Type type) => type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(object);

        /// <summary>Serialized by a scene: public or [SerializeField], of a type the engine can keep. The engine's own types keep all their state.</summary>
        static bool Serialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute)))
                return false;
            if (IsEngine(field.DeclaringType))
                return true;
            return (field.IsPublic || field.IsDefined(typeof(SerializeField))) && Keepable(field.FieldType);
        }

        static bool Keepable(Type type)
        {
            if (type.IsArray)
                return Keepable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Keepable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsEngine(type) || type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; !IsBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (Serialized(field))
                        yield return field;
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
                field.SetValue(to, Remap(field.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object reference:
                    return map.TryGetValue(reference, out object copy) ? copy : reference;
                case string _:
                    return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(Remap(item, map));
                    return newList;
                case IDictionary dictionary:
                    IDictionary newDictionary = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dictionary)
                        newDictionary[entry.Key] = Remap(entry.Value, map);
                    return newDictionary;
                // A copied UnityEvent has no listeners at all in this stub, unlike Unity's
                // Instantiate, which keeps the persistent listeners set in the inspector.
                case UnityEvent _:
                    return Activator.CreateInstance(value.GetType());
            }
            Type type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Fields);
                if (field != null)
                    return field;
            }
            return null;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (value is GameObject gameObject && typeof(Component).IsAssignableFrom(type))
                return gameObject.GetComponent(type);
            if (value is Component component)
                return type == typeof(GameObject) ? component.gameObject : (object)component.GetComponent(type);
            if (type.IsArray && value is IEnumerable items)
            {
                object[] converted = items.Cast<object>().Select(item => Convert(item, type.GetElementType())).ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), converted.Length);
                Array.Copy(converted, array, converted.Length);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is IEnumerable elements)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in elements)
                    list.Add(Convert(item, type.GetGenericArguments()[0]));
                return list;
            }
            if (type.IsEnum)
                return Enum.ToObject(type, value);
            return System.Convert.ChangeType(value, type);
        }

        static void Defaults(object target, Object owner, int depth)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (IsEngine(field.DeclaringType) || field.GetValue(target) != null)
                    continue;
                Type type = field.FieldType;
                if (type == typeof(string))
                    field.SetValue(target, "");
                else if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(target, Activator.CreateInstance(type));
                else if (typeof(Object).IsAssignableFrom(type))
                    field.SetValue(target, Placeholder(type, field.Name, owner));
                else if (type.IsClass && depth < 4 && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    // This stub stops creating nested serializable classes after four levels,
                    // while Unity's serializer goes ten levels deep.
                    object value = Activator.CreateInstance(type);
                    Defaults(value, owner, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>A blank engine object for an unset field; the game's own types get none.</summary>
        static Object Placeholder(Type type, string name, Object owner)
        {
            // An unset engine-object field gets a blank object or asset here, while Unity leaves
            // an unassigned reference null, so code that checks such a field for null takes the
            // other branch under this stub.
            if (!IsEngine(type) || type.IsAbstract || !(type.Namespace ?? "").StartsWith("UnityEngine") && type.Namespace != "TMPro" || IsBase(type))
                return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject blank = new GameObject(name);
                if (owner is Component component)
                {
                    blank.transform.parentTransform = component.transform;
                    component.transform.extras.Add(blank.transform);
                }
                else
                {
                    blank.prefab = true;
                }
                if (type == typeof(GameObject))
                    return blank;
                return typeof(Transform).IsAssignableFrom(type) ? blank.transform : blank.AddComponent(type);
            }
            if (type == typeof(Texture2D))
                return new Texture2D(1, 1) { name = name };
            if (type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        #endregion
    }
}
