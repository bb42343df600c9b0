/*
 * Plan for a high stop: the run point, the ball's target, the wait time and the facing, with a
 * four-step sub-state.
 */
using UnityEngine;

public class HighStopBallInfo
{
	public const int PLAYER_RUN_TO_HIGH_STOP_POINT = 1;
	public const int PLAYER_WAIT_TO_HIGH_STOP = 2;
	public const int PLAYER_ON_ANI_HIGH_STOP = 3;
	public const int PLAYER_HIGH_STOP_DONE = 4;
	
	public GameDirection mDirection = GameDirection.Left;
	public float mCountTimeWait = 0;
	public Vector2 mPointRunTo = Utils.VECTOR2_NULL;
	public float mTimeWait = 0.1f;	
	public Vector2 mBallPointTo = Vector2.zero;	
	/// <summary>
	/// The constructor does not set this, so each new object starts in the run sub-state through
	/// this initialiser alone.
	/// </summary>
	public int playerSubState = PLAYER_RUN_TO_HIGH_STOP_POINT;
	
	public HighStopBallInfo(Vector2 pointRunTo, Vector2 pointBallTo, float timeWait, GameDirection direction)
	{		
		this.mPointRunTo = pointRunTo;		
		this.mBallPointTo = pointBallTo;		
		this.mTimeWait = timeWait;
		this.mDirection = direction;
	}
}
