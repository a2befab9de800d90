// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// and the example call, run by the frame driver in Engine.cs the way the engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies the object with its serialized fields and its children, then wakes the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject pOriginal, Vector3 pPosition, Quaternion pRotation)
        {
            // Field values are copied as they are, so a reference to an object inside the original
            // still points there in the copy. Unity repoints such references to the copy's own
            // objects.
            GameObject copy = Copy(pOriginal, null);
            copy.name = pOriginal.name + "(Clone)";
            copy.transform.position = pPosition;
            Engine.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject pOriginal, Transform pParent)
        {
            GameObject copy = new GameObject(pOriginal.name) { tag = pOriginal.tag, activeSelf = pOriginal.activeSelf };
            copy.transform.parent = pParent;
            copy.transform._local = pOriginal.transform._local;
            foreach (Component component in pOriginal._components)
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(Engine.Flags | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            field.SetValue(clone, field.GetValue(component));
                        }
                    }
                }
                copy._components.Add(clone);
            }
            foreach (Transform child in pOriginal.transform._children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject pObject)
        {
            Engine._destroyed.Add(pObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _prefab;
        internal bool _destroyed;
        /// <summary>
        /// Any string can be set as a tag here. Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        /// <summary>
        /// A prefab stays out of the frame loop; only its copies play.
        /// </summary>
        public GameObject(string pName = "GameObject", bool pPrefab = false)
        {
            name = pName;
            _prefab = pPrefab;
            transform = new Transform { gameObject = this };
            Engine.Scene.Add(this);
        }

        internal bool Live => activeSelf && !_destroyed && (transform.parent == null ? !_prefab : transform.parent.gameObject.Live);

        internal IEnumerable<GameObject> Subtree() => transform._children.SelectMany(c => c.gameObject.Subtree()).Prepend(this);

        public void SetActive(bool pValue)
        {
            activeSelf = pValue;
            if (pValue)
            {
                Engine.Wake(this);
            }
            else
            {
                // Deactivating only clears the enabled flags here and sends no OnDisable, unlike
                // Unity.
                foreach (Component component in Subtree().SelectMany(o => o._components))
                {
                    component._enabledNow = false;
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too here. Unity's default returns only components on
        /// active objects.
        /// </summary>
        public T GetComponentInChildren<T>() => Subtree().SelectMany(o => o._components).OfType<T>().FirstOrDefault();

        public bool CompareTag(string pTag) => tag == pTag;

        public static GameObject FindWithTag(string pTag) => Engine.Scene.Find(o => o.Live && o.CompareTag(pTag));
    }

    public class Component : Object
    {
        internal bool _awoken;
        internal bool _started;
        internal bool _enabledNow;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string pTag) => gameObject.CompareTag(pTag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator pRoutine)
        {
            Engine.Resume(new Engine.Timer { Owner = this, Routine = pRoutine });
        }

        public void StopAllCoroutines()
        {
            Engine.Timers.RemoveAll(t => t.Owner == this && t.Routine != null);
        }

        public void InvokeRepeating(string pMethod, float pDelay, float pRate)
        {
            MethodInfo method = GetType().GetMethod(pMethod, Engine.Flags);
            if (method == null)
            {
                Console.Error.WriteLine($"Trying to Invoke method: {GetType().Name}.{pMethod} couldn't be called.");
                return;
            }
            Engine.Timers.Add(new Engine.Timer { Owner = this, At = Time.time + pDelay, Rate = pRate, Method = method });
        }
    }

    public class Transform : Component
    {
        internal Vector3 _local;
        Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 position
        {
            // Only the parent's position is added. The parent's rotation and scale are not
            // applied, as they are in Unity.
            get => _parent == null ? _local : _parent.position + _local;
            set => _local = _parent == null ? value : value - _parent.position;
        }

        /// <summary>
        /// Children keep their place in the world when their parent changes, and their offset when it moves.
        /// </summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 world = position;
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
                position = world;
            }
        }

        public Transform Find(string pName) => _children.Find(c => c.gameObject.name == pName);
    }

    public class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float pSeconds)
        {
            _seconds = pSeconds;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static Touch[] _touches = new Touch[0];
        internal static KeyCode? _key;
        public static int touchCount => _touches.Length;
        public static Touch GetTouch(int pIndex) => _touches[pIndex];
        public static bool GetKeyDown(KeyCode pKey) => _key == pKey;
    }

    public static class Screen
    {
        /// <summary>
        /// The height is fixed here, while Unity reports the real screen height.
        /// </summary>
        public static int height = 1080;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 here and again by Engine.Clear, so every run draws the same numbers. Unity
        /// seeds its generator differently on each run.
        /// </summary>
        internal static System.Random _random = new System.Random(0);
        public static int Range(int pMin, int pMax) => _random.Next(pMin, pMax);
    }

    public static class Mathf
    {
        public static float Clamp(float pValue, float pMin, float pMax) => Math.Clamp(pValue, pMin, pMax);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float pX, float pY)
        {
            x = pX;
            y = pY;
        }

        public static Vector2 MoveTowards(Vector2 pCurrent, Vector2 pTarget, float pMaxDistance)
        {
            float dx = pTarget.x - pCurrent.x;
            float dy = pTarget.y - pCurrent.y;
            float distance = MathF.Sqrt(dx * dx + dy * dy);
            if (distance <= pMaxDistance)
            {
                return pTarget;
            }
            return new Vector2(pCurrent.x + dx / distance * pMaxDistance, pCurrent.y + dy / distance * pMaxDistance);
        }

        public static implicit operator Vector3(Vector2 pVector) => new Vector3(pVector.x, pVector.y);
        public static implicit operator Vector2(Vector3 pVector) => new Vector2(pVector.x, pVector.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float pX, float pY, float pZ = 0)
        {
            x = pX;
            y = pY;
            z = pZ;
        }

        public static Vector3 left => new Vector3(-1, 0);
        public static Vector3 operator +(Vector3 pA, Vector3 pB) => new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z);
        public static Vector3 operator -(Vector3 pA, Vector3 pB) => new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z);
        public static Vector3 operator *(Vector3 pA, float pScale) => new Vector3(pA.x * pScale, pA.y * pScale, pA.z * pScale);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float pR, float pG, float pB, float pA = 1)
        {
            r = pR;
            g = pG;
            b = pB;
            a = pA;
        }

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// A box of this size around the transform's position.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Light : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string pName)
        {
            // Only records the trigger in Engine.Events. No animation plays and none of its events
            // fire.
            Engine.Events.Add($"{gameObject.name} animation {pName}");
        }
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// Loads Resources/&lt;path&gt;.* beside the running program as a clip named after it, or null where there is none.
        /// </summary>
        public static Object Load(string pPath)
        {
            // Looks on disk beside the program and always returns an AudioClip. Unity loads assets
            // built into the game and returns them as their own type.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(pPath));
            string file = Path.GetFileName(pPath);
            if (file == "" || !Directory.Exists(folder) || Directory.GetFiles(folder, file + ".*").Length == 0)
            {
                return null;
            }
            return new AudioClip { name = file };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip pClip)
        {
            if (pClip != null)
            {
                Engine.Events.Add($"{gameObject.name} sound {pClip.name}");
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
