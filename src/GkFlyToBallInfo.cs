/*
 * Plan for a goalkeeper dive: where and when the ball reaches goal, a wait before moving, whether
 * to fly up, and a fall-down point. Its sub-state starts at STATE_WAIT.
 */
using UnityEngine;

public class GkFlyToBallInfo
{			
	public float mTimeReachGoal;
	public float mTimeWait;
	public bool mFlyUp;
	/// <summary>
	/// mProcessed, mCountTimeWait and mPointFallDown are not set by the constructor.
	/// </summary>
	public bool mProcessed = false;
	public float mCountTimeWait = 0.0f;
	public Vector2 mPointBallReachGoal = Vector2.zero;
	public Vector2 mPointFallDown = Vector2.zero;
	public int mSubState = STATE_WAIT;
	
	public GkFlyToBallInfo(Vector2 pointBallReachGoal, float timeReachGoal, float timeWait, bool flyUp)
	{				
		mPointBallReachGoal = pointBallReachGoal;
		mTimeReachGoal = timeReachGoal;
		mTimeWait = timeWait;
		mFlyUp = flyUp;
	}
	
	public const int STATE_WAIT = 1;
	public const int STATE_FLY_TO = 2;
	public const int STATE_FALL_DOWN = 3;
	public const int STATE_STAND_UP = 4;
}
