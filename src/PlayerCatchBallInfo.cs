/*
 * Records which player tries to catch the ball, the catch type, and whether that player won it.
 */
using UnityEngine;

public class PlayerCatchBallInfo
{
	public bool mWinTheBall = false;
	public int mPlayerId = -1;
	public int mCatchType = -1;
	
	public PlayerCatchBallInfo(int playerId, int catchType)
	{		
		this.mPlayerId = playerId;
		this.mCatchType = catchType;
	}
}
