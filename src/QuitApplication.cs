using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class QuitApplication : MonoBehaviour {
 
	public void Quit()
    {
		Application.Quit();
#if UNITY_EDITOR
		// Application.Quit does nothing in the editor, so play mode is stopped as well.
		EditorApplication.isPlaying = false;
#endif
	}
}
