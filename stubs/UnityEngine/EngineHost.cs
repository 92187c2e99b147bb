// Stand-in for the Unity engine: the host that runs frames, loads scenes and sends the message methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class EngineHost
    {
        #region State

        private static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        public static float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> deferredAwake = new List<MonoBehaviour>();
        private static HashSet<long> overlapping = new HashSet<long>();
        private static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        private static int deferAwakeDepth;
        private static int pendingLoadIndex = -1;
        private static AsyncOperation pendingLoadOperation;

        #endregion

        #region Contract

        public static string DataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.Unload();
            }
        }

        public static int ActiveSceneIndex { get; private set; } = -1;

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> AllObjects
        {
            get { return objects.Where(o => !o.isDestroyed).ToList(); }
        }

        public static void Reset()
        {
            DestroyEverything();
            Time.ResetClock();
            Input.ResetState();
            QuitRequested = false;
            PlayerPrefs.Unload();
            pendingLoadIndex = -1;
            pendingLoadOperation = null;
            ActiveSceneIndex = -1;
            deferAwakeDepth = 0;
        }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = (name, build);
        }

        public static void LoadScene(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out var scene))
            {
                Debug.LogError("Scene with build index " + buildIndex + " is not registered");
                return;
            }
            DestroyEverything();
            ActiveSceneIndex = buildIndex;
            deferAwakeDepth++;
            try
            {
                scene.build?.Invoke();
            }
            finally
            {
                deferAwakeDepth--;
            }
            RunDeferredAwakes();
        }

        public static void Step()
        {
            try
            {
                Time.BeginFrame();
                Input.BeginFrame();
                RunStarts();
                RunUpdates();
                RunCoroutines();
                try
                {
                    TweenEngine.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                // Triggers are checked after Update, coroutines and tweens; Unity runs its physics
                // step, and with it OnTriggerEnter2D, before Update.
                RunTriggers();
            }
            finally
            {
                Input.EndFrame();
            }
            if (pendingLoadIndex >= 0)
            {
                int index = pendingLoadIndex;
                AsyncOperation operation = pendingLoadOperation;
                pendingLoadIndex = -1;
                pendingLoadOperation = null;
                LoadScene(index);
                if (operation != null)
                {
                    operation.isDone = true;
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.0001);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (!behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
                {
                    SendMessage(behaviour, message, args);
                }
            }
        }

        #endregion

        #region Scenes

        internal static int SceneIndexOf(string name)
        {
            foreach (var pair in scenes)
            {
                if (pair.Value.name == name)
                {
                    return pair.Key;
                }
            }
            return -1;
        }

        internal static void RequestLoad(int buildIndex, AsyncOperation operation)
        {
            pendingLoadIndex = buildIndex;
            pendingLoadOperation = operation;
        }

        private static void DestroyEverything()
        {
            // Objects are only flagged; unlike Unity, no OnDisable or OnDestroy is sent when a
            // scene is replaced.
            foreach (GameObject go in objects)
            {
                go.isDestroyed = true;
                foreach (Component component in go.components)
                {
                    component.isDestroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.done = true;
            }
            coroutines.Clear();
            pendingStart.Clear();
            deferredAwake.Clear();
            overlapping = new HashSet<long>();
            TweenEngine.KillAll();
        }

        #endregion

        #region Lifecycle

        internal static void RequestAwake(MonoBehaviour behaviour)
        {
            if (behaviour.awakened)
            {
                return;
            }
            if (deferAwakeDepth > 0)
            {
                deferredAwake.Add(behaviour);
                return;
            }
            behaviour.awakened = true;
            pendingStart.Add(behaviour);
            // OnEnable, which Unity sends after Awake, is never sent here.
            SendMessage(behaviour, "Awake");
        }

        private static void RunDeferredAwakes()
        {
            List<MonoBehaviour> list = deferredAwake.ToList();
            deferredAwake.Clear();
            foreach (MonoBehaviour behaviour in list)
            {
                if (!behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
                {
                    RequestAwake(behaviour);
                }
            }
        }

        /// <summary>Called after a change that may have switched an object's activeInHierarchy.</summary>
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive)
            {
                AwakeTree(go);
            }
            else if (wasActive && !isActive)
            {
                foreach (Coroutine coroutine in coroutines)
                {
                    if (!coroutine.done && !coroutine.OwnerAlive())
                    {
                        coroutine.done = true;
                    }
                }
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (go.isDestroyed || !go.activeSelf)
            {
                return;
            }
            foreach (Component component in go.components.ToList())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awakened && !behaviour.isDestroyed)
                {
                    RequestAwake(behaviour);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                AwakeTree(child.gameObject);
            }
        }

        private static void RunStarts()
        {
            bool ranAny = true;
            while (ranAny)
            {
                ranAny = false;
                foreach (MonoBehaviour behaviour in pendingStart.ToList())
                {
                    if (behaviour.isDestroyed)
                    {
                        pendingStart.Remove(behaviour);
                        continue;
                    }
                    if (behaviour.started || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    pendingStart.Remove(behaviour);
                    behaviour.started = true;
                    ranAny = true;
                    SendMessage(behaviour, "Start");
                }
            }
        }

        private static void RunUpdates()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (behaviour.isDestroyed || !behaviour.started || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                // Only Update is called each frame; FixedUpdate and LateUpdate, which Unity also
                // calls, are never sent.
                MethodInfo update = FindMessage(behaviour.GetType(), "Update");
                if (update != null)
                {
                    Invoke(behaviour, update, Array.Empty<object>());
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                coroutine.Tick();
            }
            coroutines.RemoveAll(c => c.done);
        }

        #endregion

        #region Triggers

        private static void RunTriggers()
        {
            // Every collider counts as a circle in x and y, with no check for isTrigger or for a
            // Rigidbody2D, both of which Unity needs. Only Enter is sent, never Stay or Exit.
            List<Collider2D> active = colliders.Where(IsLive).ToList();
            HashSet<long> now = new HashSet<long>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Count; i++)
            {
                Vector3 a = active[i].transform.position;
                for (int j = i + 1; j < active.Count; j++)
                {
                    Vector3 b = active[j].transform.position;
                    float dx = a.x - b.x;
                    float dy = a.y - b.y;
                    float reach = active[i].radius + active[j].radius;
                    if (dx * dx + dy * dy < reach * reach)
                    {
                        long key = PairKey(active[i], active[j]);
                        now.Add(key);
                        if (!overlapping.Contains(key))
                        {
                            entered.Add((active[i], active[j]));
                        }
                    }
                }
            }
            overlapping = now;
            foreach (var (first, second) in entered)
            {
                if (!IsLive(first) || !IsLive(second))
                {
                    continue;
                }
                SendToObject(first.gameObject, "OnTriggerEnter2D", second);
                if (IsLive(first) && IsLive(second))
                {
                    SendToObject(second.gameObject, "OnTriggerEnter2D", first);
                }
            }
        }

        private static bool IsLive(Collider2D collider)
        {
            return !collider.isDestroyed && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        private static long PairKey(Object a, Object b)
        {
            long x = a.GetInstanceID();
            long y = b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        private static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (Component component in go.components.ToList())
            {
                if (component is MonoBehaviour behaviour && !behaviour.isDestroyed)
                {
                    SendMessage(behaviour, message, args);
                }
            }
        }

        #endregion

        #region Messages

        internal static void SendMessage(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), message);
            if (method == null)
            {
                return;
            }
            int count = method.GetParameters().Length;
            if (count == args.Length)
            {
                Invoke(behaviour, method, args);
            }
            else if (count == 0)
            {
                Invoke(behaviour, method, Array.Empty<object>());
            }
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition);
            }
            messageCache[(type, name)] = found;
            return found;
        }

        private static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        #endregion
    }
}
