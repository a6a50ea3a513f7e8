/*
 * Fetches leaderboard rows from the dreamlo web service and displays them on text meshes, showing
 * a loading header until the top list arrives. Start saves the header's own text, launches the
 * top-list download and hides the rows. Update then waits on highScores: stage 0 fills the rows
 * and requests the saved player's entry, and stage 1 shows that entry. The coroutines and Update
 * communicate only through highScores, which is empty while no reply is waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldLB : MonoBehaviour
{
    public string dreamloWebserviceURL = "http://dreamlo.com/lb/";
    public string privateCode = string.Empty;	// fill these in with the codes Dreamlo.com gave you
    public string publicCode = string.Empty;

	[HideInInspector]
	public string highScores = string.Empty;
	public TextMesh header;
	public TextMesh yourName;
	public TextMesh yourScore;
	public TextMesh[] names;
	public TextMesh[] scores;

	private List<Scoring> scoreList;
	private int stage;
	/// <summary>
	/// Header text as set in the scene, put back once the top list arrives.
	/// </summary>
	private string headerText;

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
		headerText = header.text;
		highScores = string.Empty;
		LoadTopScores();
		// Unlike the lookup fallback used elsewhere, every mesh here must be assigned in the
		// inspector.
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
				// Each entry overwrites the same two meshes, so the last, lowest-scoring entry is
				// the one shown.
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
				// Replaces the Loading.. text written on earlier frames.
				header.text = headerText;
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
					// Because the coroutine clears highScores before its first yield, stage 1
					// cannot mistake the top list for the player's reply.
					LoadSinglePlayer(s);
				}
				else
				{
					// Without a saved name, stage 1 never receives text and shows nothing.
					highScores = string.Empty;
				}
			}
			else
			{
				// Set every frame until the top list arrives.
				header.text = "Loading..";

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
		yield return www;
		highScores = www.text; // html text from webpage, scores are loaded as "information" though
	} // GetScores
    
	// download single player highscore
	IEnumerator GetSingleScore(string playerName)
	{
		highScores = string.Empty;
		// The name is URL-escaped so spaces and symbols survive the request path.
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
		// Highest score first: scores 3, 9, 6 sort to 9, 6, 3.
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
            // Fields are name, score, seconds, text and date; a row such as Ann|40 leaves seconds
            // 0 and the text fields empty.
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
		// Splitting on newlines with empty entries removed yields one string per leaderboard row.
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
		// A failed parse leaves 0, so bad numbers count as zero rather than throwing.
		int.TryParse(s, out score);
		return score;
	}
} // class
