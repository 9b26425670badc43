// Stand-in for the game engine's player loop: script messages, coroutines, copies of object
// trees, end-of-frame destroys, and the frame that the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        private static Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();

        public static int frameCount { get; private set; }

        /// <summary>
        /// The message method found by name on the class or a base class, the most derived first.
        /// </summary>
        internal static MethodInfo findMessage(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (!messageCache.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == argCount)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                messageCache[key] = found;
            }
            return found;
        }

        internal static void send(MonoBehaviour script, string name, params object[] args)
        {
            MethodInfo m = findMessage(script.GetType(), name, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void awaken(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                send(script, "Awake");
            }
        }

        /// <summary>
        /// Awake for every script of the object and its children that has become active.
        /// </summary>
        internal static void awaken(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                awaken(script);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                awaken(child.gameObject);
            }
        }

        internal static IEnumerable<GameObject> allInScene()
        {
            Stack<Transform> stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i].transform);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.children[i]);
                }
            }
        }

        /// <summary>
        /// Each component is made anew, then its public and [SerializeField] fields are copied (an
        /// engine component copies its whole state but its run-time listeners), references into the
        /// copied tree pointing at the copy. Awake runs on the copy's active scripts.
        /// </summary>
        internal static GameObject clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = cloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    copyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localScale = source.transform.lossyScale;
            // Only the Z angle is carried over, with X and Y set to zero, while Unity's
            // Instantiate gives the copy the source's whole rotation.
            copy.transform.localEulerAngles = new Vector3(0, 0, source.transform.rotationZ);
            awaken(copy);
            return copy;
        }

        private static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Type[] types = source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0];
            GameObject copy = new GameObject(source.name, types);
            copy.tag = source.tag;
            copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform)
            {
                ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                    made.gameObject = copy;
                    copy.components.Add(made);
                    if (made is MonoBehaviour)
                    {
                        scripts.Add((MonoBehaviour)made);
                    }
                    map[component] = made;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                cloneTree(child.gameObject, copy.transform, map);
            }
            copy.active = source.activeSelf;
            return copy;
        }

        private static void copyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(EngineLoop).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == engine ? !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) : f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                    {
                        f.SetValue(to, mapValue(f.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>
        /// Arrays come back as new arrays with their references remapped, but a List or any other
        /// object that is neither an array nor an engine object is handed over as the same
        /// instance, so original and copy share it; Unity's Instantiate gives the copy its own
        /// serialized lists and nested serializable objects.
        /// </summary>
        private static object mapValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null) && map.ContainsKey(obj))
            {
                return map[obj];
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(mapValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Runs a coroutine on to its next yield; one that has ended, or whose object is inactive or
        /// destroyed, is stopped.
        /// </summary>
        internal static void step(Coroutine coroutine)
        {
            bool goesOn = false;
            try
            {
                goesOn = !coroutine.stopped && coroutine.owner.isAlive && coroutine.owner.gameObject.activeInHierarchy && coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!goesOn)
            {
                coroutine.stopped = true;
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeFrame = frameCount + 1;
            coroutine.resumeTime = wait == null ? 0 : Time.time + wait.seconds;
        }

        /// <summary>
        /// One frame of 0.02 s game time: Start for new scripts, FixedUpdate, Update, coroutines,
        /// LateUpdate, then the destroys.
        /// </summary>
        public static void Frame()
        {
            // Time.time here is the frame count times deltaTime and does not follow the clock, and
            // FixedUpdate below runs exactly once in every frame; in Unity, time follows real time
            // and FixedUpdate runs zero or more times per frame to keep its own fixed step.
            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (script.awoken && !script.started && script.isActiveAndEnabled)
                {
                    script.started = true;
                    send(script, "Start");
                }
            }
            callAll("FixedUpdate");
            callAll("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.stopped && frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime - 0.0001f)
                {
                    step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            callAll("LateUpdate");
            Input.endFrame();
            flushDestroys();
        }

        private static void callAll(string message)
        {
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (script.started && script.isActiveAndEnabled)
                {
                    send(script, message);
                }
            }
        }

        /// <summary>
        /// Sends a message with one argument to every script of the scene (focus and pause).
        /// </summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (script.isActiveAndEnabled)
                {
                    send(script, message, arg);
                }
            }
        }

        private static void flushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    destroyTree(go);
                    if (go.transform.parent != null)
                    {
                        go.transform.parent.children.Remove(go.transform);
                    }
                    roots.Remove(go);
                }
                else if (obj is Component && obj.isAlive)
                {
                    destroyComponent((Component)obj);
                    ((Component)obj).gameObject.components.Remove((Component)obj);
                }
            }
        }

        private static void destroyTree(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                destroyComponent(component);
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
            {
                destroyTree(child.gameObject);
            }
        }

        private static void destroyComponent(Component component)
        {
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null)
            {
                // Only OnDestroy is sent here, while Unity first sends OnDisable to a script that
                // is enabled on an active object.
                if (script.awoken)
                {
                    send(script, "OnDestroy");
                }
                scripts.Remove(script);
            }
            component.destroyed = true;
        }

        /// <summary>
        /// Ends the game: every object of the scene is destroyed, with OnDestroy.
        /// </summary>
        public static void Quit()
        {
            // No OnApplicationQuit is sent before the destroys, while Unity sends it to scripts
            // when the application quits.
            destroyQueue.AddRange(roots.ToArray());
            flushDestroys();
        }
    }
}
