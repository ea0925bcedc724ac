/*
 * Keeps the attached game object alive when later scenes are loaded.
 */
using UnityEngine;
public class DontDestroy : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
