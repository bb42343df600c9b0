/*
 * Describes a stoppage by its kind, the ball's spot and the side involved. The constructor picks
 * two wait times from the kind. Two player objects, for the pass and the receive, start null.
 */
using UnityEngine;

public class BallOutFieldStatus
{
	public BallOutFieldType mType;
	public Vector2 mBallPos;
	public GameSide mSide;	
	public float mTimeWait1 = 3.0f;
	public float mTimeWait2 = 3.0f;
	public GameObject mGoPlayerPass = null;
	public GameObject mGoPlayerReceive = null;
	
	public BallOutFieldStatus(BallOutFieldType type, Vector2 ballPos, GameSide side)
	{
		mType = type;
		mBallPos = ballPos;
		mSide = side;
		
		// Both waits default to 3 s. For example, GOAL_KICK gets 4.5 s then 2 s, and any kind not
		// listed below keeps 3 s and 3 s.
		if (type == BallOutFieldType.KICK_OFF)
		{
			mTimeWait1 = 4.0f;
			mTimeWait2 = 2.0f;
		}
		else if (type == BallOutFieldType.GOAL_KICK)
		{
			mTimeWait1 = 4.5f;
			mTimeWait2 = 2.0f;
		}	
		else if (type == BallOutFieldType.GOAL_CHEERING)
		{
			mTimeWait1 = 0.0f;
			mTimeWait2 = 8.0f;		
		}
		else if (type == BallOutFieldType.HALF_TIME)
		{
			mTimeWait1 = 2.0f;
			mTimeWait2 = 0.0f;		
		}
		else if (type == BallOutFieldType.END_MATCH)
		{
			mTimeWait1 = 1.0f;
			mTimeWait2 = 1.0f;		
		}
		else if (type == BallOutFieldType.CORNER_KICK || type == BallOutFieldType.THROW_IN)
		{
			mTimeWait1 = 2.0f;
			mTimeWait2 = 1.0f;		
		}
	}
}
