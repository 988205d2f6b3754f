// A plain stand-in for the Unity engine's API: the player loop, the running scene and its frames, written
// from the game's calls; it is not the engine. The example host calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static string PendingScene;
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static HashSet<(SphereCollider, SphereCollider)> _touching = new HashSet<(SphereCollider, SphereCollider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static double _time;
        private static int _frame;

        /// <summary>
        /// Builds the named scene when the game loads one.
        /// </summary>
        public static Action<string> BuildScene;

        /// <summary>
        /// One frame: physics (move bodies, then collisions), Start, Update, coroutines, OnGUI, then
        /// the end-of-frame destroys and a pending scene load.
        /// </summary>
        public static void Step(float deltaTime, IEnumerable<KeyCode> held, Vector2? click = null)
        {
            _frame++;
            _time += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)_time;
            Input.NextFrame(held);
            GUI._click = click;
            GUI.Drawn.Clear();

            Physics();
            List<MonoBehaviour> behaviours = Objects.SelectMany(o => o._components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b._started && Live(b)))
            {
                b._started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b._started && Live(b)))
            {
                Send(b, "Update");
            }
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._frame < _frame && _time + 1e-6 >= c._resumeAt)
                {
                    Resume(c);
                }
            }
            // OnGUI runs once per frame here, whereas Unity can call it several times a frame,
            // once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour b in behaviours.Where(b => b._started && Live(b)))
            {
                Send(b, "OnGUI");
            }
            EndOfFrame();
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void Physics()
        {
            foreach (Rigidbody rb in Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components).OfType<Rigidbody>())
            {
                // Bodies move by their velocity once per Step, with no separate fixed physics
                // step, unlike Unity, which runs physics in FixedUpdate steps.
                rb.position += rb.velocity * Time.deltaTime;
            }

            List<SphereCollider> colliders = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components)
                .OfType<SphereCollider>().Where(c => c.enabled && !c._destroyed).OrderBy(c => c._id).ToList();
            HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (a.attachedRigidbody == b.attachedRigidbody
                        || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    // Only OnCollisionEnter is sent, on the first frame a pair touches; unlike
                    // Unity, this stub sends no OnCollisionStay or OnCollisionExit.
                    if (!_touching.Contains((a, b)))
                    {
                        Collide(a, b);
                        Collide(b, a);
                    }
                }
            }
            _touching = touching;
        }

        /// <summary>
        /// Tells me's object that it touched other; the contact point is on other's surface.
        /// </summary>
        private static void Collide(SphereCollider me, SphereCollider other)
        {
            Vector3 normal = (me.transform.position - other.transform.position).normalized;
            ContactPoint contact = new ContactPoint { point = other.transform.position + normal * other.radius, normal = normal, otherCollider = other };
            Send(me.gameObject, "OnCollisionEnter", new Collision { collider = other, contacts = new[] { contact } });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { _owner = owner, _routine = routine };
            _coroutines.Add(c);
            Resume(c);
            return c;
        }

        /// <summary>
        /// Disabling the owner does not stop a coroutine; destroying it or deactivating its object
        /// does.
        /// </summary>
        private static void Resume(Coroutine c)
        {
            if (c._owner._destroyed || !c._owner.gameObject.activeInHierarchy)
            {
                _coroutines.Remove(c);
                return;
            }
            bool more;
            try
            {
                more = c._routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                _coroutines.Remove(c);
                return;
            }
            c._frame = _frame;
            c._resumeAt = c._routine.Current is WaitForSeconds w ? _time + w._seconds : 0;
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b._awoken)
            {
                b._awoken = true;
                Send(b, "Awake");
            }
        }

        internal static void AwakeTree(GameObject o)
        {
            foreach (Component c in o._components.ToArray())
            {
                Awake(c);
            }
            foreach (Transform child in o.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    AwakeTree(child.gameObject);
                }
            }
        }

        internal static void Send(GameObject o, string methodName, params object[] args)
        {
            foreach (MonoBehaviour b in o._components.OfType<MonoBehaviour>().Where(b => !b._destroyed).ToArray())
            {
                Send(b, methodName, args);
            }
        }

        /// <summary>
        /// Message methods are found by name, public or not; an exception in one is logged, as the
        /// engine does, and the frame goes on.
        /// </summary>
        private static void Send(MonoBehaviour b, string methodName, params object[] args)
        {
            (Type, string) key = (b.GetType(), methodName);
            if (!_methods.TryGetValue(key, out MethodInfo method))
            {
                method = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                _methods[key] = method;
            }
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Destroy(Object obj)
        {
            _destroyQueue.Add(obj);
        }

        private static void EndOfFrame()
        {
            foreach (Object obj in _destroyQueue.ToArray())
            {
                if (obj is GameObject o)
                {
                    o.transform._parent?._children.Remove(o.transform);
                    DestroyTree(o);
                }
                else if (obj is Component c)
                {
                    c._destroyed = true;
                    c.gameObject._components.Remove(c);
                }
            }
            _destroyQueue.Clear();

            if (PendingScene != null)
            {
                Load(PendingScene);
            }
        }

        /// <summary>
        /// Destroys the scene's objects and builds the named scene.
        /// </summary>
        public static void Load(string scene)
        {
            PendingScene = null;
            foreach (GameObject o in Objects.ToArray())
            {
                DestroyTree(o);
            }
            _coroutines.Clear();
            _touching.Clear();
            GUI.Drawn.Clear();
            BuildScene(scene);
        }

        /// <summary>
        /// Destroyed behaviours get no OnDisable or OnDestroy here, unlike Unity, which sends both.
        /// </summary>
        private static void DestroyTree(GameObject o)
        {
            o._destroyed = true;
            Objects.Remove(o);
            foreach (Component c in o._components)
            {
                c._destroyed = true;
            }
            foreach (Transform child in o.transform)
            {
                DestroyTree(child.gameObject);
            }
        }

        /// <summary>
        /// Clones the object with its children and components, field values copied; references to
        /// objects inside the original point to their clones.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject root = CloneTree(original, null, clones);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in clones.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    // Copies every instance field except [NonSerialized] ones, private fields
                    // included, and a list or array value ends up shared with the original. Unity
                    // copies only serialized fields and gives the clone its own copies of
                    // serialized lists.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false)))
                    {
                        object value = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, value is Object o && clones.TryGetValue(o, out Object clone) ? clone : value);
                    }
                }
            }
            // The clone's root is always activated, whereas Unity's Instantiate keeps the
            // original's active state, so a clone of an inactive original stays inactive there.
            root.SetActive(true);
            return root;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> clones)
        {
            GameObject o = new GameObject(original.name) { layer = original.layer };
            o.SetActive(parent != null && original.activeSelf);
            o.transform.SetParent(parent, false);
            o.transform.localPosition = original.transform.localPosition;
            o.transform.localScale = original.transform.localScale;
            o.transform._localYaw = original.transform._localYaw;
            clones[original] = o;
            clones[original.transform] = o.transform;
            foreach (Component c in original._components.Where(c => !(c is Transform)))
            {
                clones[c] = o.AddComponent(c.GetType());
            }
            foreach (Transform child in original.transform)
            {
                CloneTree(child.gameObject, o.transform, clones);
            }
            return o;
        }
    }
}
