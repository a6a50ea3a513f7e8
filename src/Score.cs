using UnityEngine;

/// <summary>
/// The score of a game. A kill is worth 100 times the combo, which starts at 1.
/// </summary>
public class Score : MonoBehaviour {
	
	public static Score instance;
	
	public int kills=0;
	public int score=0;
	public int combo=1;
	
	void Awake(){
		instance=this;
	}
	
	public void SetCombo(){
		combo++;
	}
}
