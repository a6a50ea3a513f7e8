/*
 * Animates an enemy sprite from a direction index and an animation name, both set through
 * SetDirection and Play. FixedUpdate chooses the sprite on each step. Walk and charge alternate
 * two frames; attack and die show one sprite. "die" latches isdead, spawns a blood effect and
 * starts a timed sequence: corpse sprite at 2 s, fade from 10 s, and destruction of the parent at
 * 11.5 s.
 */
using UnityEngine;

[RequireComponent (typeof (SpriteRenderer))]
public class Ninja_Animator : MonoBehaviour {
	
	SpriteRenderer image;
	/// <summary>
	/// Each array needs at least two sprites, because FixedUpdate reads indices 0 and 1.
	/// </summary>
	public Sprite[] charge_Down = new Sprite[2];
	public Sprite[] charge_Left = new Sprite[2];
	public Sprite[] charge_Right = new Sprite[2];
	public Sprite[] charge_Up = new Sprite[2];
	
	public Sprite[] walk_Left = new Sprite[2];
	public Sprite[] walk_Right = new Sprite[2];
	public Sprite[] walk_Up = new Sprite[2];
	public Sprite[] walk_Down = new Sprite[2];
	
	public Sprite attack_Down;
	public Sprite attack_Left;
	public Sprite attack_Right;
	public Sprite attack_Up;
	
	public Sprite die;
	public Sprite dead_Left;
	public Sprite dead_Right;
	
	private Sprite[] playImages;
	private Sprite playImage;
	
	/// <summary>
	/// 0 up, 1 right, 2 down, 3 left. Any other value keeps the previous sprite set.
	/// </summary>
	private int direction=2;
	private float animTimer=0;
	
	bool isAnimation=true;
	bool isdead=false;
	bool endAnimation=false;
	
	/// <summary>
	/// Length of one two-frame cycle in seconds; frame 0 shows for the first half and frame 1 for
	/// the second.
	/// </summary>
	float animTimerEnd=.4f;
	
	string currAnim="walk";
	
	// Use this for initialization
	void Start () {
		image=gameObject.GetComponent<SpriteRenderer>();
		playImages=walk_Down;
		playImage=playImages[0];
		SoundControl.instance.Play("poof");
	}
	
	void FixedUpdate(){
		if(!isdead){
			switch(currAnim){
				case "walk":
					isAnimation=true;
					switch(direction){
						case 0:playImages=walk_Up;break;
						case 1:playImages=walk_Right;break;
						case 2:playImages=walk_Down;break;
						case 3:playImages=walk_Left;break;
					}
					break;
				case "charge":
					isAnimation=true;
					switch(direction){
						case 0:playImages=charge_Up;break;
						case 1:playImages=charge_Right;break;
						case 2:playImages=charge_Down;break;
						case 3:playImages=charge_Left;break;
					}
					break;
				case "attack":
					isAnimation=false;
					switch(direction){
						case 0:playImage=attack_Up;break;
						case 1:playImage=attack_Right;break;
						case 2:playImage=attack_Down;break;
						case 3:playImage=attack_Left;break;
					}
					break;
				// This runs once, because isdead skips the switch on later steps; the timer reset
				// starts the death timeline at zero.
				case "die":
					isAnimation=false;
					isdead=true;
					playImage=die;
					Quaternion q=Quaternion.Euler(new Vector3(270,0,0));
					Vector3 pos=new Vector3(transform.position.x,transform.position.y-.4f,-3);
					TrashMan.spawn("BloodFountain",pos,q);
					animTimer=0;
					break;
			}
			
			// With the 0.4 s cycle, a timer of 0.25 (> 0.2) shows frame 1. Once the timer passes
			// 0.4 it wraps to 0, and frame 0 shows again.
			if(isAnimation){
				animTimer+=Time.deltaTime;
				if(animTimer>animTimerEnd){
					animTimer=0;
				}
				
				if(animTimer>animTimerEnd/2){
					playImage=playImages[1];
				}
				else{
					playImage=playImages[0];
				}
			}
		}
		else{
			animTimer+=Time.deltaTime;
			if(animTimer>2 && !endAnimation){
				// Integer Random.Range(-1,1) returns -1 or 0: 0 picks dead_Left and -1 picks
				// dead_Right.
				image.sprite=(Random.Range(-1,1)>-.5f)?dead_Left:dead_Right;
				endAnimation=true;
				Destroy(GetComponent<SortYonZ>());
				// SortYonZ is destroyed first so it stops resetting this object's z, which lets
				// the 2-unit z shift of the parent take effect.
				transform.parent.position=new Vector3(transform.parent.position.x,transform.parent.position.y,transform.parent.position.z+2);
			}
			if(animTimer>10)
				image.material.color=new Color(image.material.color.r,image.material.color.g,image.material.color.b,11-animTimer);
			if(animTimer>11.5f)
				Destroy(transform.parent.gameObject);
		}
		
		// After the corpse sprite is set, playImage no longer overwrites it.
		if(!endAnimation){
			image.sprite=playImage;
		}
	}
	
	public void DestroyMe(){
		Destroy(transform.parent.gameObject);
	}
	
	public void SetDirection(int value){
		direction=value;
	}
	
	public void Play(string anim){
		currAnim=anim;
	}
}
