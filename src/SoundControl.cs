/*
 * Plays one of three clips by name as a one-shot on sourceAudio through the static instance;
 * nothing plays when PLAYSOUND is false or the name is unknown.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour {
	
	public AudioClip playerSlice;
	public AudioClip smokePoof;
	public AudioClip die;
	
	public AudioSource sourceAudio;
	
	public static SoundControl instance;
	
	void Awake(){
		instance=this;
	}
	
	public void Play(string soundName){
		if(StaticVariables.PLAYSOUND){
			switch(soundName){
				case "poof":
					sourceAudio.PlayOneShot(smokePoof);
					break;
				case "slice":
					sourceAudio.PlayOneShot(playerSlice);
					break;
				case "die":
					sourceAudio.PlayOneShot(die);
					break;
			}
		}
	}
}
