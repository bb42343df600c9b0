/// <summary>
/// Keeps match tallies for two teams: ids, names, goals, shots, passes and possession time, plus
/// the player's team name. AddShot, AddPass and AddPossesionTime credit whichever team id matches.
/// An unknown id changes nothing, and if both ids are equal, both teams are credited. No method
/// here changes the goal counts.
/// </summary>
public class MatchScore
{
	public int mTeamId1 = 0;
	public string mTeamName1 = string.Empty;
	public int mGoal1 = 0;
	public int mShot1 = 0;
	public int mPass1 = 0;
	public float mPossesion1 = 0.0f;
	
	public int mTeamId2 = 0;
	public string mTeamName2 = string.Empty;
	public int mGoal2 = 0;
	public int mShot2 = 0;
	public int mPass2 = 0;
	public float mPossesion2 = 0;
	
	public string mTeamNameOfPlayer = string.Empty;
	
	public MatchScore(int teamId1, string teamName1, int teamId2, string teamName2, string teamNamePlayer)
	{
		mTeamId1 = teamId1;
		mTeamId2 = teamId2;
		mTeamName1 = teamName1;
		mTeamName2 = teamName2;
		
		mGoal1 = 0;
		mGoal2 = 0;		
		mTeamNameOfPlayer = teamNamePlayer;
		
		mShot1 = 0;
		mShot2 = 0; 
		mPass1 = 0;
		mPass2 = 0;
	}
	
	public void AddShot(int teamId)
	{
		if (teamId == mTeamId1)
		{
			mShot1++;
		}
		
		if (teamId == mTeamId2)
		{
			mShot2++;
		}
	}
	
	public void AddPass(int teamId)
	{
		if (teamId == mTeamId1)
		{
			mPass1++;
		}
		
		if (teamId == mTeamId2)
		{
			mPass2++;
		}		
	}

	public void AddPossesionTime(int teamId, float time)
	{
		if (teamId == mTeamId1)
		{
			mPossesion1 += time;
		}
		
		if (teamId == mTeamId2)
		{
			mPossesion2 += time;
		}		
	}
}
