// Stand-in for the engine's player loop. This class is the stand-in's own: the host (host/) calls it
// to register scenes, prefabs and resources, to step frames and to press keys; the game never calls it.
// Life cycle in the engine's order: Awake and OnEnable when an object is created or activated (all
// Awakes of a loading scene before any Start), Start before a component's first Update, then
// Update, work handed to the main thread, coroutines, trigger contacts, deferred destroys and a
// pending scene load in each frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float time)> pendingDestroys = new List<(Object, float)>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static readonly ConcurrentQueue<Action> mainThreadWork = new ConcurrentQueue<Action>();
        static int suspended;
        static int pendingScene = -1;

        /// <summary>
        /// Set to rethrow a script's exception instead of logging it as the engine does.
        /// </summary>
        public static bool rethrow;

        public static void AddScene(int _index, string _name, Action _build)
        {
            scenes[_index] = (_name, _build);
        }

        public static void AddResource(string _path, Object _asset)
        {
            resources[_path] = _asset;
        }

        internal static Object LoadResource(string _path)
        {
            return resources.TryGetValue(_path, out Object asset) ? asset : null;
        }

        /// <summary>
        /// A prefab: an object outside every scene that runs no script until it is instantiated.
        /// Objects parented to it become part of it.
        /// </summary>
        public static GameObject Prefab(string _name, params Type[] _components)
        {
            suspended++;
            GameObject go = new GameObject(_name, _components);
            go.asset = true;
            objects.Remove(go);
            suspended--;
            return go;
        }

        public static void Press(KeyCode _key)
        {
            pressed.Add(_key);
        }

        public static void Release(KeyCode _key)
        {
            released.Add(_key);
        }

        public static IEnumerable<GameObject> Objects()
        {
            return objects.Where(go => !go.destroyed).ToArray();
        }

        internal static void Register(GameObject _go)
        {
            objects.Add(_go);
        }

        internal static AsyncOperation QueueScene(int _index, string _name)
        {
            // An unknown scene name throws here, and an unknown index throws when the frame loads
            // it, where the engine would log an error instead.
            pendingScene = _name == null ? _index : scenes.First(s => s.Value.name == _name).Key;
            return new AsyncOperation();
        }

        /// <summary>
        /// Takes _action from any thread; the main thread runs it in its next frame.
        /// </summary>
        internal static void OnMainThread(Action _action)
        {
            mainThreadWork.Enqueue(_action);
        }

        /// <summary>
        /// Throws, as the engine does, when _api is called from a task's worker thread.
        /// </summary>
        internal static void MainThreadOnly(string _api)
        {
            // This catches only code running inside a Task; a thread started some other way
            // passes, whereas the engine checks the calling thread itself.
            if (Task.CurrentId != null)
            {
                throw new InvalidOperationException(_api + " can only be called from the main thread.");
            }
        }

        #region Frame
        /// <summary>
        /// One frame of _deltaTime seconds.
        /// </summary>
        public static void Step(float _deltaTime)
        {
            // The step is taken as given, with no cap such as the engine's maximum delta time.
            Time.deltaTime = _deltaTime;
            Time.time += _deltaTime;
            Input.BeginFrame(pressed, released);
            pressed.Clear();
            released.Clear();

            foreach (MonoBehaviour mb in pendingStarts.ToArray())
            {
                if (mb.destroyed || mb.live)
                {
                    pendingStarts.Remove(mb);
                }
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (GameObject go in Objects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.live && mb.started && !mb.destroyed)
                    {
                        Call(mb, "Update");
                    }
                }
            }
            while (mainThreadWork.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    if (rethrow)
                    {
                        throw;
                    }
                    Debug.LogError(ex);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (Time.time >= c.resumeAt)
                {
                    coroutines.Remove(c);
                    Advance(c);
                }
            }
            // Trigger messages come after Update and coroutines here, while the engine sends them
            // in its physics step before Update.
            Contacts();
            foreach ((Object target, float time) entry in pendingDestroys.ToArray())
            {
                if (entry.time <= Time.time)
                {
                    pendingDestroys.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
            if (pendingScene >= 0)
            {
                LoadNow();
            }
        }

        static void Call(MonoBehaviour _mb, string _message, params object[] _args)
        {
            try
            {
                _mb.Send(_message, _args);
            }
            catch (TargetInvocationException ex)
            {
                if (rethrow)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
                Debug.LogError(ex.InnerException);
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield, and queues it for the frame it waits for.
        /// </summary>
        internal static void Advance(Coroutine _c)
        {
            if (_c.owner.destroyed || !_c.owner.gameObject.activeInHierarchy)
            {
                return;
            }
            try
            {
                if (!_c.routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                if (rethrow)
                {
                    throw;
                }
                Debug.LogError(ex);
                return;
            }
            // Any yielded value other than WaitForSeconds, such as a nested coroutine or
            // WaitForEndOfFrame, just resumes next frame, while the engine would wait for the
            // nested routine or for the end of the frame.
            WaitForSeconds wait = _c.routine.Current as WaitForSeconds;
            _c.resumeAt = Time.time + (wait == null ? 0f : wait.seconds);
            coroutines.Add(_c);
        }
        #endregion

        #region Life cycle
        /// <summary>
        /// Brings the scripts of _go and everything below it in line with whether they are active.
        /// </summary>
        internal static void Refresh(GameObject _go)
        {
            foreach (GameObject go in _go.transform.Subtree())
            {
                RefreshOne(go);
            }
        }

        internal static void RefreshOne(GameObject _go)
        {
            if (suspended > 0)
            {
                return;
            }
            bool active = _go.activeInHierarchy;
            foreach (Component c in _go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                {
                    continue;
                }
                if (active && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                bool live = active && mb.enabled && !mb.destroyed;
                if (live && !mb.live)
                {
                    mb.live = true;
                    Call(mb, "OnEnable");
                    if (!mb.started && !pendingStarts.Contains(mb))
                    {
                        pendingStarts.Add(mb);
                    }
                }
                else if (!live && mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
            }
            if (!active)
            {
                coroutines.RemoveAll(c => c.owner.gameObject == _go);
            }
        }

        internal static void DestroyLater(Object _target, float _delay)
        {
            if (_target is GameObject go && go.asset)
            {
                // The engine logs this as an error instead of throwing.
                throw new InvalidOperationException("Destroying assets is not permitted");
            }
            pendingDestroys.Add((_target, Time.time + _delay));
        }

        static void DestroyNow(Object _target)
        {
            if (_target == null)
            {
                return;
            }
            if (_target is GameObject go)
            {
                GameObject[] subtree = go.transform.Subtree().ToArray();
                foreach (GameObject g in subtree)
                {
                    g.destroyed = true;
                }
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.components)
                    {
                        DestroyComponent(c);
                    }
                    objects.Remove(g);
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
            }
            else if (_target is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// Only OnDisable is sent; OnDestroy, which the engine calls on each awoken script, is
        /// never sent.
        /// </summary>
        static void DestroyComponent(Component _c)
        {
            if (_c is MonoBehaviour mb && mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
            _c.destroyed = true;
        }
        #endregion

        #region Scenes
        static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in Objects())
            {
                if (go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            int first = objects.Count;
            suspended++;
            try
            {
                scenes[index].build();
            }
            finally
            {
                suspended--;
            }
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                RefreshOne(go);
            }
        }
        #endregion

        #region Instantiate
        /// <summary>
        /// Copies the whole hierarchy with its components and their field values; references into
        /// the original point into the copy, and lists and arrays are copied too.
        /// </summary>
        internal static T Clone<T>(T _original, Transform _parent, Vector3? _position, Quaternion? _rotation) where T : Object
        {
            GameObject source = _original as GameObject ?? (_original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                copy.transform.SetParent(_parent, false);
                if (_position.HasValue)
                {
                    copy.transform.position = _position.Value;
                    copy.transform.rotation = _rotation.Value;
                }
            }
            finally
            {
                suspended--;
            }
            Refresh(copy);
            return (T)map[_original];
        }

        static GameObject CopyTree(GameObject _source, Dictionary<Object, Object> _map)
        {
            GameObject copy = _source.transform is RectTransform ? new GameObject(_source.name, typeof(RectTransform)) : new GameObject(_source.name);
            copy.tag = _source.tag;
            copy.active = _source.active;
            _map[_source] = copy;
            _map[_source.transform] = copy.transform;
            foreach (Component c in _source.components.Skip(1))
            {
                _map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in _source.transform.children)
            {
                CopyTree(child.gameObject, _map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object _from, object _to, Dictionary<Object, Object> _map)
        {
            for (Type t = _from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied as well, unlike the engine, which copies only
                    // public or SerializeField fields and leaves the rest at their initial values.
                    if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0)
                    {
                        f.SetValue(_to, CopyValue(f.GetValue(_from), _map));
                    }
                }
            }
        }

        static object CopyValue(object _value, Dictionary<Object, Object> _map)
        {
            if (_value is Object o)
            {
                return _map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (_value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), _map), i);
                }
                return copy;
            }
            if (_value is IList list && _value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(_value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, _map));
                }
                return copy;
            }
            // Any other reference, such as a dictionary or a plain class instance, ends up shared
            // by the original and the copy, whereas the engine gives the copy its own instance of
            // a serializable class.
            return _value;
        }
        #endregion

        #region Triggers
        /// <summary>
        /// Each pair of enabled colliders on active objects that starts to overlap gets
        /// OnTriggerEnter on both objects' scripts, and OnTriggerExit when they part.
        /// </summary>
        static void Contacts()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Objects())
            {
                if (go.activeInHierarchy)
                {
                    colliders.AddRange(go.components.OfType<Collider>().Where(c => c.enabled && !c.destroyed));
                }
            }
            contacts.RemoveWhere(pair => !colliders.Contains(pair.Item1) || !colliders.Contains(pair.Item2));
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.gameObject == b.gameObject)
                    {
                        continue;
                    }
                    // Any two colliders count here, with no trigger flag or Rigidbody needed as
                    // the engine requires, and OnTriggerStay is never sent.
                    bool touching = a.Overlaps(b);
                    if (touching && contacts.Add((a, b)))
                    {
                        Tell(a, b, "OnTriggerEnter");
                    }
                    else if (!touching && contacts.Remove((a, b)))
                    {
                        Tell(a, b, "OnTriggerExit");
                    }
                }
            }
        }

        static void Tell(Collider _a, Collider _b, string _message)
        {
            foreach (MonoBehaviour mb in _a.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.live)
                {
                    Call(mb, _message, _b);
                }
            }
            foreach (MonoBehaviour mb in _b.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.live)
                {
                    Call(mb, _message, _a);
                }
            }
        }
        #endregion
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
