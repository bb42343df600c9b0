/*
 * Holds the point a player runs to for a low stop and the point the ball is then sent to.
 */
using UnityEngine;

public class LowStopBallInfo
{		
	public Vector2 mPosRunTo = Vector2.zero;
	public Vector2 mBallPointTo = Vector2.zero;	
	
	public LowStopBallInfo(Vector2 posRunTo, Vector2 pointBallTo)
	{		
		this.mPosRunTo = posRunTo;
		this.mBallPointTo = pointBallTo;
	}
}
