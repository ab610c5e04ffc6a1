// Stand-in for Unity's engine objects (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): a plain engine, enough for the game's scripts to run as they do in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns; a destroyed object compares equal to null and tests false.
    /// </summary>
    public class Object
    {
        static int sNextId;

        internal readonly int mId = ++sNextId;
        internal bool mDestroyed;
        string mName;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.mDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = x;
            bool yAlive = y;
            if (!xAlive || !yAlive)
            {
                return xAlive == yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return mId;
        }

        public override string ToString()
        {
            // Only the name is returned; Unity's ToString adds the type in brackets, as in "Player
            // (UnityEngine.GameObject)".
            return name;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float delay)
        {
            // Only a GameObject is destroyed here; a Component passed in is ignored, whereas Unity
            // removes that component from its object.
            GameObject go = obj as GameObject;
            if (go)
            {
                PlayerLoop.ScheduleDestroy(go, delay);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            // As with Destroy, a Component passed in is left alone here, unlike Unity.
            GameObject go = obj as GameObject;
            if (go)
            {
                go.DestroyNow();
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            // The root of the hierarchy is kept even when the target is a child; Unity applies
            // DontDestroyOnLoad only to root objects and logs a warning otherwise.
            go.transform.Root.gameObject.mKeep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Copy(null, new Dictionary<object, object>());
            PlayerLoop.Awaken(copy);
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            GameObject go = copy as GameObject ?? (copy as Component).gameObject;
            // The rotation argument is ignored; Unity also sets the copy's rotation.
            go.transform.position = position;
            return copy;
        }

        /// <summary>
        /// Components of type T on active objects, in creation order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.sAll.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents.OfType<T>()).ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> sAll = new List<GameObject>();

        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mKeep;
        internal bool mAwoken;
        bool mActive = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
            sAll.Add(this);
            mAwoken = !PlayerLoop.Loading;
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)mComponents[0]; }
        }

        public bool activeSelf
        {
            get { return mActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return mActive && !mDestroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.mGameObject = this;
            mComponents.Add(component);
            if (mAwoken && activeInHierarchy)
            {
                PlayerLoop.Awaken(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return mComponents.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return mComponents.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public Component[] GetComponents(Type type)
        {
            return mComponents.Where(c => type.IsInstanceOfType(c)).ToArray();
        }

        public void SetActive(bool value)
        {
            if (value == mActive)
            {
                return;
            }
            List<Behaviour> wereOn = PlayerLoop.EnabledIn(this);
            mActive = value;
            if (value)
            {
                PlayerLoop.Awaken(this);
            }
            else
            {
                wereOn.ForEach(b => PlayerLoop.Call(b, "OnDisable"));
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the method, with or without the value, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in mComponents.ToArray())
            {
                received |= PlayerLoop.Call(component, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// The first active object with the tag, in creation order.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return sAll.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name, mComponents[0].GetType());
            copy.tag = tag;
            copy.layer = layer;
            copy.mActive = mActive;
            copy.mAwoken = false;
            map[this] = copy;
            map[transform] = copy.transform;
            transform.CopyTo(copy.transform);
            copy.transform.SetParent(parent, false);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            foreach (Component component in mComponents.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                made.mGameObject = copy;
                copy.mComponents.Add(made);
                map[component] = made;
                pairs.Add(new KeyValuePair<Component, Component>(component, made));
            }
            foreach (Transform child in transform.Children)
            {
                child.gameObject.Copy(copy.transform, map);
            }
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour))
                {
                    continue;
                }
                // Every instance field is copied, private ones included, and a reference to any
                // object of the copied hierarchy is swapped for its copy through map; Unity's
                // Instantiate copies only serialized fields, so a private unserialized field keeps
                // its value here but is reset in Unity.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(from);
                    object mapped;
                    if (value != null && map.TryGetValue(value, out mapped))
                    {
                        value = mapped;
                    }
                    field.SetValue(to, value);
                }
            }
        }

        internal void DestroyNow()
        {
            if (mDestroyed)
            {
                return;
            }
            transform.Children.ToList().ForEach(c => c.gameObject.DestroyNow());
            if (activeInHierarchy)
            {
                PlayerLoop.EnabledIn(this).ForEach(b => PlayerLoop.Call(b, "OnDisable"));
            }
            mComponents.Where(c => c.mAwake).ToList().ForEach(c => PlayerLoop.Call(c, "OnDestroy"));
            mDestroyed = true;
            mComponents.ForEach(c => c.mDestroyed = true);
            transform.SetParent(null, true);
            sAll.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwake;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return mGameObject.GetComponents(type);
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (value == mEnabled)
                {
                    return;
                }
                mEnabled = value;
                if (gameObject.activeInHierarchy && mAwake)
                {
                    PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal float mResumeTime;
        internal int mFrame;
    }

    public class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mStarted;

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvoke(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { mOwner = this, mRoutine = routine };
            PlayerLoop.Resume(coroutine);
            return coroutine;
        }
    }
}
