using UnityEngine;
using System.Collections.Generic;

public class BallScript : MonoBehaviour {
	private const float BOUNCE_FACTOR = 3;
	private const float BOUNCE_TIME_FACTOR = 2f;
	private const float DISTANCE_STOP_BOUNCE = 0.2f;

	public const int TYPE_PASS_LOW = 1;
	public const int TYPE_PASS_HIGH = 2;
	public const int TYPE_HIGH_SHOOT = 3;
	public const int TYPE_LOW_SHOOT = 4;

	public const int TYPE_SPECIAL_SHOOT = 99;

	private const int GOAL_LAYER_ORDER_1 = 2;
	private const int GOAL_LAYER_ORDER_2 = 11;
	private const int BALL_LAYER_ORDER_GET_GOAL = 5;
	private const int BALL_LAYER_ORDER_OUT_GOAL_TOP = 1;
	private const int BALL_LAYER_ORDER_OUT_GOAL_BOTTOM = 12;
	private const float DIST_BALL_AND_SHADOW = -0.12f;

	private const float INTERVAL_SPIN_CHECK = 0.01f;

	#region Public variables
	public GameObject goBallShadow;
	public GameObject goControlPoint;
	[HideInInspector]
	private float spinSpeed;
	public bool mIgnoreGetGoal;
	[HideInInspector]
	public bool mGetGoal;
	public int playerPossesed = -1;
	public List<PlayerCatchBallInfo> mLstPlayerCatchBallRegistration = new List<PlayerCatchBallInfo>();
	#endregion

	#region Private variables
	private Transform mTransform;
	private Transform mTransformShadow;
	private float TIME_GOAL = 3f;
	private Vector2 velocity = Vector2.zero;
	#endregion

	#region Do not edit those variables (Public variables)
	[HideInInspector]
	public int mBallFlyId = 1;
	public int numPlayerRegisterGetBall;
	[HideInInspector]
	public int mTypePass = MatchNetworkProcessor.BALLFLY_TYPE_PASS_LOW;
	public float mDistBallToGround;
	private Vector2 posBallLastSpin = Vector2.zero;
	private float countTimeSpinCheck;
	private float accumDistanceLastSpin;
	#endregion

	#region Ball locking mechanism
	public int mPlayerIdLock = -1;
	private GameObject mGoEffect;
	public bool mOnEffect;
	private float mLimitXBallLeft;
	private float mLimitXBallRight;

	public bool mLocked;
	public int mKickType = TYPE_PASS_LOW;
	private float mCountTimeLocked;
	#endregion

	#region Ball special shoot mechanism
	public BaseSpecialShot mSpecialShot;
	public bool mOnSpecialShot;
	#endregion

	#region Ball bezier variables
	public bool onAir;
	private float bezierT;
	private float bezierSpeed;
	[HideInInspector]
	public Vector2 mPointFrom = Vector2.zero;
	[HideInInspector]
	public Vector2 mPointTo = Vector2.zero;

	[HideInInspector]
	private Vector2 mPointControl = Vector2.zero;
	[HideInInspector]
	public float mDistanceFly;

	public LineEquation linePass;
	public BezierEquation bezierEquation;

	public GoalShootInfo mGoalShootSideA;
	public GoalShootInfo mGoalShootSideB;

	[HideInInspector]
	public Vector2 mPointBounceTo = Vector2.zero;
	public bool mOnBounce;
	public int mCountGoalBounce;


	public bool mIsKeepable = true;
	[HideInInspector]
	public float mSpinSpeedFactor = 0.1f;
	private float passDuration = 1f;

	public float mHeightGoalShot = 1f;
	#endregion

	private float mScaleInit = 1.3f;

	private void Awake () {
		mTransform = this.transform;
	}
	// Use this for initialization
	void Start () {
		if (goBallShadow != null) {
			mTransformShadow = goBallShadow.transform;
		}

		posBallLastSpin = mTransform.localPosition;
	}

	// Init position of the ball according to its own field settings
	public void InitBall(Waypoints wp) {
		float fieldLenth = wp.mFieldLength;
		mSpinSpeedFactor = 100f;
		mLimitXBallLeft = wp.pointMidGoalA.x - 10.4f;
		mLimitXBallRight = wp.pointMidGoalB.x + 10.4f;
	}
		
	public void HideSprite() {
		GetComponent<SpriteRenderer>().enabled = false;
	}

	public void ShowSprite() {

		GetComponent<SpriteRenderer>().enabled = true;
	}
		
	public void SetPossession (int playerId) {
		playerPossesed = playerId;
		mLocked = false;
	}

	public void LockBall (int playerIdLock) {
		mLocked = true;
		mPlayerIdLock = playerIdLock;
		mCountTimeLocked = 0f;
	}

	// Update is called once per frame
	void Update () {
		float dt = Time.deltaTime;

		if (mLocked) {
			mCountTimeLocked += dt;
			if (mCountTimeLocked > 2f) {
				mLocked = false;
				mPlayerIdLock = -1;
			}
		}

		if (onAir) {
			float currentPosX = mTransform.localPosition.x;

			if (currentPosX < mLimitXBallLeft || currentPosX > mLimitXBallRight) {
				StopFlying ();
			}
		}

		if (mSpecialShot != null && !mSpecialShot.mDone) {
			mOnSpecialShot = true;
			mSpecialShot.UpdateShot (dt);
			return;
		} else {
			mOnSpecialShot = false;
		}

		numPlayerRegisterGetBall = mLstPlayerCatchBallRegistration.Count;
		if (!onAir) {
			ClearRegisterCatchBallPlayer ();
		}

		// Bezier position
		if (onAir) {
			float bezierStep = bezierSpeed * dt;
			bezierT += bezierStep;

			if (bezierT >= 1) {
				onAir = false;
				bezierT = 1f;

				mIsKeepable = true;

				float distance = Vector2.Distance (mPointFrom, mPointTo);
				if (distance > DISTANCE_STOP_BOUNCE) {
					float distanceBounce = distance / BOUNCE_FACTOR;

					Vector2 directionVector2 = mPointTo - mPointFrom;
					float angleBounce = Mathf.Atan2 (directionVector2.y, directionVector2.x);
					float pX = Mathf.Cos (angleBounce) * distanceBounce;
					float pY = Mathf.Sin (angleBounce) * distanceBounce;

					Bounce (mPointTo, new Vector2 (mPointTo.x + pX, mPointTo.y + pY));
				} else {
					ClearEffect ();
				}
			}


			float t = bezierT;

			float p0X = mPointFrom.x;
			float p0Y = mPointFrom.y;
			float p1X = mPointTo.x;
			float p1Y = mPointTo.y;
			float pmX = mPointControl.x;
			float pmY = mPointControl.y;

			float calcX = (1 - t) * (1 - t) * p0X + 2 * (1 - t) * t * pmX + t * t * p1X;
			float calcY = (1 - t) * (1 - t) * p0Y + 2 * (1 - t) * t * pmY + t * t * p1Y;

			Vector2 calcBallPosition = new Vector2 (calcX, calcY);
			mTransform.localPosition = calcBallPosition;

			// BALL SHADOW
			if (linePass != null) {
				float shadowPosX = calcX;
				float shadowPosY = linePass.GetYFromX (shadowPosX);
				float shadowPosYFinal = shadowPosY + DIST_BALL_AND_SHADOW;
				Vector2 shadowPositionCalc = new Vector2 (shadowPosX, shadowPosYFinal);

				if (!float.IsNaN (shadowPosX) && !float.IsNaN (shadowPosYFinal)) {
					mTransformShadow.localPosition = shadowPositionCalc;
				}

				mDistBallToGround = Vector2.Distance (shadowPositionCalc, calcBallPosition);
				float minBallForKeep = 1.3f;
				bool isAtBeginOfBezier = bezierT < 0.1f && !mOnBounce;
				if (mDistBallToGround < minBallForKeep && !isAtBeginOfBezier) {
					mIsKeepable = true;
				} else {
					mIsKeepable = false;
				}
			}
		}

		if (spinSpeed != 0) {
			float currentAngle = mTransform.localRotation.eulerAngles.z;

			mTransform.localRotation = Quaternion.Euler (0f, 0f, (currentAngle + dt * spinSpeed));

		}

		if (!onAir && goBallShadow != null) {
			mDistBallToGround = 0f;
			mTransformShadow.localPosition = new Vector2 (mTransform.localPosition.x, mTransform.localPosition.y + DIST_BALL_AND_SHADOW);
		}

		countTimeSpinCheck += dt;
		if (countTimeSpinCheck > INTERVAL_SPIN_CHECK) {
			countTimeSpinCheck = 0f;


			bool isCatchingBall = false;
			if (playerPossesed >= 0) {
				GameObject goPlayer = MatchSceneScript.Instance.mGameStats.GetPlayer(playerPossesed);
				if (goPlayer != null && goPlayer.tag == "FbGoalKeeper") {
					GoalKeeperScript gks = goPlayer.GetComponent<GoalKeeperScript>();
					if (gks.hasBallByHand) {
						isCatchingBall = true;
						this.spinSpeed = 0f;
					}
				}
			}

			if (isCatchingBall == false) {
				Vector2 currentPosBall = mTransform.localPosition;
				float distanceLastSpin = Vector2.Distance (currentPosBall, posBallLastSpin);
				float speedBallDist = distanceLastSpin / INTERVAL_SPIN_CHECK;

				if (speedBallDist == 0f) {
					spinSpeed = 0f;
				} else {
					spinSpeed = speedBallDist * mSpinSpeedFactor;
					if (currentPosBall.x > posBallLastSpin.x) {
						spinSpeed *= -1;
					}
				}

				posBallLastSpin = currentPosBall;
			}
		}
			
	}

	#region Common methods
	public void PerformSpecialShot (Vector2 pointShotTo, int skillShootId) {
		mOnSpecialShot = true;
		mPointTo = pointShotTo;

		Vector2 pointGkFinalTo = pointShotTo;

		// ADD DIRECTION
		Vector2 pointGoal;
		Waypoints wp = MatchSceneScript.Instance.mGameStats.mWayPoint;
		if (pointShotTo.x > 0) { // Goal right, side B
			pointGoal = wp.pointMidGoalB;
			float offsetX = 2.6f;
			float offsetY = UnityEngine.Random.Range (-0.5f, 0.5f);

			pointGkFinalTo = pointGoal + new Vector2 (offsetX, offsetY);

		} else { // Goal left, side A
			pointGoal = wp.pointMidGoalA;
			float offsetX = -2.6f;
			float offsetY = UnityEngine.Random.Range (-0.5f, 0.5f);

			pointGkFinalTo = pointGoal + new Vector2 (offsetX, offsetY);
		}
			

		switch (skillShootId) {
		case Skill.SHOOT_ZIG_ZAG:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_banana");
			mSpecialShot = new ZigZagShot (pointShotTo);
			break;
		case Skill.SHOOT_AIR_RIP:
			weldarel.GGSoundManager.getInstance ().playSFX ("pass");
			mSpecialShot = new AirRipShot (pointGkFinalTo);
			break;
		case Skill.SHOOT_BANANA:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_banana");
			mSpecialShot = new BananaShot (pointGkFinalTo);
			break;
		case Skill.SHOOT_ILLUSION:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_banana");
			mSpecialShot = new IllusionShot (pointShotTo);
			break;
		case Skill.SHOOT_FIRE:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_fire");
			mSpecialShot = new ElementShot (pointShotTo, ElementShotType.FIRE);
			break;
		case Skill.SHOOT_EARTH_QUAKE:
			weldarel.GGSoundManager.getInstance ().playSFX ("pass");
			mSpecialShot = new MoleShot (pointShotTo);
			break;
		case Skill.SHOOT_LIGHT_RAISE:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_fire");
			mSpecialShot = new ElementShot (pointShotTo, ElementShotType.LIGHT);
			break;
		case Skill.SHOOT_LIGHTNING:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_lightning");
			mSpecialShot = new ElementShot (pointShotTo, ElementShotType.LIGHTNING);
			break;
		case Skill.SHOOT_ICE:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_ice");
			mSpecialShot = new ElementShot (pointShotTo, ElementShotType.ICE);
			break;
		case Skill.SHOOT_POISON:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_poison");
			mSpecialShot = new AcceleratorShot (pointShotTo);
			break;

		case Skill.SHOOT_EFFECT_DARK_BUBBLE:
		case Skill.SHOOT_EFFECT_SAW_DISK:
		case Skill.SHOOT_EFFECT_BLACK_HOLE:
		case Skill.SHOOT_EFFECT_FLASH_BEAM:
		case Skill.SHOOT_EFFECT_LIGHTNING_BALL:
		case Skill.SHOOT_EFFECT_RAINBOW:
		case Skill.SHOOT_EFFECT_DIRT_DIGGER:
		case Skill.SHOOT_EFFECT_DOUBLE_FIRE:
		case Skill.SHOOT_EFFECT_ELECTRICITY_TAIL:
		case Skill.SHOOT_EFFECT_SLASH:
		case Skill.SHOOT_EFFECT_RING_SPHERE:
		case Skill.SHOOT_EFFECT_LIGHT_THORN:
		case Skill.SHOOT_EFFECT_HYPNOTIZE:
		case Skill.SHOOT_EFFECT_SPACE_THRUSTER:
		case Skill.SHOOT_EFFECT_LEAVES_STORM:
		case Skill.SHOOT_EFFECT_FALLING_STARS:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_poison");
			mSpecialShot = new EffectShot (pointShotTo, skillShootId);
			break;
		}

		SetLayerOrder (BALL_LAYER_ORDER_OUT_GOAL_BOTTOM);
	}

	public void AttachSkillEffect(int skill) {
		string nameEffect = string.Empty;
		switch (skill) {
		case Skill.SHOOT_FIRE:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_fire");
			nameEffect = "Prefabs/Effect/Fire";
			break;
		case Skill.SHOOT_ICE:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_ice");
			nameEffect = "Prefabs/Effect/Ice";
			break;
		case Skill.SHOOT_POISON:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_poison");
			nameEffect = "Prefabs/Effect/Posion";
			break;
		default:
			weldarel.GGSoundManager.getInstance ().playSFX ("skill_lightning");
			nameEffect = "Prefabs/Effect/Thunder";
			break;
		}

		Object prefabEffect = Resources.Load(nameEffect, typeof(GameObject));
		mGoEffect = GameObject.Instantiate(prefabEffect, Vector3.zero, Quaternion.identity) as GameObject;
		mGoEffect.transform.parent = mTransform;
		mGoEffect.transform.localPosition = Vector3.zero;
		mGoEffect.transform.localScale = Vector3.one;
		mOnEffect = true;
	}

	public Vector2 GetBallShadowPosition() {
		if (mTransformShadow != null) {
			return mTransformShadow.localPosition;
		}
		return GetBallPosition ();
	}

	public Vector2 GetBallPosition() {
		return mTransform.localPosition;
	}

	public Vector2 GetBallPositionTo() {
		return mPointTo;
	}

	public void RegisterPlayerCatchBall (PlayerCatchBallInfo newCatchBallInfo) {
		#region Not add player twice
		bool hasRegister = false;
		bool mWinTheBallTemp = false;
		foreach (PlayerCatchBallInfo pcbi in mLstPlayerCatchBallRegistration) {
			if (pcbi.mPlayerId == newCatchBallInfo.mPlayerId) {
				hasRegister = true;
				mWinTheBallTemp = pcbi.mWinTheBall;
			}
		}

		if (hasRegister) {
			Debug.Log ("-------- Has register already: " + mWinTheBallTemp);
			return;
		}

		#endregion

		int count = mLstPlayerCatchBallRegistration.Count;

		if (count == 0) {
			newCatchBallInfo.mWinTheBall = true;
			mLstPlayerCatchBallRegistration.Add (newCatchBallInfo);
		} else {
			GameObject goPlayerNew = MatchSceneScript.Instance.mGameStats.GetPlayer (newCatchBallInfo.mPlayerId);

			foreach (PlayerCatchBallInfo pcbi in mLstPlayerCatchBallRegistration) {
				if (pcbi.mWinTheBall) {
					GameObject goPlayerOld = MatchSceneScript.Instance.mGameStats.GetPlayer (pcbi.mPlayerId);
					int catchBallPlayerId = PlayerPointComparator.CheckWinAirBall (goPlayerOld, goPlayerNew);

					bool isNewWinning = false;
					if (catchBallPlayerId == newCatchBallInfo.mPlayerId) {
						isNewWinning = true;
					}

					if (isNewWinning) {
						pcbi.mWinTheBall = false;
						newCatchBallInfo.mWinTheBall = true;
					} else {
						newCatchBallInfo.mWinTheBall = false;
					}

					mLstPlayerCatchBallRegistration.Add (newCatchBallInfo);
					break;
				}
			}
		}
	}

	public void BallBounceByForce(GameObject playerPush, float distance, GameDirection direction, float durationFactor = -1f) { // right or left
		// Stop dribbling
		StopFlying();

		Vector2 ballCurrentPoint = GetBallPosition();

		// Invert point
		float halfPi = Mathf.PI / 2;
		float angleVaryMax = halfPi / 3;
		float angleVary = UnityEngine.Random.Range(-angleVaryMax, angleVaryMax);
		float angleBounce = (direction == GameDirection.Left ? Mathf.PI : 0) + angleVary;
		float pX = Mathf.Cos (angleBounce) * distance;
		float pY = Mathf.Sin (angleBounce) * distance;

		Vector2 ballNewPoint = ballCurrentPoint + new Vector2 (pX, pY);

		if (durationFactor <= 0) {
			durationFactor = 2.5f;
		}
		PassTimeAndType ptat = Utils.GetTimeToPass (distance);
		float duration = ptat.duration * durationFactor;
		BasePlayerScript bpsShoot = null;
		if (playerPush) {
			bpsShoot = playerPush.GetComponent<BasePlayerScript>();
		}
		HighPass(bpsShoot, GetBallPosition(), ballNewPoint, duration);

	}

	public void BallBounceByForce(float distance, float angleBounce, float durationFactor = -1f) {
		// Stop dribbling
		StopFlying();

		Vector2 ballCurrentPoint = GetBallPosition();

		// Invert point
		float pX = Mathf.Cos (angleBounce) * distance;
		float pY = Mathf.Sin (angleBounce) * distance;

		Vector2 ballNewPoint = ballCurrentPoint + new Vector2(pX, pY);

		if (durationFactor <= 0) {
			durationFactor = 2.5f;
		}

		PassTimeAndType ptat = Utils.GetTimeToPass (distance);
		float duration = ptat.duration * durationFactor;
		BasePlayerScript bpsShoot = null;
		HighPass(bpsShoot, GetBallPosition(), ballNewPoint, duration);

	}

	public bool CanPlayerCatchTheBall(int playerId) {
		foreach (PlayerCatchBallInfo pcbi in mLstPlayerCatchBallRegistration) {
			if (pcbi.mPlayerId == playerId) {
				return pcbi.mWinTheBall;
			}
		}

		return true;
	}

	public void ClearRegisterCatchBallPlayer() {
		mLstPlayerCatchBallRegistration.Clear ();
	}

	public void BezierFly(BasePlayerScript bps, Vector2 from, Vector2 to, float duration, int type = MatchNetworkProcessor.BALLFLY_TYPE_PASS_LOW, bool onBounce = false, bool needSendNetwork = true, 
		float xControlPoint = 0, float yControlPoint = 0) {
		
		float distancePass = Vector2.Distance(from, to);

		if (needSendNetwork) {
			Vector2 middlePoint = new Vector2 (from.x + (to.x - from.x) / 2, from.y + (to.y - from.y) / 2);
			float heightTuneUp = 0;
			switch (type) {
			case MatchNetworkProcessor.BALLFLY_TYPE_HIGH_SHOOT:
				heightTuneUp = distancePass / UnityEngine.Random.Range(5.5f, 7.5f); 
				break;
			case MatchNetworkProcessor.BALLFLY_TYPE_LOW_SHOOT:
				heightTuneUp = distancePass / UnityEngine.Random.Range(14f, 16f) ;
				break;
			case MatchNetworkProcessor.BALLFLY_TYPE_PASS_HIGH:
				heightTuneUp = distancePass / UnityEngine.Random.Range(1.5f, 2.5f) ;
				break;
			case MatchNetworkProcessor.BALLFLY_TYPE_PASS_LOW:
				heightTuneUp = distancePass / 17f; 
				break;
			default:
				heightTuneUp = distancePass / 6f; 
				break;
			}

			mPointControl = new Vector2(middlePoint.x, middlePoint.y + heightTuneUp);
		} else {
			mPointControl = new Vector2 (xControlPoint, yControlPoint);
		}

		if (!onBounce) {
			if (needSendNetwork) {
				MatchNetworkProcessor mNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
				if (mNetworkProcessor != null) {
					int ownerPlayerId = -1;
					if (bps != null) {
						ownerPlayerId = bps.mPlayerId;
					}
					mNetworkProcessor.BallFly (ownerPlayerId, from, to, mPointControl, duration, type);
				}
			}
		}

		MatchSceneScript.Instance.SetLastTouchBall (bps);
		MatchSceneScript.Instance.ForceResumeCheckBof();

		mOnBounce = onBounce;
		mTypePass = type;
		onAir = true;
		bezierT = 0f;
		mPointFrom = from;
		mPointTo = to;

		mDistanceFly = distancePass;
		bezierSpeed = 1f / duration;

		if (goControlPoint != null) {
			goControlPoint.transform.localPosition = mPointControl;
		}

		goBallShadow.SetActive (true);
		linePass = new LineEquation (from, to);
		bezierEquation = new BezierEquation (from, to, mPointControl, duration);

		GameStats gs = MatchSceneScript.Instance.mGameStats;

		// Find info of GK for side A/B
		mGoalShootSideA = null;
		mGoalShootSideB = null;
		for (int sideIndex = 1; sideIndex <= 2; sideIndex++) {
			Vector2 pointGoal1;
			Vector2 pointGoal2;
			Vector2 pointGKKeeper1;
			Vector2 pointGKKeeper2;
			string sideName = string.Empty;
			GoalKeeperAI gkAI = null;
			if (sideIndex == 1) { // Side A
				sideName = "A";
				if (gs.mWrapperGkA != null) {
					gkAI = gs.mWrapperGkA.mAi;
				}
				pointGoal1 = gs.mWayPoint.pointGoalA1;
				pointGoal2 = gs.mWayPoint.pointGoalA2;
			} else { // Side B
				sideName = "B";
				if (gs.mWrapperGkB != null) {
					gkAI = gs.mWrapperGkB.mAi;
				}
				pointGoal1 = gs.mWayPoint.pointGoalB1;
				pointGoal2 = gs.mWayPoint.pointGoalB2;
			}

			if (gkAI == null ) {
				pointGKKeeper1 = pointGoal1;
				pointGKKeeper2 = pointGoal2;
			} else {
				pointGKKeeper1 = gkAI.mPointGoalKeeperTop;
				pointGKKeeper2 = gkAI.mPointGoalKeeperBottom;
			}

			GameObject goPointCalc = null;
			GameObject goPointIndicator = null;

			float hGoal = gs.mWayPoint.hGoal; // Height of the goal

			if (sideIndex == 1) {
				mGoalShootSideA = CalculateShootToGoalInfo (bezierEquation, pointGoal1, pointGoal2, pointGKKeeper1, pointGKKeeper2, hGoal, goPointCalc, goPointIndicator);
			} else {
				mGoalShootSideB = CalculateShootToGoalInfo (bezierEquation, pointGoal1, pointGoal2, pointGKKeeper1, pointGKKeeper2, hGoal, goPointCalc, goPointIndicator);
			}
		}

		mIgnoreGetGoal = false;

	}

	private GoalShootInfo CalculateShootToGoalInfo (BezierEquation beizerEquation, Vector2 pointGoal1, Vector2 pointGoal2, Vector2 pointGoalKeeper1, Vector2 pointGoalKeeper2, 
		float hGoal, GameObject pointIndicator1, GameObject pointIndicator2) {

		if (mGetGoal) {
			return null;
		}

		// ADD DIRECTION
		if (pointGoal1.x < 0) { // Goal left, side A
			if (bezierEquation.GetDirection () == GameDirection.Right) {
				return null;
			}
		} else {
			if (bezierEquation.GetDirection () == GameDirection.Left) {
				return null;
			}
		}

		Vector2 pointIntersectGoalShadow = beizerEquation.GetShadowLineIntersectionPoint (pointGoal1, pointGoal2);
		Vector2 pointGoalKeeperInShadow1 = beizerEquation.GetShadowLineIntersectionPoint (pointGoalKeeper1, pointGoalKeeper2);

		float distToPointGoal1 = Vector2.Distance(pointIntersectGoalShadow, pointGoal1);
		float distToPointGoal2 = Vector2.Distance(pointIntersectGoalShadow, pointGoal2); 

		float distGoal = Vector2.Distance (pointGoal1, pointGoal2);

		if (distToPointGoal1 < distGoal && distToPointGoal2 < distGoal) {
			
			if (pointIndicator1 != null) {
				pointIndicator1.transform.localPosition = pointIntersectGoalShadow;
			}

			Vector2 pointCalcOnTopBezier = beizerEquation.GetBezierPointFromShadowPoint (pointIntersectGoalShadow);
			Vector2 pointCalcOnBottomBezier = beizerEquation.GetBezierPointFromShadowPoint (pointGoalKeeperInShadow1);

			if (!Utils.IsVector2Null(pointCalcOnTopBezier)) {
				
				if (pointIndicator2 != null) {
					pointIndicator2.transform.localPosition = pointCalcOnTopBezier;

				}

				float distanceShadowToGoal = Vector2.Distance (pointCalcOnTopBezier, pointIntersectGoalShadow);

				// Ball is not high enough
				bool canGetGoal = false;
				if (mIgnoreGetGoal) {
					canGetGoal = false;
				} else {
					canGetGoal = distanceShadowToGoal <= hGoal;
				}

				GoalShootInfo gsi = new GoalShootInfo (pointGoalKeeperInShadow1, pointCalcOnBottomBezier, canGetGoal, distanceShadowToGoal);
				if (gsi.mIsGoToGoal) {
					SetLayerOrder (BALL_LAYER_ORDER_GET_GOAL);
				} else {
					SetLayerOrder (BALL_LAYER_ORDER_OUT_GOAL_BOTTOM);
				}
				return gsi;
			} else {
				SetLayerOrder (BALL_LAYER_ORDER_OUT_GOAL_BOTTOM);
				return null;
			}

		} else { // Ball is over the gate IF DISPLAYED VERTICALLY

			// Check if ball go out of gate above, or out of gate beneath
			Vector2 pointBallToGoalCheck = beizerEquation.GetBezierPointFromShadowPoint (pointIntersectGoalShadow);
			if (!Utils.IsVector2Null (pointBallToGoalCheck)) {
				if (pointIntersectGoalShadow.y > pointGoal2.y) {
					Debug.Log ("---------- Ball OUT GOAL AT TOP");
					SetLayerOrder (BALL_LAYER_ORDER_OUT_GOAL_TOP);
				} else {
					Debug.Log ("---------- Ball OUT GOAL AT BOTTOM");
					SetLayerOrder (BALL_LAYER_ORDER_OUT_GOAL_BOTTOM);
				}
			}

				
			return null;
		}
	}

	private CatchBallInfo FindActionInfoForAirBall (Vector2 playerPosition, 
		float speedPlayer, 
		float hBallMin, 
		float hBallMax, 
		Vector2 pointAction, 
		bool checkFromBallStartPoint, 
		int actionType,
		GameDirection actionDirection,
		bool findNearestPoint = false) {

		// Find time from path of ball flying
		float tSearch = 0.3f;
		float searchFactor = UnityEngine.Random.Range (0.04f, 0.07f);
		if (checkFromBallStartPoint) {
			tSearch = 0.3f;
		} else {
			tSearch = 0.96f;
			searchFactor *= -1f;
		}

		bool continueToFind = true;
		List<CatchBallInfo> lstCatchBallInfo = new List<CatchBallInfo>();
		while (continueToFind) {
			List<Vector2> lstPointsFromT = bezierEquation.GetPointsFromT (tSearch);

			if (lstPointsFromT == null) {
				break;
			}

			Vector2 bezierPoint = lstPointsFromT [0];
			Vector2 bezierShadowPoint = lstPointsFromT [1];

			float distanceBallAndShadow = Vector2.Distance (bezierPoint, bezierShadowPoint);

			if (distanceBallAndShadow < hBallMin || distanceBallAndShadow > hBallMax) {
				tSearch += searchFactor;
				continue;
			}
				
			Vector2 posFuture = bezierPoint - pointAction;
			float distance = Vector2.Distance(playerPosition, posFuture);
			float timeSpentMove = distance / speedPlayer;

			float timePassedToBallFromStart = (tSearch - bezierT) / bezierSpeed;

			float timeMustSpendForHeader = timeSpentMove + 0.5f; // Add on time for player can delay to move
			if (timeMustSpendForHeader < timePassedToBallFromStart) {
				float timeRemainWaitBall = timePassedToBallFromStart - timeMustSpendForHeader;

				CatchBallInfo catchBallInfo = new CatchBallInfo (actionType, posFuture, this.mPointTo, timeRemainWaitBall, actionDirection);
				lstCatchBallInfo.Add (catchBallInfo);
			}

			tSearch += searchFactor;

			if (checkFromBallStartPoint) {
				continueToFind = tSearch < 0.95f;
			} else {
				continueToFind = tSearch > 0.1f;
			}

			if(!findNearestPoint && lstCatchBallInfo.Count >= 1) {
				continueToFind = false;
			}
		}

		if (lstCatchBallInfo.Count == 0) {
			return null;
		} else if (lstCatchBallInfo.Count == 1) {
			return lstCatchBallInfo [0];
		} else {
			// Find nearest point to separate the area
			CatchBallInfo nearestCatchBallInfo = null;
			float nearestDist = 999f;
			foreach (CatchBallInfo cbi in lstCatchBallInfo) {
				float distToNearestPoint = Vector2.Distance (cbi.mPointRunTo, playerPosition);
				if (distToNearestPoint < nearestDist) {
					nearestDist = distToNearestPoint;
					nearestCatchBallInfo = cbi;
				}
			}
			return nearestCatchBallInfo;
		}


	}

	/**
	 * @return time that has to wait to call this player to run for more accurate position of the header
	 * 
	 */
	public CatchBallInfo CalculateHeaderInfo(PlayerScript ps, GameDirection headerDirection, AirBallCheckType checkType = AirBallCheckType.FROM_BEGINNING) {
		if (!onAir) {
			return null;
		}

		if (mOnSpecialShot) {
			return null;
		}

		bool checkFromBallStartPoint = checkType == AirBallCheckType.FROM_BEGINNING;
		float hBallMin = 0.91f;
		float hBallMax = 3.9f;
		Vector2 pointHeader = ps.GetLocalPointHeader(headerDirection);

		return FindActionInfoForAirBall (ps.GetCurrentPosition (), ps.GetSpeedPure (), hBallMin, hBallMax, pointHeader, checkFromBallStartPoint, CatchBallInfo.ACTION_HEADER, headerDirection, true);
	}

	public CatchBallInfo CalculateBicycleKickInfo(PlayerScript ps, GameDirection attackDirection, AirBallCheckType checkType = AirBallCheckType.FROM_BEGINNING) {
		if (!onAir) {
			return null;
		}

		if (mOnSpecialShot) {
			return null;
		}

		bool checkFromBallStartPoint = checkType == AirBallCheckType.FROM_BEGINNING;
		float hBallMin = 0.39f;
		float hBallMax = 3.9f;
		Vector2 pointHeader = ps.GetLocalPointHeader(attackDirection);

		return FindActionInfoForAirBall (ps.GetCurrentPosition (), ps.GetSpeedPure (), hBallMin, hBallMax, pointHeader, checkFromBallStartPoint, CatchBallInfo.ACTION_BICYCLE_KICK, attackDirection, true);
	}


	/**
	 * @return time that has to wait to call this player to run for more accurate position of shoot ball
	 * 
	 */
	public CatchBallInfo CalculateSlideShotInfo(PlayerScript ps, GameDirection slideDirection) {
		if (!onAir) {
			return null;
		}

		if (mOnSpecialShot) {
			return null;
		}

		float hBallMin = 0f;
		float hBallMax = 0.65f;
		Vector2 pointHeader = ps.GetLocalPointHeader(slideDirection);

		return FindActionInfoForAirBall (ps.GetCurrentPosition (), ps.GetSpeedPure (), hBallMin, hBallMax, pointHeader, false, CatchBallInfo.ACTION_SLIDE_BALL, slideDirection);
	}

	public CatchBallInfo CalculateHighStopBall(PlayerScript ps, GameDirection direction) {
		if (!onAir) {
			return null;
		}

		if (mOnSpecialShot) {
			return null;
		}

		float tSearch = 0.99f;
		float searchFactor = 0.03f;

		Vector2 pointHighStop = ps.GetLocalPointHighStop(direction);
		float hBallMin = 0.325f;
		float hBallMax = 0.8666666f;

		while (tSearch > 0.7f) {
			List<Vector2> lstPointsFromT = bezierEquation.GetPointsFromT (tSearch);

			if (lstPointsFromT == null) {
				break;
			}

			Vector2 bezierPoint = lstPointsFromT [0];
			Vector2 bezierShadowPoint = lstPointsFromT [1];

			float distanceBallAndShadow = Vector2.Distance (bezierPoint, bezierShadowPoint);

			if (distanceBallAndShadow < hBallMin || distanceBallAndShadow > hBallMax) {
				tSearch -= searchFactor;
				continue;
			}

			Vector2 posFuture = bezierPoint - pointHighStop;
			float distance = Vector2.Distance(ps.GetCurrentPosition(), posFuture);

			float timeSpentMove = distance / ps.GetSpeedPure();

			float timePassedToBallFromStart = (tSearch - bezierT) / bezierSpeed;

			float timeMustSpendForStopBall = timeSpentMove + 0.5f; // Add on time for player can delay to move

			if (timeMustSpendForStopBall < timePassedToBallFromStart) {
				float timeRemainWaitBall = timePassedToBallFromStart - timeMustSpendForStopBall;

				CatchBallInfo catchBallInfo = new CatchBallInfo (CatchBallInfo.ACTION_HIGH_STOP, posFuture, this.mPointTo, timeRemainWaitBall, direction);
				return catchBallInfo;
			}

			tSearch -= searchFactor;
		}

		return null;
	}

	public CatchBallInfo CalculateChestStopBall(PlayerScript ps, GameDirection direction) {
		if (!onAir) {
			return null;
		}

		if (mOnSpecialShot) {
			return null;
		}

		float tSearch = 0.99f;
		float searchFactor = 0.03f;

		Vector2 pointChestStop = ps.GetLocalPointChestStop(direction);
		float hBallMin = 0.65f;
		float hBallMax = 2.6f;

		while (tSearch > 0.7f) {
			List<Vector2> lstPointsFromT = bezierEquation.GetPointsFromT (tSearch);

			if (lstPointsFromT == null) {
				break;
			}

			Vector2 bezierPoint = lstPointsFromT [0];
			Vector2 bezierShadowPoint = lstPointsFromT [1];

			float distanceBallAndShadow = Vector2.Distance (bezierPoint, bezierShadowPoint);

			if (distanceBallAndShadow < hBallMin || distanceBallAndShadow > hBallMax) {
				tSearch -= searchFactor;
				continue;
			}

			Vector2 posFuture = bezierPoint - pointChestStop;
			float distance = Vector2.Distance(ps.GetCurrentPosition(), posFuture);

			float timeSpentMove = distance / ps.GetSpeedPure();

			float timePassedToBallFromStart = (tSearch - bezierT) / bezierSpeed;

			float timeMustSpendForStopBall = timeSpentMove + 0.5f; // Add on time for player can delay to move

			if (timeMustSpendForStopBall < timePassedToBallFromStart) {
				float timeRemainWaitBall = timePassedToBallFromStart - timeMustSpendForStopBall;

				CatchBallInfo catchBallInfo = new CatchBallInfo (CatchBallInfo.ACTION_CHEST_STOP, posFuture, this.mPointTo, timeRemainWaitBall, direction);
				return catchBallInfo;
			}

			tSearch -= searchFactor;
		}

		return null;

	}

	public void ShootLow(BasePlayerScript bps, Vector2 from, Vector2 to, float duration = -1) {
		
		float distance = Vector2.Distance (from, to);
		passDuration = duration;
		if (passDuration == -1) {
			passDuration = Utils.GetTimeToShoot (distance);
		}

		mPointBounceTo = EstimatePointBounceTo (from, to);

		BezierFly(bps, from, to, passDuration, MatchNetworkProcessor.BALLFLY_TYPE_LOW_SHOOT);
	}

	public void ShootHigh(BasePlayerScript bps, Vector2 from, Vector2 to, float duration = -1) {
		
		float distance = Vector2.Distance (from, to);
		passDuration = duration;
		if (passDuration == -1) {
			passDuration = Utils.GetTimeToShoot (distance) * 1.2f;
		}

		mPointBounceTo = EstimatePointBounceTo (from, to);

		BezierFly(bps, from, to, passDuration, MatchNetworkProcessor.BALLFLY_TYPE_HIGH_SHOOT);
	}

	public void PingPong(Vector2 from, Vector2 to) {
		float distance = Vector2.Distance (from, to);
		passDuration = Utils.GetTimeToPass (distance).duration * 3f;

		mPointBounceTo = EstimatePointBounceTo (from, to);

		BezierFly(null, from, to, passDuration);
	}

	public void HighPass(BasePlayerScript bps, Vector2 from, Vector2 to, float duration = -1) {
		float distance = Vector2.Distance (from, to);
		passDuration = duration;

		if (passDuration < 0) {
			PassTimeAndType ptat = Utils.GetTimeToPass (distance);
			float tempBezierDuration = 0f;
			if (ptat.type == 1) {
				tempBezierDuration = ptat.duration * 1.5f;
			} else {
				tempBezierDuration = ptat.duration;
			}
		
			passDuration = tempBezierDuration;
		}

		mPointBounceTo = EstimatePointBounceTo (from, to);

		BezierFly (bps, from, to, passDuration, MatchNetworkProcessor.BALLFLY_TYPE_PASS_HIGH);
	}


	public void LowPass (BasePlayerScript bps, Vector2 from, Vector2 to, float duration = -1) {
		float distance = Vector2.Distance (from, to);
		passDuration = duration;
		if (passDuration < 0) {
			passDuration = Utils.GetTimeToPass (distance).duration;
		}

		mPointBounceTo = EstimatePointBounceTo (from, to);

		BezierFly(bps, from, to, passDuration, MatchNetworkProcessor.BALLFLY_TYPE_PASS_LOW);
	}

	private Vector2 EstimatePointBounceTo(Vector2 from, Vector2 to) {
		
		float totalDistance = Vector2.Distance (from, to);
		float estimatedDistance = totalDistance;
		float stepDistance = totalDistance;
		while (stepDistance > DISTANCE_STOP_BOUNCE) {
			stepDistance = stepDistance / BOUNCE_FACTOR;
			estimatedDistance += stepDistance;
		}

		Vector2 directionVector = to - from;
		Vector2 directionNormalized = new Vector2 (directionVector.x / totalDistance, directionVector.y / totalDistance);


		return from + directionNormalized * estimatedDistance;
	}

	private void Bounce(Vector2 from, Vector2 to) {
		BezierFly(null, from, to, passDuration / BOUNCE_TIME_FACTOR, MatchNetworkProcessor.BALLFLY_TYPE_PASS_LOW, true);
	}

	public static Vector2 EstimatePointPassToBounceToExpectedPoint(Vector2 pointFrom, Vector2 pointTo) {
		
		float totalDistance = Vector2.Distance (pointFrom, pointTo);
		float totalWeight = 0f;
		for (int i = 0; i < 5; i++) {
			totalWeight += 1f / Mathf.Pow (BOUNCE_FACTOR, i);
		}
		float estDist = totalDistance / totalWeight;
		Vector2 directionVector = pointTo - pointFrom;
		Vector2 directionNormalized = new Vector2 (directionVector.x / totalDistance, directionVector.y / totalDistance);
		Vector2 estimatedPoint = pointFrom + new Vector2 (directionNormalized.x * estDist, directionNormalized.y * estDist);
		return estimatedPoint;
	}
	#endregion

	public void ResetGetGoal () {
		mGetGoal = false;
		mCountGoalBounce = 0;
	}

	public void SetMakeGoal(float hShot) {
		mGetGoal = true;
		mHeightGoalShot = hShot;

		SetLayerOrder (BALL_LAYER_ORDER_GET_GOAL);
	}

	public void StopFlying () {
		onAir = false;
		mIsKeepable = true;
		ClearRegisterCatchBallPlayer ();
		ClearEffect ();

		if (mSpecialShot != null && !mSpecialShot.mDone) {
			mSpecialShot.Done ();
		}
		ShowSprite ();
	}

	public void ClearEffect () {
		if (mOnEffect) {
			mOnEffect = false;
			Destroy (mGoEffect);
			mGoEffect = null;
		}
	}

	public void SetLayerOrder (int layer) {
		GetComponent<SpriteRenderer> ().sortingOrder = layer;
		goBallShadow.GetComponent<SpriteRenderer> ().sortingOrder = layer - 1;
	}

	public void SetBallPositionSmooth (Vector2 destination, float smoothTime) {
		Vector2 oldPos = mTransform.localPosition;
		Vector2 newPos = Vector2.SmoothDamp (oldPos, destination, ref velocity, smoothTime);
		mTransform.localPosition = newPos;

		float deltaDist = Vector2.Distance (newPos, oldPos);
		if (deltaDist > 0.1) {
			mTransform.localPosition = destination;
		}
	}

	public void SetBallPosition(Vector2 destination) {

		mTransform.localPosition = destination;
	}

	public void SetBallPosition2(Vector2 pos) {
		StopFlying ();
		mTransform.localPosition = pos;
	}

	public void SetScale(float scale) {
		float newScale = mScaleInit * scale;
		mTransform.localScale = new Vector3 (newScale, newScale, 1);
	}

	public void ResetScale() {
		mTransform.localScale = new Vector3 (mScaleInit, mScaleInit, 1);
	}
}
