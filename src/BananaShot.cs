/*
 * Curves the ball along a quadratic Bezier from its position to the target, through a control
 * point shifted in y from the midpoint, and hides the ball sprite while a following effect shows
 * the shot. UpdateShot advances the curve parameter at a constant rate and tracks the latest
 * travel angle. Done shows the sprite again and uses that angle to knock the ball onward.
 * CheckGoalShot returns null, so the keeper gets no dive prediction for this shot.
 */
using UnityEngine;

public class BananaShot : BaseSpecialShot
{
	public Vector2 mPointTo;
	public Vector2 mPointFrom;

	private BallScript mBs;
	private float mDuration = 1f;
	private Transform mShadowTransform;
	private float mBezierT;
	private float mBezierSpeed;
	private Vector2 mPointControl;
	private GameObject mGoEffect;
	private Vector2 mLastPosBall;

	private Vector2 mPosLastAngleMoveCheck = Vector2.zero;
	private float mAngleMove;
	private float mCountBezierT;

	public BananaShot(Vector2 pointTo)
	{
		mPointTo = pointTo;
		
		mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		mShadowTransform = mBs.goBallShadow.transform;

		mPointFrom = mBs.GetBallPosition();

        float distance = Vector2.Distance(mPointFrom, pointTo);
        mDuration = Utils.GetTimeToShoot(distance);
		// The curve takes 1.5 times the base shot time; the curve parameter rises by 1 / mDuration
		// per second, so it reaches 1 at the end.
		mDuration *= 1.5f;

		mBezierSpeed = 1f / mDuration;

		Vector2 midPoint = new Vector2(mPointFrom.x + (mPointTo.x - mPointFrom.x) / 2, mPointFrom.y + (mPointTo.y - mPointFrom.y) / 2);
		float yControl = 0;

		// The control point's y offset is a random share of the distance, between 1/5.5 and 1/4.5
		// of it; e.g. distance 10 gives 1.82 to 2.22.
		yControl = distance / Random.Range(4.5f, 5.5f);
		
		// The curve bows downward when the target is lower than the start, and upward otherwise.
		if (mPointFrom.y > mPointTo.y){
			yControl *= -1;
		}
		
		mPointControl = new Vector2(midPoint.x, midPoint.y + yControl);
	
		mGoEffect = GameObjectPool.instance.GetObjectForType("BananaEffect");
		if (mGoEffect == null)
		{
			mGoEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject("Prefabs/ShotEffect/BananaEffect");
		}
		mGoEffect.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
		mGoEffect.transform.localPosition = mBs.GetBallPosition();
		mGoEffect.GetComponent<MasterFollower>().SetMaster(mBs.gameObject);
		mGoEffect.GetComponent<ShootEffectController>().Reset();

		mBs.HideSprite();
	}

	public override void Done ()
	{
		base.Done ();

		mBs.ShowSprite();

        float distance = Vector2.Distance(mPointFrom, mPointTo);
        float distanceKnock = distance / 3f;
		float timeKnock = Utils.GetTimeToPass(distanceKnock).duration * 8f;

		mBs.BallBounceByForce(distanceKnock, mAngleMove, timeKnock);

		if (mGoEffect != null){
			mGoEffect.GetComponent<ShootEffectController>().StopAllParticles();
			mGoEffect.GetComponent<MasterFollower>().StopFollow();
		}
	}

	public override void UpdateShot (float deltaTime)
	{		
		// Move to target
		float distanceMove = mBezierSpeed * deltaTime;
		mBezierT += distanceMove;
		
		// StopFlying is called once t reaches 1, but this frame still places the ball on the
		// curve.
		if (mBezierT >= 1f)
		{
			mBs.StopFlying();
		}
		
		float t = mBezierT;
			
		float xPointFrom = mPointFrom.x;
		float yPointFrom = mPointFrom.y;
		float xPointTo = mPointTo.x;
		float yPointTo = mPointTo.y;
			
		float xPointControl = mPointControl.x;
		float yPointControl = mPointControl.y;
			
		// This is B(t) = (1-t)^2 P0 + 2(1-t)t C + t^2 P1; at t 0.5 it gives a quarter of each end
		// point plus half the control point.
		float xOutput = ( 1 - t ) * ( 1 - t ) * xPointFrom + 2 * ( 1 - t ) * t * xPointControl + t * t * xPointTo;
		float yOutput = ( 1 - t ) * ( 1 - t ) * yPointFrom + 2 * ( 1 - t ) * t * yPointControl + t * t * yPointTo;
			
		Vector2 outBezierShot = new Vector2(xOutput, yOutput);
	
		mBs.SetBallPosition(outBezierShot);

		mShadowTransform.transform.localPosition = outBezierShot + new Vector2(0f, -0.5f);

		mCountBezierT += distanceMove;
		// The travel angle compares the current point with the last sampled point; the first
		// sample is taken against Vector2.zero, its starting value.
		if (mCountBezierT > 0.05f)
		{
			Vector2 moveVector = outBezierShot - mPosLastAngleMoveCheck;
			mAngleMove = Mathf.Atan2(moveVector.y, moveVector.x);
			
			mPosLastAngleMoveCheck = outBezierShot;
		}
	}

	public override GkFlyToBallInfo CheckGoalShot (GoalKeeperScript gs, Vector2 pointGkTop, Vector2 pointGkBottom)
	{
		return null;
	}
}
