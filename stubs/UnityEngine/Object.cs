// A stand-in for the Unity engine, the host of this game: the scene's objects, their components and
// the frame loop, with only the members that the game, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Copies the object with its components and children, named "X(Clone)"; references to parts
        /// of the original point to the copy's parts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = original.Clone(map);
            foreach (var part in map.Values)
                for (var type = part.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(part) is object value && map.TryGetValue(value, out var mapped)) field.SetValue(part, mapped);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var behaviour in map.Values.OfType<MonoBehaviour>())
            {
                behaviour.started = false;
                Host.Call(behaviour, "Awake");
            }
            return copy;
        }

        /// <summary>Removes the object at the end of the frame, or t seconds later.</summary>
        public static void Destroy(GameObject obj, float t = 0)
        {
            if (t > 0) Host.timers.Add((Time.time + t, null, () => Destroy(obj)));
            else Host.destroyed.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() => Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            // A RectTransform takes the place of the Transform, as in a UI object.
            if (component is Transform rect) components[0] = transform = rect;
            else components.Add(component);
            if (activeInHierarchy) Host.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>Calls the named method, private ones too, on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) Host.Call(behaviour, methodName, value);
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal GameObject Clone(Dictionary<object, object> map)
        {
            var copy = (GameObject)Copy();
            map[this] = copy;
            copy.components = components.ConvertAll(c => (Component)(map[c] = c.Copy()));
            ((Transform)map[transform]).children = transform.children.ConvertAll(c => (Transform)c.gameObject.Clone(map).components[0]);
            Host.objects.Add(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Host.timers.Add((Time.time + time, this, () => Host.Call(this, methodName)));

        public void CancelInvoke() => Host.timers.RemoveAll(t => t.owner == this);
    }

    /// <summary>Position, rotation and scale; a child moves with its parent, with no other hierarchy math.</summary>
    public class Transform : Component, IEnumerable
    {
        Vector3 _position;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => _position;
            set
            {
                foreach (var child in children) child.position += value - _position;
                _position = value;
            }
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>The engine's loop, played by the start and the tests: the scene's objects and frames.</summary>
    public static class Host
    {
        public static string sceneName;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        internal static List<(float at, MonoBehaviour owner, Action run)> timers = new List<(float, MonoBehaviour, Action)>();

        /// <summary>Clears the scene, to build a new one named sceneName.</summary>
        public static void Reset(string sceneName)
        {
            Host.sceneName = sceneName;
            objects.Clear();
            destroyed.Clear();
            timers.Clear();
            Time.time = 0;
            Input.touches = new Touch[0];
        }

        /// <summary>Takes an object out of the scene, to serve as a prefab that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            objects.Remove(obj);
            foreach (Transform child in obj.transform) Prefab(child.gameObject);
            return obj;
        }

        /// <summary>
        /// One frame of dt seconds: Start before a behaviour's first update, FixedUpdate, the bodies'
        /// motion and Update on active objects, the Invokes and timed Destroys that fall due, then
        /// the Destroys of this frame.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            List<MonoBehaviour> live;
            // Behaviours made by a Start start in the same frame.
            while ((live = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList()).Any(b => !b.started))
                foreach (var behaviour in live.Where(b => !b.started))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            live.ForEach(b => Call(b, "FixedUpdate"));
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.transform.position += body.velocity * dt;
            live.ForEach(b => Call(b, "Update"));
            foreach (var timer in timers.Where(t => t.at <= Time.time).OrderBy(t => t.at).ToList())
            {
                timers.Remove(timer);
                timer.run();
            }
            foreach (var obj in destroyed.ToList()) Remove(obj);
            destroyed.Clear();
        }

        static void Remove(GameObject obj)
        {
            objects.Remove(obj);
            timers.RemoveAll(t => t.owner?.gameObject == obj);
            foreach (Transform child in obj.transform) Remove(child.gameObject);
            obj.transform.parent = null;
        }

        internal static void Call(object target, string methodName, object value = null)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}
