/*
 * Downloads leaderboard rows from the dreamlo web service and shows them on text meshes: first the
 * top list, then the saved player's own entry. Each download coroutine clears highScores before
 * its request and stores the reply text when it finishes. Update polls that shared string as a
 * stage machine. Every reply is turned into sorted Scoring values by ToStringArray, then
 * ToScoreArray, then ToListHighToLow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Leaderboards : MonoBehaviour
{
    public string dreamloWebserviceURL = "http://dreamlo.com/lb/";
    public string privateCode = string.Empty;	// fill these in with the codes Dreamlo.com gave you
    public string publicCode = string.Empty;

	[HideInInspector]
	public string highScores = string.Empty;
	public TextMesh yourName;
	public TextMesh yourScore;
	public TextMesh[] names;
	public TextMesh[] scores;

	private List<Scoring> scoreList;
	/// <summary>
	/// Zero waits for the top list, one waits for the player's own entry, and two shows nothing
	/// further.
	/// </summary>
	private int stage;

	public struct Scoring
	{
		public string playerName;
		public int score;
		public int seconds;
		public string shortText;
		public string dateString;
	}

	// Use this for initialization
	void Start ()
	{
		highScores = string.Empty;
		LoadTopScores();
		// Without an inspector reference, looks up scene objects named _yourname and _yourscore.
		if (yourName == null)
		{
			yourName = GameObject.Find("_yourname").GetComponent<TextMesh>();
		}
		if (yourScore == null)
		{
			yourScore = GameObject.Find("_yourscore").GetComponent<TextMesh>();
		}
		yourName.GetComponent<Renderer>().enabled = false;
		yourScore.GetComponent<Renderer>().enabled = false;
		for (int i = 0; i < names.Length; i++)
		{
			names[i].GetComponent<Renderer>().enabled = false;
			scores[i].GetComponent<Renderer>().enabled = false;
		}
	}

	void Update ()
	{
		if (stage == 1)
		{
			if (highScores != string.Empty)
			{
				scoreList = ToListHighToLow();
				// Each entry overwrites the same two meshes, so the last entry in the sorted list
				// is the one left showing.
				foreach (var v in scoreList)
				{
					yourName.text = v.playerName;
					yourName.GetComponent<Renderer>().enabled = true;
					yourScore.text = v.score.ToString();
					yourScore.GetComponent<Renderer>().enabled = true;
				}
				stage++;
			}
		}
		else if (stage == 0)
		{
			if (highScores != string.Empty)
			{
				scoreList = ToListHighToLow();
				
				int cnt = 0;
				foreach (var v in scoreList)
				{
					names[cnt].text = v.playerName;
					names[cnt].GetComponent<Renderer>().enabled = true;
					scores[cnt].text = v.score.ToString();
					scores[cnt].GetComponent<Renderer>().enabled = true;
					cnt++;
				}
				stage++;
				string s = PlayerPrefs.GetString("playerName");
				if (s != string.Empty && s != "Name") // filled in name ?
				{
					// The coroutine runs up to its first yield inside this call, so highScores is
					// cleared at once and stage 1 waits for the new reply instead of reusing the
					// top list.
					LoadSinglePlayer(s);
				}
				else
				{
					// With no saved name, clearing the text leaves stage 1 waiting with nothing to
					// show.
					highScores = string.Empty;
				}
			}
			else
			{
				yourName.GetComponent<Renderer>().enabled = false;
				yourName.GetComponent<Renderer>().enabled = false;
			}
		}

	}

	// download highscores
	IEnumerator GetScoresTop()
	{
		highScores = string.Empty;
		// get top 10 scores
		WWW www = new WWW(dreamloWebserviceURL + publicCode + "/pipe/10");
		// Suspends the coroutine until the request finishes.
		yield return www;
		highScores = www.text; // html text from webpage, scores are loaded as "information" though
	} // GetScores
    
	// download single player highscore
	IEnumerator GetSingleScore(string playerName)
	{
		highScores = string.Empty;
		WWW www = new WWW(dreamloWebserviceURL + publicCode + "/pipe-get/" + WWW.EscapeURL(playerName)); // search playername in cloud
		yield return www;
		highScores = www.text;
	} 

	// Public function to load a single player's score from everywhere
	public void LoadSinglePlayer(string playerName)
	{
	    StartCoroutine(GetSingleScore(playerName));
	}

	public void LoadTopScores()
	{
		StartCoroutine(GetScoresTop());
	}

	// convert from string array to high scoring struct list
	public List<Scoring> ToListHighToLow()
	{
		Scoring[] scores = ToScoreArray();
		if (scores == null)
		{
			return new List<Scoring>();
		}
		List<Scoring> temp = new List<Scoring>(scores);
		// Comparing y to x sorts the highest score first; scores 5, 12, 8 become 12, 8, 5.
		temp.Sort(delegate(Scoring x, Scoring y) { return y.score.CompareTo(x.score); });
		return temp;
	}

    // Convert from dreamlo raw string to Scoring[] array
    public Scoring[] ToScoreArray()
    {
		string[] rows = ToStringArray();
		if (rows == null)
		{
			return null;
		}
        int size = rows.Length;
        if (size <= 0)
        {
            return null;
        }
        Scoring[] scores = new Scoring[size];
        for (int i = 0; i < size; i++)
        {
            // The row Bob|120|35 gives name Bob, score 120 and seconds 35, with empty text and
            // date because those fields are missing.
            string[] temp = rows[i].Split(new char[] { '|' });
            var v = new Scoring();
            v.playerName = temp[0];
            v.score = 0;
            v.seconds = 0;
            v.shortText = string.Empty;
            v.dateString = string.Empty;
            if (temp.Length > 1)
            {
                v.score = CheckInt(temp[1]);
            }
            if (temp.Length > 2)
            {
                v.seconds = CheckInt(temp[2]);
            }
            if (temp.Length > 3)
            {
                v.shortText = temp[3];
            }
            if (temp.Length > 4)
            {
                v.dateString = temp[4];
            }
            scores[i] = v;
        }
        return scores;
    } // ToScoreArray

	public string[] ToStringArray()
	{
		if (highScores == null)
		{
			return null;
		}
		if (highScores == string.Empty)
		{
			return null;
		}
		// Drops empty lines, such as the one after a trailing newline, so no blank entry is built.
		string[] rows = highScores.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		return rows;
	}

	// pipe symbols are used for output splits, so remove them from input
	private string Clean(string s)
	{
		s = s.Replace("/", string.Empty);
		s = s.Replace("|", string.Empty);
		return s;
	}

	// Make score an int to validate input
	private int CheckInt(string s)
	{
		int score = 0;
		// TryParse leaves zero on failure, so a missing or non-numeric field reads as 0.
		int.TryParse(s, out score);
		return score;
	}
} // class
