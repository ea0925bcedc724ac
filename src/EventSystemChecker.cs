using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
 
public class EventSystemChecker : MonoBehaviour
{
    /// <summary>
    /// Registers before the first scene loads, so every loaded scene, including the first, gets
    /// checked.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void InitSceneCallback()
    {
        SceneManager.sceneLoaded += SceneWasLoaded;
    }

    public static void SceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        // Adds an event system only when the loaded scene has none, so UI buttons still receive
        // input.
        if (!FindObjectOfType<EventSystem>())
        {
            GameObject eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>().forceModuleActive = true;
        }
    }
}
