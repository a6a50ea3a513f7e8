/*
 * Sets z to one tenth of y on every physics step, e.g. y 2 gives z 0.2.
 */
using UnityEngine;

public class SortYonZ : MonoBehaviour {
	
	void FixedUpdate () {
		transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.y/10);
	}
}
