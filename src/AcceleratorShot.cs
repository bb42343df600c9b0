/*
 * Drives the ball in a straight line from its current position to a target, with a speed that
 * grows every frame so the shot starts slow and then speeds up. The constructor records the start
 * point, derives the start speed and the acceleration, and attaches a particle effect that follows
 * the ball. UpdateShot then advances the ball and its shadow each frame. CheckGoalShot uses the
 * same motion model to predict when the ball crosses the keeper's line, and Done stops the effect.
 */
using UnityEngine;

public class AcceleratorShot : BaseSpecialShot
{
	public Vector2 mPointTo;
	public Vector2 mPointFrom;

	private float mSpeedBall = 1f;
	private float mSpeedInit = 0f;
	private float mAcclerator = 1f;
	private float mCountTime = 1f;
	private BallScript mBs;
	private Transform mShadowTransform;
	private float mSin;
	private float mCos;
	private GameObject mGoEffect;
	private Vector2 mLastPosBall;

	public AcceleratorShot(Vector2 pointTo)
	{
		mPointTo = pointTo;
		
		mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		mShadowTransform = mBs.goBallShadow.transform;
		
		mPointFrom = mBs.GetBallPosition();
		float distance = Vector2.Distance(mPointFrom, mPointTo);
		float tt = Utils.GetTimeToShoot(distance);
		// The base shot time is stretched twenty-fold so the start speed is low; e.g. distance 6
		// with a base time of 0.5 gives tt 10 and a start speed of 0.6.
		tt *= 20f;
		mSpeedBall = distance / tt;
		
		mSpeedInit = mSpeedBall;
		// Acceleration is ten times the start speed, which is 6 per second per second in the
		// example above; CheckGoalShot divides by it.
		mAcclerator = mSpeedBall * 10f;
		
		mLastPosBall = mPointFrom;
		
		Vector2 vectorTo = pointTo - mPointFrom;
		
		// Only the sine and cosine of the direction are kept; each frame's step scales them by the
		// current speed.
		float alpha = Mathf.Atan2(vectorTo.y, vectorTo.x);
		
		mCos = Mathf.Cos(alpha);
		mSin = Mathf.Sin(alpha);
		
		mGoEffect = GameObjectPool.instance.GetObjectForType("ParticlePoison");
		if (mGoEffect == null)
		{
			mGoEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject("Prefabs/ShotEffect/ParticlePoison");
		}
		// The effect is parented to the pitch object without keeping its world position, so the
		// localPosition set below is in the same space as the ball position.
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
		mSpeedBall += deltaTime * mAcclerator;
		// Speed is raised before the step is taken, so even the first frame moves faster than the
		// start speed.
		float distanceMove = mSpeedBall * deltaTime;
		float intervalX = mCos * distanceMove;
		float intervalY = mSin * distanceMove;
		Vector2 nextPosition = mLastPosBall + new Vector2(intervalX, intervalY);
		mBs.SetBallPosition(nextPosition);
		mBs.onAir = true;

		mLastPosBall = nextPosition;
		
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
		
		bool isInDefency = Utils.IsPointBettween2PointOfLine(intersectPoint, pointGkTop, pointGkBottom);

        Debug.Log("------------- Gk Check Special Shoot ok : " + isInDefency);
		if (isInDefency)
		{
			float distanceReachGoal = Vector2.Distance(intersectPoint, mPointFrom);

			// S = (v^2 - v0^2) / 2a
			float resultSpeed = Mathf.Sqrt((2 * mAcclerator * distanceReachGoal + mSpeedInit * mSpeedInit));
			float resultT = (resultSpeed - mSpeedInit) / mAcclerator;

			Debug.Log("---- Time tttt :" + resultT);

			GkFlyToBallInfo info = CalculateFlyToBallInfo(gs, resultT, intersectPoint);
            Debug.Log("--------- FOUND fly info");
				
			return info;			
		}

		Debug.Log("--------- NULL fly info");
		return null;
	}
}
