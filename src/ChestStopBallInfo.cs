/*
 * Plan for a chest stop: the run point, the ball's target, the wait time and the facing. It keeps
 * a four-step sub-state that the constructor resets to running.
 */
using UnityEngine;

public class ChestStopBallInfo
{
	public const int PLAYER_RUN_TO_CHEST_STOP_POINT = 1;
	public const int PLAYER_WAIT_TO_CHEST_STOP = 2;
	public const int PLAYER_ON_ANI_CHEST_STOP = 3;
	public const int PLAYER_CHEST_STOP_DONE = 4;
	
	public GameDirection mDirection = GameDirection.Left;
	/// <summary>
	/// Starts at 0 and is not set by the constructor.
	/// </summary>
	public float mCountTimeWait = 0;
	public Vector2 mPointRunTo = Utils.VECTOR2_NULL;
	public float mTimeWait = 0.1f;	
	public Vector2 mBallPointTo = Vector2.zero;
	public int playerSubState = PLAYER_RUN_TO_CHEST_STOP_POINT;
	
	public ChestStopBallInfo(Vector2 pointRunTo, Vector2 pointBallTo, float timeWait, GameDirection direction)
	{		
		this.mPointRunTo = pointRunTo;		
		this.mBallPointTo = pointBallTo;		
		this.mTimeWait = timeWait;
		this.mDirection = direction;
		this.playerSubState = PLAYER_RUN_TO_CHEST_STOP_POINT;
	}
}
