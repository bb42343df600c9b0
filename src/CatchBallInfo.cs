/*
 * Holds the plan for a player meeting a ball in the air or on the ground. It names the action, the
 * point to run to, where the ball then goes, the facing and a wait time. It also keeps an integer
 * sub-state built from the four PLAYER_ constants.
 */
using UnityEngine;

public class CatchBallInfo
{	
	public const int PLAYER_RUN_TO_ACTION_POINT = 1;
	public const int PLAYER_WAIT_FOR_ACTION = 2;
	public const int PLAYER_ON_ACTION_ANIMATION = 3;
	public const int PLAYER_ACTION_DONE = 4;

	public const int ACTION_HEADER = 1;
	public const int ACTION_HIGH_STOP = 2;
	public const int ACTION_CHEST_STOP = 3;
	public const int ACTION_LOW_STOP = 4;
	public const int ACTION_SLIDE_BALL = 5;
	public const int ACTION_BICYCLE_KICK = 6;	
	public const int ACTION_TYPE_GOALKEEPER_RECEIVE_AIR_BALL = 7;
	
	public int mActionType = ACTION_HEADER;
	public GameDirection mDirection = GameDirection.Left;
	public float mCountTimeWait = 0;
	/// <summary>
	/// Starts at Utils.VECTOR2_NULL until the constructor sets it.
	/// </summary>
	public Vector2 mPointRunTo = Utils.VECTOR2_NULL;
	public float mTimeWait = 0.1f;	
	public Vector2 mBallPointTo = Vector2.zero;
	public int playerSubState = PLAYER_RUN_TO_ACTION_POINT;
	/// <summary>
	/// Defaults to true; the constructor never sets it, so callers change it directly.
	/// </summary>
	public bool mAffectByAirCompete = true;
	
	public CatchBallInfo(int actionType, Vector2 pointRunTo, Vector2 pointBallTo, float timeWait = 0.1f, GameDirection direction = GameDirection.Left)
	{
		this.mActionType = actionType;
		this.mPointRunTo = pointRunTo;		
		this.mBallPointTo = pointBallTo;		
		this.mTimeWait = timeWait;
		this.mDirection = direction;
		// Every new plan starts in the run sub-state, whatever object it replaces.
		this.playerSubState = PLAYER_RUN_TO_ACTION_POINT;
	}
}
