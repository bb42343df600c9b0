/*
 * Remembers the latest dribble choice for a player and how long that same choice has been
 * repeated. Each decision lasts one 0.2 s interval of UpdateTime calls, after which isExpired
 * turns true. A Decide call clears the expiry.
 */
using UnityEngine;

public class DribbleDecision
{
	public const int DRIBBLE_RUN_FORWARD = 1;
	public const int DRIBBLE_GET_OVER_OPPONENT = 2;
	public const int DRIBBLE_RUN_BACKWARD = 3;
	
	private const float TIME_INTERVAL = 0.2f;
	private float mCountTime = 0.0f;
	
	public int mPlayerId = -1;
	public int mDecisionId = -1;	
	
	public float mTotalTime = 0.0f;
	public bool isExpired = false;
	
	public DribbleDecision()
	{
		this.mDecisionId = -1;
		this.mCountTime = 0.0f;
		this.mTotalTime = 0.0f;
	}
	
	// Make a finalize decision If running forward or running backward
	public bool HasMakeDecision()
	{
		if (mDecisionId == DRIBBLE_RUN_FORWARD || 
			mDecisionId == DRIBBLE_GET_OVER_OPPONENT ||
			mDecisionId == DRIBBLE_RUN_BACKWARD)
		{
			return true;
		}
		else
		{
			return false;	
		}
	}
	
	public void DecideRunForward(int playerId)
	{
		// The same player repeating the same choice adds one 0.2 s interval. For example, three
		// forward decisions in a row for player 5 give 0, then 0.2, then 0.4. A change of player
		// or choice resets the total to 0.
		if (mPlayerId == playerId && mDecisionId == DRIBBLE_RUN_FORWARD)
		{
			this.mTotalTime += TIME_INTERVAL;	
		}
		else
		{
			this.mTotalTime = 0;	
		}
		
		this.mPlayerId = playerId;
		this.mDecisionId = DRIBBLE_RUN_FORWARD;
		// Restarting the count clears expiry, so the new decision lasts another full interval.
		this.mCountTime = 0.0f;
		this.isExpired = false;	
	}
	
	public void DecideRunBackward(int playerId)
	{
		if (mPlayerId == playerId && mDecisionId == DRIBBLE_RUN_BACKWARD)
		{
			this.mTotalTime += TIME_INTERVAL;	
		}
		else
		{
			this.mTotalTime = 0;	
		}
		
		this.mPlayerId = playerId;
		this.mDecisionId = DRIBBLE_RUN_BACKWARD;
		this.mCountTime = 0.0f;
		this.isExpired = false;	
	}
	
	public void UpdateTime(float deltaTime)
	{
		this.mCountTime += deltaTime;
		// The test is strictly greater, so expiry comes on the first update past 0.2 s. mCountTime
		// keeps growing until a Decide call zeroes it.
		if (this.mCountTime > DribbleDecision.TIME_INTERVAL)
		{
			this.isExpired = true;	
		}
	}
}
