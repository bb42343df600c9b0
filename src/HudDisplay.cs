/*
 * Refreshes the score and match clock labels ten times a second from the match scene singleton. It
 * scales elapsed time so each half reads as 45 minutes. Start must cache the Text components
 * before Update writes to them. ShowTeamName writes only when both team label objects are
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudDisplay : MonoBehaviour
{
	public GameObject goLblScore = null;
	public GameObject goLblTime = null;
	public GameObject goLblTeam1 = null;
	public GameObject goLblTeam2 = null;
	
	private Text txtTime = null;
	private Text txtScore = null;
	
	private float mCountTimeUpdate = 0.0f;
	
	// Use this for initialization
	void Start ()
	{		
		this.txtScore = goLblScore.GetComponent<Text>();
		this.txtTime = goLblTime.GetComponent<Text>();	
	}
	
	public void ShowTeamName(string teamName1, string teamName2)
	{	
		if(goLblTeam1 != null && goLblTeam2 != null)
		{
			Text txt1 = goLblTeam1.GetComponent<Text>();
			Text txt2 = goLblTeam2.GetComponent<Text>();
			txt1.text = teamName1;
			txt2.text = teamName2;
		}
	}	
	
	void Update ()
	{				
		MatchSceneScript matchScene = MatchSceneScript.Instance;
		// Nothing updates until both the scene instance and its score exist.
		if (matchScene == null)
			return;
		
		MatchScore matchScore = matchScene.mMatchScore;
		if (matchScore == null)
			return;
			
		// Update 10 times in a second	
		mCountTimeUpdate += Time.deltaTime;	
		if (this.mCountTimeUpdate < 0.1f)
			return;
		mCountTimeUpdate = 0.0f;	
		
		// Update score	
		if (this.goLblScore != null)
		{		
			string strScore = matchScore.mGoal1 + " - " + matchScore.mGoal2;
			this.txtScore.text = strScore;		
		}
		
		// Update time
		if (this.goLblTime != null)
		{
			// Count time		
			float countTime = matchScene.mMatchCountTime;
			
			// Each half lasts mMatchTimeInMin / 2 counted units. For example, with 6 a half is 3
			// and rateTime is 3/45, so a count of 2 shows as 30 seconds, 00:30.
			float totalTime = matchScene.mMatchTimeInMin / 2f;
			float totalTimeShow = 45.0f;
			
			float rateTime = totalTime / totalTimeShow;
			
			int countTimeShow = (int)(countTime / rateTime);
			
			int mins = countTimeShow / 60;
			int secs = countTimeShow % 60;
			
			// In the second half the clock never shows less than 45:00.
			if(!matchScene.mFirstHalf)
			{
				if(mins < 45)
				{
					mins = 45;
					secs = 0;	
				}
			}
			
			string strMin = mins + string.Empty;
			string strSec = secs + string.Empty;		
			// Each part is zero-padded to two digits, so 5 minutes 7 seconds shows as 05:07.
			if (mins < 10)
				strMin = "0" + strMin;		
			if (secs < 10)
				strSec = "0" + strSec;
			
				
			string strTime = strMin + ":" + strSec;
			txtTime.text = strTime;		
		}
	}
}
