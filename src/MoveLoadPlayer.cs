/*
 * On start, sends TouchPoint with (10, 10, 10) to the parent, ignoring missing receivers.
 */
using UnityEngine;

public class MoveLoadPlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
        transform.parent.SendMessage("TouchPoint", new Vector3(10, 10, 10), SendMessageOptions.DontRequireReceiver);
    }
}
