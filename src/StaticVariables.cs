/*
 * Global pause, player-vulnerability and sound flags; Restart resets the first two and leaves
 * PLAYSOUND unchanged.
 */
using UnityEngine;

public class StaticVariables : MonoBehaviour {
	
	public static bool PAUSED=false;
	
	public static bool CANDIE=true;
	
	public static bool PLAYSOUND=true;
	
	void Start(){
		Restart();
	}
	
	public static void Restart(){
		PAUSED=false;
		CANDIE=true;
	}
}
