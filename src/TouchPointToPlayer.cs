/*******************************
Script to be attached to the camera. Casts the ray based on player input
then sends the point where it collides with the plane to the player.
NOTE: must have a layer assigned to the plane, this layer must also be 
assigned to the script inspector
********************************/

using UnityEngine;

public class TouchPointToPlayer : MonoBehaviour {
	
	public LayerMask colliderLayer;
	
	private GameObject player;
	
	private RaycastHit hit;
	
	// Use this for initialization
	void Start () {
		player=GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		#if UNITY_ANDROID
		if(Input.touchCount>0){
			foreach(Touch t in Input.touches){
				Ray ray=GetComponent<Camera>().ScreenPointToRay(t.position);
				if(Physics.Raycast(ray,out hit,Mathf.Infinity,colliderLayer)){
					if(t.phase==TouchPhase.Began)
						player.SendMessage("TouchPoint",hit.point,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		#endif
	}
}
