/*
 * Destroys its own game object after a delay chosen from system memory in megabytes, so devices
 * with less memory keep it longer.
 */
using UnityEngine;

public class DestroyOnPerformance : MonoBehaviour {
    private int memSize;
    public float bad = 4;
    public float mediaan = 2;
    public float good = 1;

	// Use this for initialization
	void Start () {
        memSize = SystemInfo.systemMemorySize;
        // For example, 1000 MB fails the first test but passes this one, so the object lasts
        // mediaan seconds.
        if (memSize < 750)
        {
            Destroy(gameObject, bad);
        }
        else if (memSize < 1250)
        {
            Destroy(gameObject, mediaan);
        }
        else
        {
            Destroy(gameObject, good);
        }
	}

}
