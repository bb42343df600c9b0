using UnityEngine;

/// <summary>
/// Straight constant-speed shot whose particle trail is chosen by shoot skill id.
/// </summary>
public class EffectShot : BaseSpecialShot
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

		float alpha = Mathf.Atan2(vectorTo.y, vectorTo.x);
		
		mCos = Mathf.Cos(alpha);
		mSin = Mathf.Sin(alpha);

		string folderPath = "Prefabs/ShotEffect/";
		string file = string.Empty;

		// Ids outside 18..33 leave the name empty, so the pool is asked for an unnamed effect.
		switch (shootSkillId)
		{
		case 18:
			file = "ParticleDark";
			break;
		case 19:
			file = "ParticleRazorDisk";
			break;
		case 20:
			file = "ParticleBlackHole";
			break;
		case 21:
			file = "ParticleBeamTail";
			break;
		case 22:
			file = "ParticleLightningBall";
			break;
		case 23:
			file = "ParticleRainbow";
			break;
		case 24:
			file = "ParticleDirtBlast";
			break;
		case 25:
			file = "ParticleDoubleFire";
			break;
		case 26:
			file = "ParticleElectricityTail";
			break;
		case 27:
			file = "ParticleSlash";
			break;
		case 28:
			file = "ParticleRingSphere";
			break;
		case 29:
			file = "ParticleThorn";
			break;
		case 30:
			file = "ParticleHypnotize";
			break;
		case 31:
			file = "ParticleSpaceThruster";
			break;
		case 32:
			file = "ParticleLeavesStorm";
			break;
		case 33:
			file = "ParticleStars";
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
		
		float b = gkCurrentPosition.y - (gkLine.a * gkCurrentPosition.x);
		LineEquation moveLine = new LineEquation(gkLine.a, b);
		
		LineEquation ballLine = new LineEquation(mPointFrom, mPointTo);
		
		Vector2 intersectPoint = moveLine.GetIntersectionPoint(ballLine);
		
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
		return null;
	}
}
