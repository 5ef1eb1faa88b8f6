// Stand-in for the Unity player loop: lifecycle messages, coroutines, frames, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives a simulated player loop over static lists of objects and components. Frame advances
    /// Time.time by deltaTime and calls Start once. It then calls FixedUpdate, runs a physics step
    /// and calls Update on behaviours that were enabled when the frame began, then resumes waiting
    /// coroutines. Lifecycle messages are found by reflection and cached per type, name and
    /// argument type. sync brings Awake, OnEnable and OnDisable in line with hierarchy activity,
    /// and a scene load requested mid-frame waits until the frame ends.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float until;
            public int frame;
            public bool done;
        }

        public static List<GameObject> objects = new List<GameObject>();
        public static int frameCount;
        internal static object none = new object();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider> colliders = new List<Collider>();
        internal static List<Rigidbody> bodies = new List<Rigidbody>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static bool loading, inFrame;
        static string pendingScene;

        internal static void register(Component c)
        {
            if (c is MonoBehaviour b)
                behaviours.Add(b);
            else if (c is Collider col)
                colliders.Add(col);
            else if (c is Rigidbody rb)
                bodies.Add(rb);
        }

        internal static void sync(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            collect(go.transform, list);
            list.Sort((a, b) => a.id - b.id);
            foreach (MonoBehaviour b in list)
                syncOne(b);
        }

        static void collect(Transform t, List<MonoBehaviour> list)
        {
            list.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
            foreach (Transform child in t.children)
                collect(child, list);
        }

        static void syncOne(MonoBehaviour b)
        {
            if (b.gameObject.activeInHierarchy)
            {
                if (loading)
                    return;
                if (!b.awoken)
                {
                    b.awoken = true;
                    call(b, "Awake", none);
                }
                if (!b.enabledNow && b.gameObject.activeInHierarchy)
                {
                    b.enabledNow = true;
                    call(b, "OnEnable", none);
                }
            }
            else if (b.enabledNow)
            {
                // Deactivation or destruction only stops coroutines and sends OnDisable; unlike
                // Unity, OnDestroy is never sent.
                b.enabledNow = false;
                stop(b);
                call(b, "OnDisable", none);
            }
        }

        static MethodInfo find(Type type, string name, object arg)
        {
            var key = (type, name, arg == none ? null : arg?.GetType() ?? typeof(object));
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            List<MethodInfo> all = new List<MethodInfo>();
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
            found = all.FirstOrDefault(m => arg != none && m.GetParameters().Length == 1 && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                ?? all.FirstOrDefault(m => m.GetParameters().Length == 0 || m.GetParameters().Length == 1 && m.GetParameters()[0].IsOptional);
            methods[key] = found;
            return found;
        }

        internal static bool call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = find(b.GetType(), name, arg);
            if (m == null)
                return false;
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                object result = m.Invoke(b, ps.Length == 0 ? null : new[] { arg == none ? ps[0].DefaultValue : arg });
                if (result is IEnumerator routine)
                    start(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void send(GameObject go, string name, object arg, bool requireReceiver)
        {
            if (!go.activeInHierarchy)
                return;
            bool received = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                received |= call(b, name, arg);
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        public static void broadcast(string name, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.enabledNow)
                    call(b, name, arg);
        }

        internal static void start(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            step(r);
            if (!r.done)
                routines.Add(r);
        }

        static void step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    r.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.LogError(e);
                return;
            }
            r.wait = r.body.Current;
            r.frame = frameCount;
            if (r.wait is WaitForSeconds w)
                r.until = Time.time + w.seconds;
        }

        internal static void stop(MonoBehaviour owner)
        {
            foreach (Routine r in routines)
                if (r.owner == (object)owner)
                    r.done = true;
        }

        static void resume(Func<Routine, bool> due)
        {
            foreach (Routine r in routines.ToArray())
                if (!r.done && due(r))
                    step(r);
            routines.RemoveAll(r => r.done);
        }

        static void run(MonoBehaviour[] live, string name)
        {
            foreach (MonoBehaviour b in live)
                if (b.enabledNow && b.started)
                    call(b, name, none);
        }

        /// <summary>
        /// Unity runs FixedUpdate zero or more times per frame, depending on the fixed timestep;
        /// this runs it exactly once per frame whenever timeScale is above zero, and never calls
        /// LateUpdate.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            Time.time += Time.deltaTime;
            behaviours.RemoveAll(b => b.dead);
            colliders.RemoveAll(c => c.dead);
            bodies.RemoveAll(rb => rb.dead);
            MonoBehaviour[] live = behaviours.Where(b => b.enabledNow).ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (b.enabledNow && !b.started)
                {
                    b.started = true;
                    call(b, "Start", none);
                }
            }
            if (Time.timeScale > 0)
            {
                run(live, "FixedUpdate");
                Physics.step();
                resume(r => r.wait is WaitForFixedUpdate);
            }
            run(live, "Update");
            resume(r => r.wait is WaitForSeconds ? Time.time >= r.until - 0.0001f : r.frame != frameCount && !(r.wait is WaitForEndOfFrame || r.wait is WaitForFixedUpdate));
            resume(r => r.wait is WaitForEndOfFrame);
            EasyMobile.Advertising.load();
            Input.mouseDown = false;
            Input.keyDown = KeyCode.None;
            frameCount++;
            inFrame = false;
            if (pendingScene != null)
                loadScene(pendingScene);
        }

        internal static void loadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if ((object)go.transform.parentT == null)
                    go.destroy();
            routines.Clear();
            behaviours.Clear();
            colliders.Clear();
            bodies.Clear();
            loading = true;
            try
            {
                SceneManagement.SceneManager.builders[name]();
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                syncOne(b);
        }

        internal static T clone<T>(T original) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = copyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from)
                    copyFields(from, (Component)pair.Value, map);
            sync(copy);
            return (T)map[original];
        }

        static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform.GetType());
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            go.transform.parent = parent;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                go.attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                copyTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Unity's Instantiate copies all serialized fields, including private ones marked
        /// SerializeField. This copies only public instance fields, and a list or a non-Object
        /// array is shared with the original instead of duplicated.
        /// </summary>
        static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object value = f.GetValue(from);
                if (value is Object o && map.TryGetValue(o, out Object inside))
                    value = inside;
                else if (value is Object[] array)
                {
                    Object[] copied = (Object[])array.Clone();
                    for (int i = 0; i < copied.Length; i++)
                        if ((object)copied[i] != null && map.TryGetValue(copied[i], out inside))
                            copied[i] = inside;
                    value = copied;
                }
                f.SetValue(to, value);
            }
        }
    }
}
