/*
 * Keeps the best score and total play time in PlayerPrefs, and sets a PlayerPrefs flag for each
 * achievement threshold a finished run reaches. Play time counts up every frame but is only
 * written back when Check runs. A newly set kill, combo, score or shuriken flag clears home, so
 * Update eases image from startPos toward endPos. WaitAndMoveBack then restores home after three
 * seconds. Awake publishes the component through the static instance.
 */
using UnityEngine;
using System.Collections;

public class AchievementManager : MonoBehaviour {
	
	public Transform image;
/// <summary>
/// When false, Check only updates highscore; play time is not saved and no flag is set.
/// </summary>
public static bool PLAYSERVICE=true;	
public static AchievementManager instance;
	
	/// <summary>
	/// Check compares this with "shuriken"; while shurikenKill is unset, any other value is reset
	/// to "none" there.
	/// </summary>
	public string firstKill="none";
	
	public int highscore=0;
	private float playtime=0;
	
	Vector3 startPos=new Vector3(0,8,-12);
	Vector3 endPos=new Vector3(0,4.3f,-12);
	bool home=true;
	
	void Awake(){
		instance=this;
	}
	void Start(){
		playtime=PlayerPrefs.GetFloat("playtime");
		highscore=PlayerPrefs.GetInt("highscore");
	}
	
	void Update(){
		// 60*60*3 = 10800 s is the last time threshold, so counting stops once it is reached.
		if(playtime<60*60*3){			
			playtime+=Time.deltaTime;
		}
		
		// A Lerp factor of 5*deltaTime closes about 8% of the remaining gap per frame at 60 fps.
		image.position=Vector3.Lerp(image.position,(home)?startPos:endPos,5*Time.deltaTime);
	}
	
	public void Check(int score, int combo, int kills){
		if(score>highscore){
			highscore=score;
			PlayerPrefs.SetInt("highscore",score);
		}
		
		//Achievements		
		if(PLAYSERVICE){
		 	PlayerPrefs.SetFloat("playtime",playtime);
			// The time flags form an else-if chain, so a call checks only the first unset one. For
			// example, at 2.5 h with no flags set, a call sets timeOne only.
			if(PlayerPrefs.GetInt("timeOne")==0){
				if(playtime>=60*60){
					PlayerPrefs.SetInt("timeOne",1);
				}
			}
			else if(PlayerPrefs.GetInt("timeTwo")==0){
				if(playtime>=60*60*2){
					PlayerPrefs.SetInt("timeTwo",1);
				}
			}
			else if(PlayerPrefs.GetInt("timeThree")==0){
				if(playtime>=60*60*3){
					PlayerPrefs.SetInt("timeThree",1);
				}
			}
			// The kill, combo and score flags are checked independently, so kills 80 sets both
			// killTwentyFive and killSeventyFive in one call.
			if(PlayerPrefs.GetInt("killTwentyFive")==0){
				if(kills >= 25){
					PlayerPrefs.SetInt("killTwentyFive",1);
					home=false;
				}
			}
			if(PlayerPrefs.GetInt("killSeventyFive")==0){
				if(kills >= 75){
					PlayerPrefs.SetInt("killSeventyFive",1);
					home=false;
				}
			}
			if(PlayerPrefs.GetInt("killHundredFifty")==0){
				if(kills >= 150){
					PlayerPrefs.SetInt("killHundredFifty",1);
					home=false;
				}
			}
			
			if(PlayerPrefs.GetInt("comboThree")==0){
				if(combo >= 3){
					PlayerPrefs.SetInt("comboThree",1);
					home=false;
				}
			}
			if(PlayerPrefs.GetInt("comboTen")==0){
				if(combo >= 10){
					PlayerPrefs.SetInt("comboTen",1);
					home=false;
				}
			}
			if(PlayerPrefs.GetInt("comboTwentyFive")==0){
				if(combo >= 25){
					PlayerPrefs.SetInt("comboTwentyFive",1);
					home=false;
				}
			}
			if(PlayerPrefs.GetInt("overNineThousand")==0){
				// The test is strict, so a score of exactly 9000 does not count.
				if(score >9000){
					PlayerPrefs.SetInt("overNineThousand",1);
					home=false;
				}
			}
			
			if(PlayerPrefs.GetInt("shurikenKill")==0){
				if(firstKill=="shuriken"){
					PlayerPrefs.SetInt("shurikenKill",1);
					home=false;
				}
				else{
					firstKill="none";
				}
			}
			
			Debug.Log("YEAH: "+home);
			if(!home)
				StartCoroutine("WaitAndMoveBack");
		}
	}

	/// <summary>
	/// Time flags never clear home, so only the other flags trigger the slide that this undoes.
	/// </summary>
	IEnumerator WaitAndMoveBack(){
		yield return new WaitForSeconds(3);
		home=true;
   }
}
