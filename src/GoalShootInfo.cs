/*
 * Describes a shot: where it crosses the goalkeeper's line, a Bezier point on that line, whether
 * it heads into goal, and the shot's height.
 */
using UnityEngine;

public class GoalShootInfo
{	
	public Vector2 mPointIntersectGoalKeeperLine = Utils.VECTOR2_NULL;
	public Vector2 mPointBezierGoalKeeperLine = Utils.VECTOR2_NULL;	
	public bool mIsGoToGoal = false;
	public float mHeightShot = 0.0f;

	public GoalShootInfo(Vector2 pointIntersectGoalKeeperLine, Vector2 pointBezierGoalKeeperLine, 
	                     bool isGoToGoal, float hShot)
	{		
		this.mPointIntersectGoalKeeperLine = pointIntersectGoalKeeperLine;
		this.mPointBezierGoalKeeperLine = pointBezierGoalKeeperLine;
		mIsGoToGoal = isGoToGoal;			
		this.mHeightShot = hShot;
	}
}
