/*
 * Moves the ball in a straight line at a constant speed and attaches a particle trail that follows
 * it. The constructor reads the ball's current position as the start, sets the speed so the whole
 * distance takes the normal shoot time, and stores the direction as cosine and sine. Each
 * UpdateShot call moves the ball one frame along that direction and keeps the shadow under it.
 * CheckGoalShot uses the same start, target and speed to find where and when the ball crosses the
 * keeper's line. Done stops the trail and detaches it from the ball.
 */
using UnityEngine;

/// <summary>
/// Straight constant-speed shot whose particle trail is chosen by shoot skill id.
/// </summary>
public class EffectShot : BaseSpecialShot
{
	public Vector2 mPointTo;
	public Vector2 mPointFrom;

	/// <summary>
	/// Units per second along the shot. For example, a distance of 10 with a shoot time of 0.5
	/// gives 20.
	/// </summary>
	private float mSpeedBall = 1f;
	private BallScript mBs;
	private Transform mShadowTransform;
	private float mSin;
	private float mCos;
	private GameObject mGoEffect;
	/// <summary>
	/// Each frame starts from this stored point, not from the ball, so any other move of the ball
	/// is overwritten on the next frame.
	/// </summary>
	private Vector2 mLastPosBall;

	public EffectShot(Vector2 pointTo, int shootSkillId)
	{
		mPointTo = pointTo;
		
		mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		mShadowTransform = mBs.goBallShadow.transform;
		
		mPointFrom = mBs.GetBallPosition();
		float distance = Vector2.Distance(mPointFrom, mPointTo);
		float tt = Utils.GetTimeToShoot(distance);
		// Multiplying by 1 keeps normal shoot speed.
		tt *= 1f;
		mSpeedBall = distance / tt;
		
		mLastPosBall = mPointFrom;
		
		Vector2 vectorTo = pointTo - mPointFrom;

		// Converting the angle to cosine and sine gives a unit direction. For example, a vector of
		// (3,4) gives cos 0.6 and sin 0.8.
		float alpha = Mathf.Atan2(vectorTo.y, vectorTo.x);
		
		mCos = Mathf.Cos(alpha);
		mSin = Mathf.Sin(alpha);

		string folderPath = "Prefabs/ShotEffect/";
		string file = string.Empty;

		// Ids outside 18..33 leave the name empty, so the pool is asked for an unnamed effect.
		switch (shootSkillId)
		{
		case Skill.SHOOT_EFFECT_DARK_BUBBLE:
			file = "ParticleDark";
			break;
		case Skill.SHOOT_EFFECT_SAW_DISK:
			file = "ParticleRazorDisk";
			break;
		case Skill.SHOOT_EFFECT_BLACK_HOLE:
			file = "ParticleBlackHole";
			break;
		case Skill.SHOOT_EFFECT_FLASH_BEAM:
			file = "ParticleBeamTail";
			break;
		case Skill.SHOOT_EFFECT_LIGHTNING_BALL:
			file = "ParticleLightningBall";
			break;
		case Skill.SHOOT_EFFECT_RAINBOW:
			file = "ParticleRainbow";
			break;
		case Skill.SHOOT_EFFECT_DIRT_DIGGER:
			file = "ParticleDirtBlast";
			break;
		case Skill.SHOOT_EFFECT_DOUBLE_FIRE:
			file = "ParticleDoubleFire";
			break;
		case Skill.SHOOT_EFFECT_ELECTRICITY_TAIL:
			file = "ParticleElectricityTail";
			break;
		case Skill.SHOOT_EFFECT_SLASH:
			file = "ParticleSlash";
			break;
		case Skill.SHOOT_EFFECT_RING_SPHERE:
			file = "ParticleRingSphere";
			break;
		case Skill.SHOOT_EFFECT_LIGHT_THORN:
			file = "ParticleThorn";
			break;
		case Skill.SHOOT_EFFECT_HYPNOTIZE:
			file = "ParticleHypnotize";
			break;
		case Skill.SHOOT_EFFECT_SPACE_THRUSTER:
			file = "ParticleSpaceThruster";
			break;
		case Skill.SHOOT_EFFECT_LEAVES_STORM:
			file = "ParticleLeavesStorm";
			break;
		case Skill.SHOOT_EFFECT_FALLING_STARS:
			file = "ParticleStars";
			break;
		}

		// A pooled instance is reused when one exists; otherwise the prefab is loaded from the
		// folder path and pooled.
		mGoEffect = GameObjectPool.instance.GetObjectForType(file);
		if (mGoEffect == null)
		{
			mGoEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject(folderPath + file);
		}
		// Passing false keeps local values, so the position below is set in the pitch object's
		// space.
		mGoEffect.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
		mGoEffect.transform.localPosition = mBs.GetBallPosition();
		mGoEffect.GetComponent<MasterFollower>().SetMaster(mBs.gameObject);
		mGoEffect.GetComponent<ShootEffectController>().Reset();

		// The trail is told left or right by comparing x only; a purely vertical shot counts as
		// left.
		GameDirection directionFly = GameDirection.Left;
		if (this.mPointTo.x > this.mPointFrom.x)
		{
			directionFly = GameDirection.Right;
		}

		mGoEffect.GetComponent<ShootEffectController>().SetFlyDirection(directionFly);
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
		// Nothing here stops the ball at the target, so it keeps moving until other code ends the
		// shot.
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
		
		// This gives the line with the goal line's slope through the keeper. For example, slope 2
		// and keeper (1,3) give b = 1.
		float b = gkCurrentPosition.y - (gkLine.a * gkCurrentPosition.x);
		LineEquation moveLine = new LineEquation(gkLine.a, b);
		
		LineEquation ballLine = new LineEquation(mPointFrom, mPointTo);
		
		Vector2 intersectPoint = moveLine.GetIntersectionPoint(ballLine);
		
		// A crossing outside the segment between the two keeper points means no save attempt.
		bool isInDefency = Utils.IsPointBettween2PointOfLine(intersectPoint, pointGkTop, pointGkBottom);

        Debug.Log("------------- Gk Check Special Shoot ok : " + isInDefency);
		if (isInDefency)
		{
			float distanceReachGoal = Vector2.Distance(intersectPoint, mPointFrom);

			// Constant speed makes the arrival time simply distance over speed.
			float timeFly = distanceReachGoal / mSpeedBall;

			GkFlyToBallInfo info = CalculateFlyToBallInfo(gs, timeFly, intersectPoint);
            Debug.Log("--------- FOUND fly info");

			return info;			
		}

		Debug.Log("--------- NULL fly info");
		// A null result tells the caller that the keeper has no dive to make for this shot.
		return null;
	}
}
