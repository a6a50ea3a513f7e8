/*
 * Switches the player sprite by state name; calls are ignored while StaticVariables.PAUSED is set,
 * and unknown names change nothing. "die" also spawns a blood fountain 0.4 below the player.
 * Restart shows the standing sprite even while paused.
 */
using UnityEngine;

[RequireComponent (typeof (SpriteRenderer))]
public class Player_Animator : MonoBehaviour {
	
	SpriteRenderer image;
	
	public Sprite playerStanding;
	public Sprite playerDashLeft;
	public Sprite playerDashRight;
	public Sprite playerDie;
	
	// Use this for initialization
	void Start () {
		image=gameObject.GetComponent<SpriteRenderer>();
		image.sprite=playerStanding;
	}
	
	public void Play(string state){
		if(!StaticVariables.PAUSED){
			switch(state){
				case "stand":
					image.sprite=playerStanding;
					break;
				case "left":
					image.sprite=playerDashLeft;
					break;
				case "right":
					image.sprite=playerDashRight;
					break;
				case "die":
					image.sprite=playerDie;
					Quaternion q=Quaternion.Euler(new Vector3(270,0,0));
					Vector3 pos=new Vector3(transform.position.x,transform.position.y-.4f,-3);
					TrashMan.spawn("BloodFountain",pos,q);
					break;
			}
		}
	}
	
	public void Restart(){
		image.sprite=playerStanding;
	}
}
