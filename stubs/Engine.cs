// Stand-in for the Unity engine's player loop and scene loader, which can't be had here: the frame
// driver that runs the scripts' message methods, coroutines, invokes, triggers and input.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal class Timer
        {
            public MonoBehaviour Owner;
            public float At;
            public float Rate;
            public IEnumerator Routine;
            public MethodInfo Method;
        }

        public static readonly List<GameObject> Scene = new List<GameObject>();
        /// <summary>
        /// Sounds played and animation triggers set, in order.
        /// </summary>
        public static readonly List<string> Events = new List<string>();
        internal static readonly List<Timer> Timers = new List<Timer>();
        internal static readonly List<GameObject> _destroyed = new List<GameObject>();
        static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Clear()
        {
            Scene.Clear();
            Events.Clear();
            Timers.Clear();
            _destroyed.Clear();
            _touching.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Random._random = new System.Random(0);
        }

        /// <summary>
        /// Sets a field by name, serialized or not, as the scene loader does.
        /// </summary>
        public static void Set(object pTarget, string pField, object pValue)
        {
            pTarget.GetType().GetField(pField, Flags).SetValue(pTarget, pValue);
        }

        /// <summary>
        /// The next frame sees one touch beginning at this height.
        /// </summary>
        public static void Touch(float pY)
        {
            Input._touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(0, pY) } };
        }

        public static void Key(KeyCode pKey)
        {
            Input._key = pKey;
        }

        public static void Frame(float pSeconds)
        {
            Time.deltaTime = pSeconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // Wake walks each object's children, so only the roots are handed to it.
            foreach (GameObject gameObject in Scene.Where(o => o.transform.parent == null).ToList())
            {
                Wake(gameObject);
            }
            // Start goes here to every behaviour on a live object, even one whose enabled is
            // false. Unity calls Start only once a script is enabled.
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b._started))
            {
                behaviour._started = true;
                Call(behaviour, "Start");
            }
            Triggers();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.gameObject.Live && behaviour.enabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Timer timer in Timers.ToList())
            {
                // Coroutines of an object that is not live are only skipped here, and they go on
                // when it is live again. In Unity, deactivating a GameObject stops its coroutines.
                if (timer.At > Time.time || !Timers.Contains(timer) || !timer.Owner.gameObject.Live)
                {
                    continue;
                }
                if (timer.Routine != null)
                {
                    Resume(timer);
                }
                else
                {
                    timer.At += timer.Rate;
                    timer.Method.Invoke(timer.Owner, null);
                }
            }
            foreach (GameObject gameObject in _destroyed.SelectMany(o => o.Subtree()).ToList())
            {
                gameObject._destroyed = true;
                Scene.Remove(gameObject);
                Timers.RemoveAll(t => t.Owner.gameObject == gameObject);
            }
            _destroyed.Clear();
            Input._touches = new Touch[0];
            Input._key = null;
        }

        static List<MonoBehaviour> Behaviours() => Scene.Where(o => o.Live).SelectMany(o => o._components).OfType<MonoBehaviour>().ToList();

        static void Call(object pTarget, string pMethod, params object[] pArgs)
        {
            pTarget.GetType().GetMethod(pMethod, Flags)?.Invoke(pTarget, pArgs);
        }

        /// <summary>
        /// Awake when an object is first active, OnEnable each time it becomes active.
        /// </summary>
        internal static void Wake(GameObject pObject)
        {
            foreach (Component component in pObject.Subtree().Where(o => o.Live).SelectMany(o => o._components).ToList())
            {
                if (!component._awoken)
                {
                    component._awoken = true;
                    Call(component, "Awake");
                }
                // OnEnable is sent here whatever the component's enabled field says. Unity sends
                // it only to enabled scripts.
                if (!component._enabledNow)
                {
                    component._enabledNow = true;
                    Call(component, "OnEnable");
                }
            }
        }

        internal static void Resume(Timer pTimer)
        {
            if (pTimer.Routine.MoveNext())
            {
                pTimer.At = Time.time + (pTimer.Routine.Current is WaitForSeconds wait ? wait._seconds : 0);
                if (!Timers.Contains(pTimer))
                {
                    Timers.Add(pTimer);
                }
            }
            else
            {
                Timers.Remove(pTimer);
            }
        }

        /// <summary>
        /// Tells the scripts of both objects when two active colliders begin or stop overlapping.
        /// </summary>
        static void Triggers()
        {
            // Here any two live, enabled colliders whose boxes overlap exchange trigger messages,
            // with no rigidbody or isTrigger needed. Unity requires both of those for trigger
            // callbacks.
            Collider2D[] colliders = Scene.Where(o => o.Live).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToArray();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Vector3 a = colliders[i].transform.position;
                    Vector3 b = colliders[j].transform.position;
                    if (System.Math.Abs(a.x - b.x) * 2 < colliders[i].size.x + colliders[j].size.x
                        && System.Math.Abs(a.y - b.y) * 2 < colliders[i].size.y + colliders[j].size.y)
                    {
                        touching.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Except(_touching))
            {
                Send(a, b, "OnTriggerEnter2D");
            }
            foreach ((Collider2D a, Collider2D b) in _touching.Except(touching))
            {
                if (a.gameObject.Live && b.gameObject.Live)
                {
                    Send(a, b, "OnTriggerExit2D");
                }
            }
            _touching = touching;
        }

        static void Send(Collider2D pA, Collider2D pB, string pMessage)
        {
            Tell(pA, pB, pMessage);
            Tell(pB, pA, pMessage);
        }

        static void Tell(Collider2D pCollider, Collider2D pOther, string pMessage)
        {
            foreach (MonoBehaviour behaviour in pCollider.gameObject._components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, pMessage, pOther);
            }
        }
    }
}
