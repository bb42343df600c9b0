/*
 * Moves the ball in three phases: a straight rise to an apex above the first quarter of the shot
 * line, a fixed two-second hover there, and a faster straight drop to the target. mBallState
 * selects the phase inside UpdateShot. When the phase changes, a charging effect is spawned at the
 * apex and then a glow effect that follows the ball, each with a sound. The shadow stays on the
 * ground line from start to target, under the ball's x. CheckGoalShot adds the rise time, the
 * hover and the drop time to predict when the keeper is reached, and Done knocks the ball onward
 * and stops the glow.
 */
using UnityEngine;
using weldarel;

public class AirRipShot : BaseSpecialShot
{
	/// <summary>
	/// These are the phase values for mBallState; UpdateShot only ever moves through them in the
	/// order UP, LINGER, DOWN.
	/// </summary>
	private const int STATE_UP = 1;
	private const int STATE_LINGER = 2;
	private const int STATE_DOWN = 3;

	private const float TIME_LINGER = 2f;

	public Vector2 mPointTo;
	public Vector2 mPointFrom;

	private float mSpeedUp = 1f;
	private float mSpeedDown = 1f;
	private int mBallState = STATE_UP;
	private BallScript mBs;
	private Transform mShadowTransform;
	private float mSinUp;
	private float mCosUp;
	private float mSinDown;
    private float mCosDown;
    private Vector2 mPointUp;
	private LineEquation mLineShadow;
	private GameObject mGoEffectGlow;
	private Vector2 mLastPosBall;
	private float mCountLinger;

	public AirRipShot(Vector2 pointTo)
	{
		mPointTo = pointTo;
		
		mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		mShadowTransform = mBs.goBallShadow.transform;
		
		mPointFrom = mBs.GetBallPosition();
		float distance = Vector2.Distance(mPointFrom, mPointTo);

		Vector2 vTo = mPointTo - mPointFrom;
		Vector2 vToNormalized = vTo / distance;
		// The apex is a quarter of the way along the shot, lifted by height; e.g. a shot from
		// (0,0) to (8,0) gives pUp (2,0) and mPointUp (2,2.6).
		Vector2 pUp = (mPointFrom + vToNormalized * distance / 4f);
		float height = 2.6f;	// fixed 2.6 dont reduce power
		mPointUp = pUp + new Vector2(0f, height);

		float distanceUp = Vector2.Distance(mPointFrom, mPointUp);
		float tt = Utils.GetTimeToShoot(distanceUp);
		// The rise takes twice the base shot time for its length, and the drop below moves at
		// double the rise speed.
		tt = tt * 2f;
		mSpeedUp = distanceUp / tt;
		mSpeedDown = mSpeedUp * 2f;
		
		mLastPosBall = mPointFrom;
		
		Vector2 vUp = mPointUp - mPointFrom;
		float alphaUp = Mathf.Atan2(vUp.y, vUp.x);
		mCosUp = Mathf.Cos(alphaUp);
		mSinUp = Mathf.Sin(alphaUp);

		Vector2 vDown = mPointTo - mPointUp;
		float alphaDown = Mathf.Atan2(vDown.y, vDown.x);
		mCosDown = Mathf.Cos(alphaDown);
		mSinDown = Mathf.Sin(alphaDown);

		// Shadow
		mLineShadow = new LineEquation(mPointFrom, mPointTo);
	}

	public override void Done ()
	{
		base.Done ();

        float distance = Vector2.Distance(mPointFrom, mPointTo);
		// The ball is knocked onward along the original start-to-target direction for a third of
		// the shot length, over eight times the pass duration for that length.
		float distanceKnock = distance / 3f;
		float timeKnock = Utils.GetTimeToPass(distanceKnock).duration * 8f;

		Vector2 vTo = mPointTo - mPointFrom;
		float angle = Mathf.Atan2(vTo.y, vTo.x);
		mBs.BallBounceByForce(distanceKnock, angle, timeKnock);

		if (mGoEffectGlow != null){
			mGoEffectGlow.GetComponent<ShootEffectController>().StopAllParticles();
			mGoEffectGlow.GetComponent<MasterFollower>().StopFollow();
		}
	}

	public override void UpdateShot (float deltaTime)
	{
		// Move to target
		mBs.onAir = true;

		// Each call runs one phase, and a phase change takes effect from the next frame.
		switch (mBallState)
		{
		case STATE_UP:
			float distanceUp = mSpeedUp * deltaTime;
			float intervalXUp = mCosUp * distanceUp;
			float intervalYUp = mSinUp * distanceUp;
			Vector2 nextPosition = mLastPosBall + new Vector2(intervalXUp, intervalYUp);

			// The rise ends on the first frame whose next step is no longer between start and
			// apex; the ball then snaps to the apex instead of overshooting it.
			bool bettween = Utils.IsPointBettween2PointOfLine(nextPosition, mPointFrom, mPointUp);
			if (!bettween)
			{
				// Change state
				mCountLinger = 0f;
				mBallState = STATE_LINGER;
				
				mBs.SetBallPosition(mPointUp);
				mLastPosBall = mPointUp;

				// The charging effect is placed at the apex once and is not set to follow the
				// ball.
				GameObject goEffect = GameObjectPool.instance.GetObjectForType("ParticlePurpleCharging");
				if (goEffect == null) {
					goEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject ("Prefabs/ShotEffect/ParticlePurpleCharging");
				}
				goEffect.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
				goEffect.transform.localPosition = mBs.GetBallPosition();

				GGSoundManager.getInstance().playSFX("skill_charging");
			}
			else
			{
				mBs.SetBallPosition(nextPosition);
				
				mLastPosBall = nextPosition;
			}
			break;
		case STATE_LINGER:
			// The ball stays still at the apex while this timer runs, and the drop starts only
			// once more than TIME_LINGER seconds have built up.
			mCountLinger += deltaTime;
			if (mCountLinger > TIME_LINGER)
			{
				mBallState = STATE_DOWN;

				// The glow is kept in mGoEffectGlow so Done can stop it; if Done runs before the
				// hover ends, the field is still null, which Done checks.
				mGoEffectGlow = GameObjectPool.instance.GetObjectForType("ParticlePurpleGlow");
				if ( mGoEffectGlow == null) {
					mGoEffectGlow = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject ("Prefabs/ShotEffect/ParticlePurpleGlow");
				}
				mGoEffectGlow.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
				mGoEffectGlow.transform.localPosition = mBs.GetBallPosition();
				mGoEffectGlow.GetComponent<MasterFollower>().SetMaster(mBs.gameObject);
				mGoEffectGlow.GetComponent<ShootEffectController>().Reset();

				GGSoundManager.getInstance().playSFX("skill_ice");
			}
			break;
		case STATE_DOWN:
			float distanceDown = mSpeedDown * deltaTime;
			float intervalXDown = mCosDown * distanceDown;
			float intervalYDown = mSinDown * distanceDown;
			Vector2 nextPositionDown = mLastPosBall + new Vector2(intervalXDown, intervalYDown);
			
			bool isBettween = Utils.IsPointBettween2PointOfLine(nextPositionDown, mPointUp, mPointTo);
			// Once the next step would pass the target, StopFlying ends the flight and the ball is
			// left at its last position on the drop.
			if (!isBettween)
			{
				// stop shoot
				mBs.StopFlying();
			}
			else
			{
				mBs.SetBallPosition(nextPositionDown);
				
				mLastPosBall = nextPositionDown;
			}
			break;
		}
		
		// The shadow's x follows the ball and its y is read from the ground line; e.g. with the
		// ball at the apex (2,2.6) on a (0,0) to (8,0) shot, the shadow sits at (2,0).
		float xShadow = mLastPosBall.x;
		float yShadow = mLineShadow.GetYFromX(xShadow);
		mShadowTransform.transform.localPosition = new Vector2(xShadow, yShadow);
	}

	public override GkFlyToBallInfo CheckGoalShot (GoalKeeperScript gs, Vector2 pointGkTop, Vector2 pointGkBottom)
	{
		Vector2 gkCurrentPosition = gs.GetCurrentPosition();
		
		LineEquation gkLine = new LineEquation(pointGkTop, pointGkBottom);
		
		float b = gkCurrentPosition.y - (gkLine.a * gkCurrentPosition.x);
		LineEquation moveLine = new LineEquation(gkLine.a, b);
		
		LineEquation ballLine = new LineEquation(mPointFrom, mPointTo);
		
		Vector2 intersectPoint = moveLine.GetIntersectionPoint(ballLine);
		
		bool isInDefency = Utils.IsPointBettween2PointOfLine(intersectPoint, pointGkTop, pointGkBottom);

        Debug.Log("------------- Gk Check Special Shoot ok : " + isInDefency);
        if (isInDefency)
		{
			// Calculate time to goal
			float distanceUp = Vector2.Distance(mPointFrom, mPointUp);
			// The drop part is measured straight from the apex to the crossing point on the ground
			// line; e.g. apex (2,2.6) and crossing (8,0) give about 6.54.
			float distanceEndUp = Vector2.Distance(mPointUp, intersectPoint);
			
			float tShootUp = distanceUp / mSpeedUp;
			float tShootDown = distanceEndUp / mSpeedDown;
			
			// The hover is added in full, so the keeper's prediction includes the two-second pause
			// at the apex.
			float tOutput = tShootUp + tShootDown + TIME_LINGER;
			
			GkFlyToBallInfo info = CalculateFlyToBallInfo(gs, tOutput, intersectPoint);
            Debug.Log("--------- FOUND fly info");
				
			return info;			
		}

		Debug.Log("--------- NULL fly info");
		return null;
	}
}
