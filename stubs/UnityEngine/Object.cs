// A plain stand-in for the Unity engine's API: objects, components and behaviours, written from the
// game's calls; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] internal readonly int _id = ++_lastId;
        private static int _lastId;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                Engine.Destroy(obj);
            }
        }

        /// <summary>
        /// Clones a GameObject with its children and components; the clone is active, so an
        /// inactive original can stand for a prefab.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Engine.Clone(original as GameObject);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components).OfType<T>().Where(c => c).ToArray();
        }

        /// <summary>
        /// A destroyed object counts as null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null) || b._destroyed;
            }
            if (ReferenceEquals(b, null))
            {
                return a._destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return _gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _started;

        /// <summary>
        /// Runs to the first yield at once; the rest runs in the frames after.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;

        public int layer { get; set; }
        public Transform transform { get; }

        /// <summary>
        /// Joins the running scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { _gameObject = this };
            _components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating runs Awake on the components below that have not had it yet.
        /// </summary>
        public void SetActive(bool value)
        {
            _activeSelf = value;
            if (activeInHierarchy)
            {
                Engine.AwakeTree(this);
            }
        }

        /// <summary>
        /// Matches subclasses; null when none is there.
        /// </summary>
        public T GetComponent<T>() where T : class
        {
            return _components.Where(c => !c._destroyed).OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Awake runs at once when the object is active, else when it first becomes active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (activeInHierarchy)
            {
                Engine.Awake(c);
            }
            return c;
        }

        /// <summary>
        /// Calls the named method, public or not, on every behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName);
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }
}
