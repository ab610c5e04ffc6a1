// Stand-in for Unity's player loop: runs the scripts' messages by reflection, frame by frame on game
// time, with Invoke, coroutines, delayed Destroy and scene loading. The example and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FixedStep = 0.02f;

        class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
        }

        static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static readonly List<Invocation> sInvokes = new List<Invocation>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<GameObject, float>> sDestroys = new List<KeyValuePair<GameObject, float>>();
        static float sFixedTime;
        static bool sSceneRequested;

        /// <summary>
        /// True while a scene is built: Awake and OnEnable wait until the whole scene is there.
        /// </summary>
        public static bool Loading { get; private set; }

        /// <summary>
        /// Builds scene 0; set by the program that plays Unity's part.
        /// </summary>
        public static Action SceneBuilder;

        /// <summary>
        /// Set by Application.Quit; the program's loop ends on it.
        /// </summary>
        public static bool HasQuit { get; set; }

        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            do
            {
                RunFrame();
            }
            while (Time.realtimeSinceStartup < end - 1e-4f && !HasQuit);
        }

        public static void RunFrame()
        {
            if (sSceneRequested)
            {
                LoadScene();
                DestroyDue();
            }
            float frame = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.realtimeSinceStartup += frame;
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour script in Running(false))
            {
                script.mStarted = true;
                Call(script, "Start");
            }
            for (sFixedTime += Time.deltaTime; sFixedTime >= FixedStep; sFixedTime -= FixedStep)
            {
                // During FixedUpdate, Time.deltaTime keeps the frame's value here, whereas in
                // Unity it gives the fixed step.
                Running(true).ForEach(s => Call(s, "FixedUpdate"));
                Physics2D.Simulate(FixedStep);
            }
            Running(true).ForEach(s => Call(s, "Update"));
            RunInvokes();
            sCoroutines.Where(c => c.mResumeTime <= Time.time && c.mFrame < Time.frameCount).ToList().ForEach(Resume);

            DestroyDue();
            Input.EndFrame();
        }

        static void DestroyDue()
        {
            foreach (var pending in sDestroys.Where(d => d.Value <= Time.time).ToList())
            {
                sDestroys.Remove(pending);
                pending.Key.DestroyNow();
            }
        }

        public static void RequestScene()
        {
            sSceneRequested = true;
        }

        /// <summary>
        /// Drops every object not kept, builds scene 0 again, then wakes what the builder made.
        /// </summary>
        static void LoadScene()
        {
            sSceneRequested = false;
            GameObject.sAll.Where(g => g.transform.parent == null && !g.mKeep).ToList().ForEach(g => g.DestroyNow());
            int first = GameObject.sAll.Count;
            Loading = true;
            SceneBuilder();
            Loading = false;
            GameObject.sAll.Skip(first).Where(g => g.transform.parent == null).ToList().ForEach(Awaken);
        }

        static List<MonoBehaviour> Running(bool started)
        {
            return GameObject.sAll.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents.OfType<MonoBehaviour>())
                .Where(s => s.enabled && s.mStarted == started && s.mAwake).ToList();
        }

        internal static void Awaken(GameObject go)
        {
            if (Loading || !go.activeInHierarchy)
            {
                return;
            }
            go.mAwoken = true;
            go.mComponents.ToList().ForEach(Awaken);
            go.transform.Children.ToList().ForEach(c => Awaken(c.gameObject));
        }

        internal static void Awaken(Component component)
        {
            if (!component.mAwake)
            {
                component.mAwake = true;
                Call(component, "Awake");
            }
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && component.gameObject.activeInHierarchy)
            {
                Call(component, "OnEnable");
            }
        }

        internal static List<Behaviour> EnabledIn(GameObject go)
        {
            List<Behaviour> found = new List<Behaviour>();
            if (go.activeInHierarchy)
            {
                found.AddRange(go.mComponents.OfType<Behaviour>().Where(b => b.enabled && b.mAwake));
                go.transform.Children.ForEach(c => found.AddRange(EnabledIn(c.gameObject)));
            }
            return found;
        }

        /// <summary>
        /// Calls the script's own method of that name, public or not, with the value when it takes
        /// one; false when the script has no such method.
        /// </summary>
        internal static bool Call(Component target, string methodName, object value = null)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + methodName;
            MethodInfo method;
            if (!sMethods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                sMethods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                // A Start that returns IEnumerator only builds its iterator here, so none of its
                // body runs. Unity runs such a Start as a coroutine.
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            return true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            sInvokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            sInvokes.RemoveAll(i => i.Owner == (object)owner && i.Method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation invocation in sInvokes.Where(i => i.Due <= Time.time).OrderBy(i => i.Due).ToList())
            {
                if (!invocation.Owner)
                {
                    sInvokes.Remove(invocation);
                    continue;
                }
                if (invocation.Rate < 0f)
                {
                    sInvokes.Remove(invocation);
                }
                else
                {
                    invocation.Due += invocation.Rate;
                }
                Call(invocation.Owner, invocation.Method);
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield; it stops with its object.
        /// </summary>
        internal static void Resume(Coroutine coroutine)
        {
            sCoroutines.Remove(coroutine);
            if (!coroutine.mOwner || !coroutine.mOwner.gameObject.activeInHierarchy || !coroutine.mRoutine.MoveNext())
            {
                return;
            }
            // Any other yielded value, including a nested coroutine, only waits for the next
            // frame. Unity would wait for that coroutine to finish.
            WaitForSeconds wait = coroutine.mRoutine.Current as WaitForSeconds;
            coroutine.mResumeTime = Time.time + (wait == null ? 0f : wait.mSeconds);
            coroutine.mFrame = Time.frameCount;
            sCoroutines.Add(coroutine);
        }

        internal static void ScheduleDestroy(GameObject go, float delay)
        {
            sDestroys.Add(new KeyValuePair<GameObject, float>(go, Time.time + delay));
        }
    }
}
