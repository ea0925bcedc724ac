// A plain stand-in for the Unity engine: its objects, components and transforms, just enough for
// the game's scripts to run outside the engine. Host.cs holds the engine's own side.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The base of every engine object; a destroyed one counts as false.
    /// </summary>
    public class Object
    {
        internal bool Destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object target)
        {
            return !ReferenceEquals(target, null) && !target.Destroyed;
        }

        /// <summary>
        /// Copies a GameObject with its children and components into the active scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return Host.Copy(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Host.Copy(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Sees the components of the active objects of the loaded scenes only.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.Components).OfType<T>().ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = target is GameObject gameObject ? gameObject.transform : ((Component)target).transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            root.gameObject.SceneIndex = Host.KeptScene;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        /// <summary>
        /// The build index of a root's scene, Host.KeptScene, or Host.NoScene for a prefab.
        /// </summary>
        internal int SceneIndex = Host.ActiveSceneIndex;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.Objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal int Scene
        {
            get { return transform.parent == null ? SceneIndex : transform.parent.gameObject.Scene; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Components.Add(component);
            Host.Refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Awake once, then OnEnable, reach the components that become active in the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }
    }

    public class Component : Object
    {
        internal bool Awoken;
        internal bool Enabled;
        internal bool Started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// In hierarchy order, this object first.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Host.Tree(gameObject).Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.Components).OfType<T>().ToArray();
        }
    }

    /// <summary>
    /// Receives the engine's messages by name: Awake, OnEnable, Start, Update, LateUpdate, OnDestroy
    /// and OnCollisionEnter2D.
    /// </summary>
    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs to the first yield at once, then resumes once a frame after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }
    }

    /// <summary>
    /// Keeps its place relative to its parent; position and rotation are in the world.
    /// </summary>
    public class Transform : Component
    {
        internal Vector3 LocalPosition;
        internal Quaternion LocalRotation = Quaternion.identity;
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return _parent == null ? LocalPosition : _parent.position + _parent.rotation * LocalPosition; }
            set { LocalPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? LocalRotation : _parent.rotation * LocalRotation; }
            set { LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        /// <summary>
        /// Setting it keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                _parent?.Children.Remove(this);
                _parent = value;
                _parent?.Children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }
}
