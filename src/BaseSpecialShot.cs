/*
 * Base for the special shots. It holds the done flag, requires a per-frame UpdateShot and a keeper
 * check, and provides CalculateFlyToBallInfo, which turns a predicted crossing point and time into
 * where and when the keeper dives.
 */
using UnityEngine;

public abstract class BaseSpecialShot {

	private const float distanceFlyMin = 0.78f;
	private const float distanceFlyMax = 2.6f;
	public bool mDone;

	public abstract void UpdateShot(float deltaTime);
	public abstract GkFlyToBallInfo CheckGoalShot(GoalKeeperScript gs, Vector2 pointGk1, Vector2 pointGk2);
	
	public virtual void Done()
	{
		mDone = true;
	}

	protected GkFlyToBallInfo CalculateFlyToBallInfo(GoalKeeperScript gs, float timeReachGoal, Vector2 pointBallReachGoal)
	{
		Vector2 gkCurrentPos = gs.GetCurrentPosition();
		bool isUp = false;

		if (pointBallReachGoal.y > gkCurrentPos.y)
		{
			isUp = true;
		}

		float distanceToGo = Vector2.Distance(pointBallReachGoal, gkCurrentPos);
		float tFlyToOutWard = distanceToGo / gs.mFlySpeed;

		// The wait time is the arrival time minus the keeper's flight time, and it is negative
		// when the keeper cannot get there in time.
		float tToWaitBall = timeReachGoal - tFlyToOutWard;

		float distanceFix = 0.26f;

		// calculate
		Vector2 vFlyToBall = pointBallReachGoal - gkCurrentPos;
		Vector2 vFlyToBallNormalize = new Vector2 (vFlyToBall.x / distanceToGo, vFlyToBall.y / distanceToGo);
		// The dive length is the distance plus 0.26, clamped to 0.78..2.6; e.g. 0.4 gives 0.78, 1
		// gives 1.26 and 3 gives 2.6.
		float distanceGk = distanceToGo + distanceFix;

		float distanceFlyReal = 0f;
		if (distanceGk < distanceFlyMin)
		{
			distanceFlyReal = distanceFlyMin;
		}else if (distanceGk > distanceFlyMax){
			
			distanceFlyReal = distanceFlyMax;
		}else{
		
			distanceFlyReal = distanceGk;
		}

		Vector2 pointFlyTo = gkCurrentPos + new Vector2(vFlyToBallNormalize.x * distanceFlyReal, vFlyToBallNormalize.y * distanceFlyReal);

		return new GkFlyToBallInfo(pointFlyTo, timeReachGoal, tToWaitBall, isUp);	
	}
}
