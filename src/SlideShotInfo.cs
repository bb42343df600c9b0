/*
 * Plan for a slide shot: the run point, the ball's target, the wait time and the facing. It keeps
 * a four-step state that the constructor resets to running to the slide point.
 */
using UnityEngine;

public class SlideShotInfo
{
	public const int PLAYER_RUN_TO_SLIDE_POINT = 1;
	public const int PLAYER_WAIT_TO_SLIDE = 2;
	public const int PLAYER_ON_ANI_SLIDE = 3;
	public const int PLAYER_SLIDE_DONE = 4;
	
	public GameDirection mDirection = GameDirection.Left;
	/// <summary>
	/// Starts at 0 and is not set by the constructor.
	/// </summary>
	public float mCountTimeWait = 0;
	public Vector2 mPointRunTo = Utils.VECTOR2_NULL;
	public float mTimeWait = 0.1f;	
	public Vector2 mBallPointTo = Vector2.zero;
	public int playerSlideState = PLAYER_RUN_TO_SLIDE_POINT;
	
	public SlideShotInfo(Vector2 pointRunTo, Vector2 pointBallTo, float timeWait, GameDirection direction)
	{		
		this.mPointRunTo = pointRunTo;		
		this.mBallPointTo = pointBallTo;		
		this.mTimeWait = timeWait;
		this.mDirection = direction;
		this.playerSlideState = PLAYER_RUN_TO_SLIDE_POINT;
	}
}
