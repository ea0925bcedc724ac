/*
 * While the left mouse button is held, spawns copies of SpawnObject at the cursor on the z = 0
 * plane, one per SpawnRate seconds. Each new press resets the schedule, so the first copy appears
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickSpawner : MonoBehaviour
{
    public GameObject SpawnObject;
    public Camera WorldCamera;
    public float SpawnRate = 0.2f;

    private float _nextSpawnTime;
    private bool _mouseDownLastFrame;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(Input.GetMouseButton(0))
        {
            if(_mouseDownLastFrame == false)
            {
                _nextSpawnTime = Time.time;
            }

            Vector3 spawnPosition = WorldCamera.ScreenToWorldPoint(Input.mousePosition);

            spawnPosition.z = 0.0f;

            // Catches up on missed spawns. With SpawnRate 0.2 and a press at time 0, a frame at
            // 0.5 has already spawned at 0 and now spawns at 0.2 and 0.4, leaving the next spawn
            // at 0.6.
            while (_nextSpawnTime <= Time.time)
            {
                Instantiate(SpawnObject, spawnPosition, Quaternion.identity);
                _nextSpawnTime += SpawnRate;
            }

            _mouseDownLastFrame = true;
        }
        else
        {
            _mouseDownLastFrame = false;
        }
    }
}
