/*
 * Dashes the player in a straight line toward a touched point, then kills the enemies along the
 * path. TouchPoint arrives by SendMessage; when its cooldown has run out, it records the start,
 * faces the point, sets go and clears StaticVariables.CANDIE. Update moves forward until the dash
 * length is reached, then casts back along the path, scores and removes each hit, and restores
 * CANDIE a few updates later. Pausing freezes movement, the tick and the cooldown.
 */
using UnityEngine;

public class PlayerMoveToPoint : MonoBehaviour {
	
	public int speed=100;
	public float delay=1;
	private float theDelay=0;
	
	private float distance=0;
	private float travelDistance=3.7f;
	
	/// <summary>
	/// Static, so it is shared by every instance; IsDashing returns it.
	/// </summary>
	public static bool go=false;
	
	private Vector3 target;
	private Vector3 startPos;
	private float distanceDif=0;
	
	private EnemyManager manager;
	private Player_Animator anim;
	
	private int tick=0;
	
	// Use this for initialization
	void Start () {
		theDelay=delay;
		manager=GameObject.Find("Enemy_Manager").GetComponent<EnemyManager>();
		
		anim=transform.parent.GetComponentInChildren<Player_Animator>();
	}
	
	void Update(){
		if(!StaticVariables.PAUSED){
			if(go){
				distance=Vector3.Distance(transform.position,startPos);
				// The dash ends after travelDistance plus distanceDif, not at the touched point;
				// e.g. distanceDif 0.2 stops after 3.9 units.
				if(distance<distanceDif+travelDistance){
					transform.Translate(Vector3.forward*Time.deltaTime*speed);
				}
				else{
					DeleteEnemies();
				
					anim.Play("stand");
					go=false;
					// The countdown starts here and its first decrement falls in this same update,
					// so CANDIE returns on the tenth update counting this one.
					tick=11;
				}
			}
			if(tick>0){
				tick--;
				if(tick<2){
					StaticVariables.CANDIE=true;
				}
			}
		
			theDelay-=Time.deltaTime;
		}
	}
	
	void TouchPoint(Vector3 point){
		if(theDelay<=0){
			startPos=transform.position;
			point.z=startPos.z;
			
			distanceDif=Random.Range(-.3f,.3f);
			
			if(point.x<startPos.x){
				anim.Play("left");
			}
			else{
				anim.Play("right");
			}
			target=point;
			transform.LookAt(target);
			go=true;
			StaticVariables.CANDIE=false;
			theDelay=delay;
			
			SoundControl.instance.Play("slice");
		}
	}
	
	/// <summary>
	/// Sets a fixed 1.2 s cooldown, independent of delay.
	/// </summary>
	public void Reset(){
		theDelay=1.2f;
	}
	
	public bool IsDashing(){
		return go;
	}
	
	void DeleteEnemies(){
		
		RaycastHit[] hits;
		
		// The ray runs backward from the end point over the distance travelled, covering the dash
		// path; each hit's parent is treated as an enemy root.
		hits = Physics.RaycastAll (transform.position, -transform.forward, distance);
 
	    foreach (RaycastHit hit in hits) {
			GameObject obj=hit.transform.parent.gameObject;
			manager.RemoveEnemy(obj);
			
			SoundControl.instance.Play("die");
			
			Score.instance.kills++;
			// The current combo multiplies the score before SetCombo updates it, e.g. combo 3 adds
			// 300.
			Score.instance.score+=100*Score.instance.combo;
			Score.instance.SetCombo();
			
			Destroy(obj);
	    }
	}
	
	public void NinjaKill(){
		// Adds one unit to the dash when it is within its last 2 units; e.g. with distanceDif 0,
		// this applies after more than 1.7 units.
		if(distance>distanceDif+travelDistance-2){
			distanceDif++;
		}
	}
}
