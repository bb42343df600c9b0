/*
 * Sends the ball at a constant speed in a straight line from its current position to the target,
 * with a following particle effect chosen by the element type. The constructor computes the speed
 * and direction once. UpdateShot steps the ball and its shadow each frame from the last stored
 * position, CheckGoalShot turns the distance to the keeper's line into a time, and Done stops the
 * effect.
 */
using UnityEngine;

public class ElementShot : BaseSpecialShot
{
	public Vector2 mPointTo;
	public Vector2 mPointFrom;

	private float mSpeedBall = 1f;
	private BallScript mBs;
	private Transform mShadowTransform;
	private float mSin;
	private float mCos;
	private GameObject mGoEffect;
	private Vector2 mLastPosBall;

	public ElementShot(Vector2 pointTo, ElementShotType type)
	{
		mPointTo = pointTo;
		
		mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		mShadowTransform = mBs.goBallShadow.transform;
		
		mPointFrom = mBs.GetBallPosition();
		float distance = Vector2.Distance(mPointFrom, mPointTo);
		float tt = Utils.GetTimeToShoot(distance);
		tt *= 1f;
		// The speed covers the whole distance in the base shot time; e.g. a distance of 6 over 0.5
		// gives 12.
		mSpeedBall = distance / tt;
		
		mLastPosBall = mPointFrom;
		
		Vector2 vectorTo = pointTo - mPointFrom;

		float alpha = Mathf.Atan2(vectorTo.y, vectorTo.x);
		
		mCos = Mathf.Cos(alpha);
		mSin = Mathf.Sin(alpha);

		string folderPath = "Prefabs/ShotEffect/";
		string file = string.Empty;
		// Each element maps to one prefab name, used both as the pool key and, joined with the
		// folder, as the load path when the pool has no copy.
		switch (type)
		{
		case ElementShotType.FIRE:
			file = "ParticleFireShot";
			break;
		case ElementShotType.ICE:
			file += "ParticleIce";
			break;
		case ElementShotType.LIGHT:
			file = "ParticleLightRaise";
			break;
		case ElementShotType.LIGHTNING:
			file = "ParticleLightning";
			break;
		case ElementShotType.POISON:
			file = "ParticlePoison";
			break;
		}

		mGoEffect = GameObjectPool.instance.GetObjectForType(file);
		if (mGoEffect == null)
		{
			mGoEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject(folderPath + file);
		}
		mGoEffect.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
		mGoEffect.transform.localPosition = mBs.GetBallPosition();
		mGoEffect.GetComponent<MasterFollower>().SetMaster(mBs.gameObject);
		mGoEffect.GetComponent<ShootEffectController>().Reset();
	}

	public override void Done ()
	{
		base.Done ();

		if (mGoEffect != null){
			mGoEffect.GetComponent<ShootEffectController>().StopAllParticles();
			mGoEffect.GetComponent<MasterFollower>().StopFollow();
		}
	}

	public override void UpdateShot (float deltaTime)
	{
		// Move to target
		float distanceMove = mSpeedBall * deltaTime;
		float intervalX = mCos * distanceMove;
		float intervalY = mSin * distanceMove;
		// Each step starts from the shot's own stored position, so the path stays on the line
		// fixed in the constructor.
		Vector2 nextPosition = mLastPosBall + new Vector2(intervalX, intervalY);
		mBs.SetBallPosition(nextPosition);
		mBs.onAir = true;

		mLastPosBall = nextPosition;

		// The shadow sits a fixed 0.5 below the ball.
		mShadowTransform.transform.localPosition = nextPosition + new Vector2(0f, -0.5f);
	}

	public override GkFlyToBallInfo CheckGoalShot (GoalKeeperScript gs, Vector2 pointGkTop, Vector2 pointGkBottom)
	{
		Vector2 gkCurrentPosition = gs.GetCurrentPosition();
		
		LineEquation gkLine = new LineEquation(pointGkTop, pointGkBottom);
		
		// b places a line parallel to the keeper's line through the keeper's current position, in
		// the form y = a*x + b.
		float b = gkCurrentPosition.y - (gkLine.a * gkCurrentPosition.x);
		LineEquation moveLine = new LineEquation(gkLine.a, b);
		
		LineEquation ballLine = new LineEquation(mPointFrom, mPointTo);
		
		Vector2 intersectPoint = moveLine.GetIntersectionPoint(ballLine);
		
		// Only a crossing between the keeper's top and bottom points produces a dive; otherwise
		// the method returns null.
		bool isInDefency = Utils.IsPointBettween2PointOfLine(intersectPoint, pointGkTop, pointGkBottom);

        Debug.Log("------------- Gk Check Special Shoot ok : " + isInDefency);
		if (isInDefency)
		{
			float distanceReachGoal = Vector2.Distance(intersectPoint, mPointFrom);

			// At constant speed the time is distance over speed; e.g. a crossing 4.5 from the
			// start at speed 12 gives 0.375.
			float timeFly = distanceReachGoal / mSpeedBall;

			GkFlyToBallInfo info = CalculateFlyToBallInfo(gs, timeFly, intersectPoint);
            Debug.Log("--------- FOUND fly info");

			return info;			
		}

		Debug.Log("--------- NULL fly info");
		return null;
	}
}
