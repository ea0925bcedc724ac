using UnityEngine;
using UnityEditor;

public class QuitApplication : MonoBehaviour {
 
	public void Quit()
    {
		Application.Quit();
		// Application.Quit does nothing in the editor, so play mode is stopped as well.
		EditorApplication.isPlaying = false;
	}
}
