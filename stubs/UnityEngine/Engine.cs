// The stand-in engine's own core, which the Unity player holds in the real game: the scene's
// objects, the message order, deferred destroys, level loads, clones and the frame step.
// The host drives it; the game's scripts reach it only through the UnityEngine classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Tuple<MonoBehaviour, IEnumerator, int>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator, int>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        static int deferring, building;
        static float fixedTime;
        static string pendingLevel;

        /// <summary>Scene names in build order, each with the builder that creates its objects.</summary>
        public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        /// <summary>Builds the asset that Resources.Load returns for a path, or null.</summary>
        public static Func<string, Object> resourceBuilder;
        /// <summary>Plug-in stand-ins that read the input or run their own timers each frame.</summary>
        public static event Action beforeUpdate, afterUpdate, onReset;

        public static string levelName { get; private set; }
        public static bool quitRequested { get; internal set; }

        public static void Print(string line) { Console.WriteLine(line); }

        /// <summary>Ends the whole game, as quitting does, and forgets assets, time, the random seed, level and input.</summary>
        public static void Reset()
        {
            // Quitting here sends only OnDisable, and only to the scripts of active objects as
            // they are destroyed; neither OnApplicationQuit nor OnDestroy is sent, as Unity sends
            // them on quitting.
            foreach (GameObject go in Roots()) DestroyNow(go);
            pendingDestroys.Clear();
            timedDestroys.Clear();
            coroutines.Clear();
            nextFrame.Clear();
            loads.Clear();
            resources.Clear();
            touching.Clear();
            pendingLevel = null;
            levelName = null;
            quitRequested = false;
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            fixedTime = 0;
            // A fixed seed makes every run after Reset draw the same numbers, whereas Unity seeds
            // its generator differently on each launch.
            Random.generator = new System.Random(0);
            Input.pointer = new Vector3();
            Input.held = Input.pressedThisFrame = Input.releasedThisFrame = Input.escapeDown = Input.escapeUp = false;
            if (onReset != null) onReset();
        }

        /// <summary>Loads a scene now, as at the end of a frame.</summary>
        public static void LoadLevel(string name)
        {
            RequestLevel(name);
            if (pendingLevel != null) FinishLevelLoad();
        }

        /// <summary>Objects made inside build belong to no scene: they are prefabs.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            building++;
            try { return build(); }
            finally { building--; }
        }

        public static List<GameObject> Active()
        {
            return objects.Where(go => !go.destroyed && go.activeInHierarchy).ToList();
        }

        public static List<GameObject> Roots()
        {
            return objects.Where(go => !go.destroyed && go.transform.parent == null).ToList();
        }

        internal static void Register(GameObject go)
        {
            if (building > 0) return;
            go.inScene = true;
            objects.Add(go);
        }

        /// <summary>A plug-in's answer, which the device delivers on a later frame.</summary>
        internal static void NextFrame(Action action) { nextFrame.Add(action); }

        /// <summary>
        /// As the engine deserialises a new script: arrays, lists and strings that it serialises
        /// are empty, never null.
        /// </summary>
        internal static void Added(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && f.GetValue(c) == null)
                    {
                        // A null array of any rank becomes an empty one, T[,] included, though
                        // Unity does not serialize multidimensional arrays and leaves such a field
                        // null; any other null field stays null, even a [Serializable] class that
                        // Unity would construct.
                        if (f.FieldType == typeof(string)) f.SetValue(c, "");
                        else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), new int[f.FieldType.GetArrayRank()]));
                        else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
            if (deferring == 0 && c.gameObject.inScene && c.gameObject.activeInHierarchy && c is MonoBehaviour mb)
                Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
                // The player also tells each script, as it starts, that the game is not paused.
                Call(mb, "OnApplicationPause", false);
            }
            if (mb.enabledFlag && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.awoken && mb.enabledFlag) Call(mb, "OnDisable", null);
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            foreach (Transform child in go.transform.children.ToList()) list.AddRange(Subtree(child.gameObject));
            return list;
        }

        internal static void SetActive(GameObject go, bool value, bool recursive)
        {
            List<GameObject> tree = Subtree(go);
            List<bool> before = tree.Select(o => o.activeInHierarchy).ToList();
            foreach (GameObject o in recursive ? tree : new List<GameObject> { go }) o.activeSelfFlag = value;
            if (deferring > 0 || !go.inScene) return;
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (MonoBehaviour mb in tree[i].components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) Activate(mb);
                    else Deactivate(mb);
                }
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value) return;
            b.enabledFlag = value;
            if (!(b is MonoBehaviour mb) || deferring > 0 || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
            if (value) Activate(mb);
            else Call(mb, "OnDisable", null);
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderByDescending(m => m.GetParameters().Length)
                    .FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        /// <summary>
        /// Sends a message to one script, private methods and base classes included. A numeric
        /// argument is converted to the parameter's type; a handler may take no argument. An
        /// exception is printed and the frame goes on, as the player does.
        /// </summary>
        internal static bool Call(Component c, string name, object arg)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return false;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            object[] args = new object[0];
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                if (arg == null || p.IsInstanceOfType(arg)) args = new[] { arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
                else args = new[] { Convert.ChangeType(arg, p) };
            }
            string where = c.GetType().Name + "." + name;
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && Advance(routine, where)) coroutines.Add(Tuple.Create((MonoBehaviour)c, routine, Time.frameCount));
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, where);
            }
            return true;
        }

        /// <summary>Runs a coroutine to its next yield; an exception is printed and ends it.</summary>
        internal static bool Advance(IEnumerator routine, string where)
        {
            try { return routine.MoveNext(); }
            catch (Exception e)
            {
                Report(e, where);
                return false;
            }
        }

        /// <summary>Raises a plug-in's event; a handler's exception is printed and the frame goes on.</summary>
        internal static void Guard(Action raise, string where)
        {
            try { raise(); }
            catch (Exception e) { Report(e, where); }
        }

        static void Report(Exception e, string where)
        {
            Print("exception: " + e.GetType().Name + ": " + e.Message + " in " + where);
            Print(e.StackTrace);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if ((object)obj == null) return;
            if (delay > 0) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else pendingDestroys.Add(obj);
        }

        /// <summary>
        /// No OnDestroy reaches any script, unlike Unity; scripts on an active object get only
        /// OnDisable, and those on an inactive one get nothing.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                bool active = go.activeInHierarchy && go.inScene;
                foreach (GameObject o in tree)
                    foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>())
                        if (active) Deactivate(mb);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject o in tree)
                {
                    o.destroyed = true;
                    foreach (Component c in o.components) c.destroyed = true;
                    objects.Remove(o);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Deactivate(mb);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>
        /// Copies a prefab or object with its children. Public and [SerializeField] fields are
        /// copied; references inside the copied tree point to the copies. Awake and OnEnable run
        /// before it returns.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            deferring++;
            GameObject root;
            try
            {
                root = CloneTree(source, null, map, made);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally { deferring--; }
            if (deferring == 0 && root.inScene) ActivateAll(made);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelfFlag = source.activeSelfFlag };
            made.Add(copy);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.parent = parent;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map, made);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// Any public instance field that is not readonly counts, even one marked [NonSerialized]
        /// or of a type Unity cannot serialize, such as a Dictionary, both of which Unity skips.
        /// </summary>
        static bool Serialized(FieldInfo f) { return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly; }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                // Only one-dimensional arrays get their elements remapped; an array of higher rank
                // is copied as it stands, references into the original tree included, where Unity
                // would not copy it at all.
                if (array.Rank == 1)
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Anything else, an instance of a [Serializable] class included, is shared by
            // reference between original and clone, whereas Unity gives the clone its own copy.
            return value;
        }

        static void ActivateAll(List<GameObject> made)
        {
            foreach (GameObject go in made)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (go.activeInHierarchy) Activate(mb);
        }

        internal static Object LoadResource(string path)
        {
            if (!resources.TryGetValue(path, out Object asset))
            {
                asset = resourceBuilder == null ? null : resourceBuilder(path);
                resources[path] = asset;
            }
            return asset;
        }

        internal static void RequestLevel(string name)
        {
            KeyValuePair<string, Action> scene = scenes.FirstOrDefault(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase));
            if (scene.Key == null) Print("error: Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            else pendingLevel = scene.Key;
        }

        internal static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation load = new AsyncOperation { level = name };
            loads.Add(load);
            return load;
        }

        static void FinishLevelLoad()
        {
            string name = pendingLevel;
            pendingLevel = null;
            Print("scene: " + name);
            foreach (GameObject go in Roots().Where(go => !go.persistent)) DestroyNow(go);
            List<GameObject> survivors = Roots();
            levelName = name;
            Time.levelLoadTime = Time.time;
            int before = objects.Count;
            deferring++;
            try { scenes.First(s => s.Key == name).Value(); }
            finally { deferring--; }
            ActivateAll(objects.Skip(before).ToList());
            int index = scenes.FindIndex(s => s.Key == name);
            // Only root objects that outlived the load get OnLevelWasLoaded, with the scene's
            // build index; the new scene's own objects get none, unlike Unity, which sends it to
            // them as well.
            foreach (GameObject go in survivors.Where(go => !go.destroyed))
                go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Start for scripts made since the last pass, before their first physics step or Update.</summary>
        static void StartNew()
        {
            foreach (MonoBehaviour mb in Running().Where(mb => !mb.started))
            {
                if (!StillRunning(mb)) continue;
                mb.started = true;
                Call(mb, "Start", null);
            }
        }

        /// <summary>An earlier script of the same pass may have switched this one off.</summary>
        static bool StillRunning(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Running()
        {
            return Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(mb => mb.enabledFlag && mb.awoken).ToList();
        }

        /// <summary>One frame: Start, fixed steps with physics, the plug-ins' input, Start, Update, coroutines, LateUpdate, then destroys and a level load.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            StartNew();
            while (fixedTime + Time.frameLength <= Time.time)
            {
                fixedTime += Time.frameLength;
                foreach (MonoBehaviour mb in Running().Where(mb => mb.started)) if (StillRunning(mb)) Call(mb, "FixedUpdate", null);
                Triggers();
            }
            foreach (Action answer in nextFrame.ToList())
            {
                nextFrame.Remove(answer);
                Guard(answer, "a plug-in's answer");
            }
            if (beforeUpdate != null) beforeUpdate();
            StartNew();
            foreach (MonoBehaviour mb in Running().Where(mb => mb.started)) if (StillRunning(mb)) Call(mb, "Update", null);
            RunCoroutines();
            if (afterUpdate != null) afterUpdate();
            foreach (MonoBehaviour mb in Running().Where(mb => mb.started)) if (StillRunning(mb)) Call(mb, "LateUpdate", null);
            foreach (KeyValuePair<Object, float> due in timedDestroys.Where(d => d.Value <= Time.time).ToList())
            {
                timedDestroys.Remove(due);
                pendingDestroys.Add(due.Key);
            }
            foreach (Object obj in pendingDestroys.ToList()) DestroyNow(obj);
            pendingDestroys.Clear();
            foreach (AsyncOperation load in loads.ToList())
            {
                load.frames++;
                if (!load.isDone) continue;
                loads.Remove(load);
                RequestLevel(load.level);
            }
            if (pendingLevel != null) FinishLevelLoad();
        }

        /// <summary>A script's coroutine goes on a frame after each yield, and ends with its object.</summary>
        static void RunCoroutines()
        {
            foreach (Tuple<MonoBehaviour, IEnumerator, int> co in coroutines.ToList())
            {
                // Only an unfinished AsyncOperation holds a coroutine back; any other yielded
                // value resumes it on the next frame, where Unity would first wait out a
                // WaitForSeconds or a nested coroutine.
                if (co.Item3 == Time.frameCount || (co.Item2.Current is AsyncOperation load && !load.isDone)) continue;
                coroutines.Remove(co);
                if (!co.Item1.destroyed && co.Item1.gameObject.activeInHierarchy && Advance(co.Item2, co.Item1.GetType().Name))
                    coroutines.Add(Tuple.Create(co.Item1, co.Item2, Time.frameCount));
            }
        }

        /// <summary>Overlaps in x and y of pairs where one collider is a trigger, sent to both objects.</summary>
        static void Triggers()
        {
            // Only trigger enter and exit are found: there is no OnTriggerStay and no collision
            // message, and neither object needs a Rigidbody, all unlike Unity's physics.
            List<Collider> colliders = Active().SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                        now.Add(Tuple.Create(colliders[i], colliders[j]));
            foreach (Tuple<Collider, Collider> pair in now.Where(p => !touching.Contains(p)).ToList()) Contact(pair, "OnTriggerEnter");
            foreach (Tuple<Collider, Collider> pair in touching.Where(p => !now.Contains(p) && Alive(p)).ToList()) Contact(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Alive(Tuple<Collider, Collider> pair)
        {
            return pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled
                && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy;
        }

        static void Contact(Tuple<Collider, Collider> pair, string message)
        {
            if (!Alive(pair)) return;
            pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
            if (Alive(pair)) pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
        }
    }
}
