/*
 * Carries one kick's target point, flight duration and integer type, plus a ball-flight id that
 * defaults to -1 when not given.
 */
using UnityEngine;

public class BallKickInfo
{
	public Vector2 mPointTo = Vector2.zero;	
	public float mDuration = 1.0f;
	public int mType = 1;
	public int mBallFlyId = -1;
	
	public BallKickInfo(Vector2 pointTo, float duration, int type, int ballFlyId = -1)
	{
		this.mPointTo = pointTo;
		this.mDuration = duration;		
		this.mType = type;
		this.mBallFlyId = ballFlyId;
	}
}
