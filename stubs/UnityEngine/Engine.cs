// A plain stand-in for the Unity engine: the components, services and attributes the game's scripts
// call, each doing the little the scripts rely on. No rendering, no physics contacts.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera, orthographicSize 5, on a screen of 800 x 600 pixels with its origin at
    /// the bottom left, centred on the camera's position.
    /// </summary>
    public class Camera : Component
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            const float unitsPerPixel = 2 * 5f / 600;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 400) * unitsPerPixel,
                centre.y + (position.y - 300) * unitsPerPixel, centre.z + position.z);
        }
    }

    /// <summary>
    /// Each frame a simulated body moves and turns its transform; no gravity, no contacts.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float rotation;
        public bool simulated = true;

        internal void Move(float deltaTime)
        {
            transform.position += new Vector3(velocity.x, velocity.y, 0) * deltaTime;
            rotation += angularVelocity * deltaTime;
            transform.rotation = Quaternion.AngleAxis(rotation, Vector3.forward);
        }
    }

    public class Collider2D : Component
    {
    }

    /// <summary>
    /// What one object of a collision is told of the other.
    /// </summary>
    public class Collision2D
    {
        internal Collision2D(GameObject other, Vector2 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }

        public Vector2 relativeVelocity { get; }
    }

    public class SpriteRenderer : Component
    {
    }

    /// <summary>
    /// Art is a blank placeholder.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Canvas : Component
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(params Type[] requiredComponents)
        {
        }
    }

    public enum RuntimeInitializeLoadType
    {
        BeforeSceneLoad
    }

    /// <summary>
    /// Host.Start calls these static methods before the first scene loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Pauses the editor; there is none here.
        /// </summary>
        public static void Break()
        {
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        Space = 32
    }

    /// <summary>
    /// Presses last one frame; Host sets them.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<int> HeldButtons = new HashSet<int>();
        internal static readonly HashSet<int> PressedButtons = new HashSet<int>();
        internal static readonly HashSet<KeyCode> PressedKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return HeldButtons.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return PressedButtons.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return PressedKeys.Contains(key);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Ends the run.
        /// </summary>
        public static void Quit()
        {
            Host.Running = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;

        /// <summary>
        /// Host side: what the scene wires to the button; Host.Click calls it.
        /// </summary>
        public Action onClick;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
    }

    public class StandaloneInputModule : Component
    {
        public bool forceModuleActive;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        internal static Action<Scene, LoadSceneMode> Loaded;

        /// <summary>
        /// Raised once a loaded scene's objects have had Awake and OnEnable, before their Start.
        /// </summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded
        {
            add { Loaded += value; }
            remove { Loaded -= value; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Host.ActiveSceneIndex };
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.RequestLoad(sceneBuildIndex);
        }
    }
}
