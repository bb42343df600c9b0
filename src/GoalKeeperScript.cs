/*
 * Implements the goalkeeper on top of BasePlayerScript. InitPlayer derives speeds and penalty-box
 * bounds from Waypoints for the keeper's side. LoadUniform swaps the kit sprites. PlayAnimation
 * maps integer ids to Animator states and clears the catch and punch flags. Movement methods (run,
 * walk, fly, controller) step a little each call and mostly return an arrival flag; they refuse to
 * move while an action animation plays. Releasing the ball takes two steps. PassTo chooses a pass
 * or a throw, stores the target, kick type and duration, and starts the animation. KickBall later
 * launches the ball from those stored values. Each Update, the held ball is pinned to a hand or
 * foot point and the dash cooldown is counted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoalKeeperScript : BasePlayerScript
{		
	/// <summary>
	/// Animation ids are compared against mCurrentAnimation. ANIMATION_DASH reuses the low-punch
	/// Animator state.
	/// </summary>
	public const int ANIMATION_IDLE = 1;
	public const int ANIMATION_RUN = 2;
	public const int ANIMATION_WALK = 3;
	public const int ANIMATION_CATCH_HIGH = 4;
	public const int ANIMATION_CATCH_LOW = 5;
	public const int ANIMATION_THROW_LOW = 6;
	public const int ANIMATION_THROW_HIGH = 7;
	public const int ANIMATION_PUNCH_HIGH = 8;
	public const int ANIMATION_PUNCH_LOW = 9;
	public const int ANIMATION_FLY_UP = 10;
	public const int ANIMATION_FLY_DOWN = 11;
	public const int ANIMATION_PASS = 12;
	public const int ANIMATION_STAND_UP_FROM_FLY_UP = 13;
	public const int ANIMATION_STAND_UP_FROM_FLY_DOWN = 14;
	public const int ANIMATION_DASH = 15;
	public const int ANIMATION_WALL_SUMMON = 16;
	public const int ANIMATION_GK_FALL = 17;


	/// <summary>
	/// Offset added to the keeper's sorting order so a held ball is drawn in front of the keeper.
	/// </summary>
	private const int LAYER_ORDER_BALL = 10;
	/// <summary>
	/// Seconds that mCountDownDashable must exceed before Update sets mDashAvaiable back to true.
	/// </summary>
	private const float TIME_DISABLE_DASH = 4.0f;


	public GameObject mGoHandKeepBall;

	/// <summary>
	/// PlayAnimation sets this and the three flags below it to false when the matching catch or
	/// punch animation starts.
	/// </summary>
	[HideInInspector]
	public bool 	mHighCatchAvailable;
	[HideInInspector]
	public bool 	mLowCatchAvailable;
	[HideInInspector]
	public bool 	mHighPunchAvailable;
	[HideInInspector]
	public bool 	mLowPunchAvailable;
	/// <summary>
	/// AniStandUp sets this to false before starting a stand-up animation.
	/// </summary>
	[HideInInspector]
	public bool 	mStandUpDone;
	/// <summary>
	/// Chooses throw over pass in PassTo, and the hand over the foot as the hold point in HoldBall.
	/// </summary>
	[HideInInspector]
	public bool 	hasBallByHand;
	/// <summary>
	/// The default of 1 holds until InitPlayer replaces this speed and mDashSpeed with values
	/// scaled from the field.
	/// </summary>
	[HideInInspector]
	public float 	mFlySpeed = 1.0f;
	[HideInInspector]
	public float 	mDashSpeed = 1.0f;
	[HideInInspector]
	public bool		mDashAvaiable = true;

	private GoalKeeperUniform mUniform;
	
	/// <summary>
	/// These four points are set per side by InitPlayer and bound the area IsPointOutOfBox allows.
	/// </summary>
	private Vector2 mPointBoxTop;
	private Vector2 mPointBoxBottom;
	private Vector2 mPointGoalLineTop;
	private Vector2 mPointGoalLineBottom;

	/// <summary>
	/// Start sets both components to the same random value in [0.05, 0.1].
	/// </summary>
	private Vector2 vOffsetAvoidBlink;

	/// <summary>
	/// Pending kick written by the pass and throw methods and read by KickBall when the ball is
	/// released.
	/// </summary>
	private Vector2 mPointKickTo = Vector2.zero;

	private Transform mTransformHand;

	private Transform mPointKeepBallByFoot;

	private GoalKeeperAI mAi;

	private int mKickType = BallScript.TYPE_PASS_LOW;

	/// <summary>
	/// The value -1 stands until the first pass or throw stores a real duration.
	/// </summary>
	private float mBallFlyDuration = -1;

	private float mCountDownDashable;

	/// <summary>
	/// Seconds since PossesBall. HoldBall uses the first 0.5 s to pull the ball in smoothly.
	/// </summary>
	private float mCountTimeHoldBall;

	/// <summary>
	/// mGoHandKeepBall must be assigned, because its transform is read here. The child path must
	/// also exist, or the foot-point methods fail later on a null transform.
	/// </summary>
	public override void Awake()
	{
		base.Awake ();
		mAi = GetComponent<GoalKeeperAI> ();
		mTransformHand = mGoHandKeepBall.transform;
		mPointKeepBallByFoot = mTransform.Find ("PointGuide/PointKeepBallByFoot");
	}

	public override void Start()
	{
		base.Start ();
		float rdVal = UnityEngine.Random.Range (0.05f, 0.1f);
		vOffsetAvoidBlink = new Vector2 (rdVal, rdVal);
		AniIdle ();
	}

	/// <summary>
	/// Speeds scale with field length. A length of 50 gives a run speed of 50 / 10 * 0.8 = 4 per
	/// second, a dash speed of 6 and a fly speed of 4. Side A takes the A box and the left goal
	/// line; side B takes the B box and the right goal line.
	/// </summary>
	public void InitPlayer(Waypoints wp)
	{
		mPlayerId = Utils.GetUniquePlayerId (mPlayerId);

		mPlayerSpeed = wp.mFieldLength / 10.0f * 0.8f;
		mDashSpeed = mPlayerSpeed * 1.5f;
		mFlySpeed = mPlayerSpeed;

		GoalKeeperAI ai = GetComponent<GoalKeeperAI> ();
		ai.LoadWayPoints (wp);

		if (mSide == GameSide.A) 
		{
			mPointBoxTop 		= wp.pointBoxTopA;
			mPointBoxBottom 	= wp.pointBoxBottomA;
			mPointGoalLineTop 	= wp.pointFieldTopLeft;
			mPointGoalLineBottom= wp.pointFieldBottomLeft;
		}
		else
		{
			mPointBoxTop 		= wp.pointBoxTopB;
			mPointBoxBottom 	= wp.pointBoxBottomB;
			mPointGoalLineTop 	= wp.pointFieldTopRight;
			mPointGoalLineBottom= wp.pointFieldBottomRight;	
		}
		
	}

	/// <summary>
	/// Sprites load from one sheet, and a parallel array of their names lets Array.IndexOf find
	/// each one. A name missing from the sheet gives index -1, and indexing spList then throws.
	/// </summary>
	public void LoadUniform(GoalKeeperUniform uniform)
	{
		mUniform = uniform;
		Sprite[] spList = Resources.LoadAll<Sprite> ("Models/kits_clothes/mapping_styles");
		string[] spNameList = new string[spList.Length];
		for(int i = 0; i < spNameList.Length; i++)
		{
			spNameList [i] = spList[i].name;
		}

		string nameLeftShoulder;
		string nameRightShoulder;
		string nameBody;
		string nameSpriteFlyUp;
		string nameSpriteFlyDown;

		if(mUniform == GoalKeeperUniform.BackWhite)
		{
			//sleeve (mass role -sleeve)
			nameLeftShoulder = "goal_keeper_1";
			nameRightShoulder = "goal_keeper_2";
			//body
			nameBody = "goal_keeper_12";
			nameSpriteFlyUp = "goal_keeper_21";
			nameSpriteFlyDown = "goal_keeper_19a";
		}
		else
		{
			//sleeve (mass role -sleeve)
			nameLeftShoulder = "goal_keeper_5";
			nameRightShoulder = "goal_keeper_6";
			//body
			nameBody = "goal_keeper_10";
			nameSpriteFlyUp = "goal_keeper_20";
			nameSpriteFlyDown = "goal_keeper_19";
		}

		// The true argument includes inactive children, so fly sprites on hidden objects are
		// swapped too.
		Transform[] listTransform = mTransform.GetComponentsInChildren<Transform> (true);
		foreach(Transform tf in listTransform)
		{
			GameObject go = tf.gameObject;
			if(go.tag.Equals ("Gk_Body") == true)
			{
				tf.GetComponent<SpriteRenderer> ().sprite = spList[Array.IndexOf (spNameList, nameBody)];
			}

			if(go.tag.Equals ("Gk_Left_Shoulder") == true)
			{
				tf.GetComponent<SpriteRenderer> ().sprite = spList[Array.IndexOf (spNameList, nameLeftShoulder)];
			}
			if(go.tag.Equals ("Gk_Right_Shoulder") == true)
			{
				tf.GetComponent<SpriteRenderer> ().sprite = spList[Array.IndexOf (spNameList, nameRightShoulder)];
			}

			if(go.tag.Equals ("Gk_Fly_Up") == true)
			{
				tf.GetComponent<SpriteRenderer> ().sprite = spList[Array.IndexOf (spNameList, nameSpriteFlyUp)];
			}

			if(go.tag.Equals ("Gk_Fly_Down") == true)
			{
				tf.GetComponent<SpriteRenderer> ().sprite = spList[Array.IndexOf (spNameList, nameSpriteFlyDown)];
			}


		} 
	}

	/// <summary>
	/// Calling with the id already playing returns at once, so per-frame calls do not restart the
	/// clip. An id with no branch still updates mCurrentAnimation but plays nothing.
	/// </summary>
	public void PlayAnimation(int animationId)
	{
		if (goMesh == null)
		{
			return;
		}
		if (mCurrentAnimation == animationId)
		{
			return;
		}
		mCurrentAnimation = animationId;

		Animator mAnimator = goMesh.GetComponent<Animator>();
		if (animationId == ANIMATION_IDLE)
		{
			mAnimator.Play("GK_ide");
		}
		else if (animationId == ANIMATION_RUN)
		{
			mAnimator.Play("GK_run");
		}
		else if (animationId == ANIMATION_WALK)
		{
			mAnimator.Play("GK_walk");
		}
		else if (animationId == ANIMATION_CATCH_HIGH)
		{
			mHighCatchAvailable = false;
			mAnimator.Play("GK_catchup");
		}
		else if (animationId == ANIMATION_CATCH_LOW)
		{
			mLowCatchAvailable = false;
			mAnimator.Play("GK_catchdown");
		}
		else if (animationId == ANIMATION_THROW_LOW)
		{
			mAnimator.Play("GK_lowthrow");
		}
		else if (animationId == ANIMATION_THROW_HIGH)
		{
			mAnimator.Play("GK_highthrow");
		}
		else if (animationId == ANIMATION_PUNCH_HIGH)
		{
			mHighPunchAvailable = false;
			mAnimator.Play("GK_highpunch");
		}
		else if (animationId == ANIMATION_PUNCH_LOW)
		{
			mLowPunchAvailable = false;
			mAnimator.Play("GK_lowpunch");
		}
		else if (animationId == ANIMATION_FLY_UP)
		{
			mAnimator.Play("GK_up");
		}
		else if (animationId == ANIMATION_FLY_DOWN)
		{
			mAnimator.Play("GK_down");
		}
		else if(animationId == ANIMATION_PASS)
		{
			// The kick sound plays only when the pass animation starts anew, because of the
			// same-id guard above.
			weldarel.GGSoundManager.getInstance().playSFX("kick");
			mAnimator.Play("GK_pas");
		}

		else if(animationId == ANIMATION_STAND_UP_FROM_FLY_UP)
		{
			mAnimator.Play ("Standup");
		}

		else if(animationId == ANIMATION_STAND_UP_FROM_FLY_DOWN)
		{
			mAnimator.Play ("Standup_2");
		}
		
		else if(animationId == ANIMATION_DASH)
		{
			mAnimator.Play ("GK_lowpunch");
		}

		else if(animationId == ANIMATION_WALL_SUMMON)
		{
			mAnimator.Play ("Skill_defend");
		}

		else if(animationId == ANIMATION_GK_FALL)
		{
			mAnimator.Play ("Fall_skill");
		}
	}

	public void AniIdle()
	{
		PlayAnimation (ANIMATION_IDLE);
	}

	public void AniRun()
	{
		PlayAnimation (ANIMATION_RUN);
	}

	public void AniFlyUp()
	{
		PlayAnimation (ANIMATION_FLY_UP);
	}

	public void AniFlyDown()
	{
		PlayAnimation (ANIMATION_FLY_DOWN);
	}

	public void AniWalk()
	{
		PlayAnimation (ANIMATION_WALK);
	}

	public void AniCatchHigh()
	{
		PlayAnimation (ANIMATION_CATCH_HIGH);
	}

	public void AniCatchLow()
	{
		PlayAnimation (ANIMATION_CATCH_LOW);
	}

	public void AniPunchHigh()
	{
		PlayAnimation (ANIMATION_PUNCH_HIGH);
	}

	public void AniPunchLow()
	{
		PlayAnimation (ANIMATION_PUNCH_LOW);
	}

	public void AniThrowHigh()
	{
		PlayAnimation (ANIMATION_THROW_HIGH);
	}

	public void AniThrowLow()
	{
		PlayAnimation (ANIMATION_THROW_LOW);
	}

	public void AniPass()
	{
		PlayAnimation (ANIMATION_PASS);
	}

	public void AniDash()
	{
		PlayAnimation (ANIMATION_DASH);
	}

	/// <summary>
	/// Because of PlayAnimation's same-id guard, the clip does not restart if the same stand-up is
	/// already current, even though mStandUpDone is cleared.
	/// </summary>
	public void AniStandUp(bool flyUp)
	{
		mStandUpDone = false;
		if(flyUp == true)
		{
			PlayAnimation (ANIMATION_STAND_UP_FROM_FLY_UP);
		}
		else
		{
			PlayAnimation (ANIMATION_STAND_UP_FROM_FLY_DOWN);
		}
	}

	public void AniWallSummon()
	{
		PlayAnimation (ANIMATION_WALL_SUMMON);
	}

	public void AniFall()
	{
		PlayAnimation (ANIMATION_GK_FALL);
	}
		
	public Vector2 GetWorldSpacePointKeepBallByFoot() //khi keeper bắt bóng từ phía dưới, bóng sẽ đc giữ ở vị trí này
	{
		return mPointKeepBallByFoot.position;
	}

	/// <summary>
	/// The foot point's local offset is scaled by the absolute x scale, and its x is negated when
	/// the keeper faces left. For example, local (0.3, -0.2) with scale x of -2 facing left gives
	/// (0.6, -0.4), then (-0.6, -0.4).
	/// </summary>
	public Vector2 GetLocalPointKeepBallByFoot()
	{
		Vector2 posOrgLocal = mPointKeepBallByFoot.localPosition;
		float absScaleX = Mathf.Abs(mTransform.localScale.x);
		posOrgLocal *= absScaleX; //- một hành động phòng hờ - hoàn toàn có thể bỏ qua trong thực tế

		//posOrgLocal là của Right - tọa độ "ĐÚNG" theo trục x
		//để có localposition của trục Left thì ta chỉ việc quay x lại
		Vector2 posLocal;
		if(mFacing == GameDirection.Right)
		{
			posLocal = new Vector2(posOrgLocal.x , posOrgLocal.y);
		}
		else
		{
			posLocal = new Vector2(-posOrgLocal.x, posOrgLocal.y);
		}
		
		return posLocal;

	}

	/// <summary>
	/// Moves along mAngleControllerRad at the pure speed. The move is tested with the foot point
	/// added, since that is where the ball sits. If the foot point would leave the box, the
	/// position stays the same, though the run animation and facing have already changed.
	/// </summary>
	public void RunByController(float deltaTime)
	{
		if(float.IsNaN (mAngleControllerRad) == true)
		{
			AniIdle();
			return;
		}

		AniRun();
		
		float speed = GetSpeedPure ();
		float moveDistFrame = speed * deltaTime;
		Vector2 posCurrent = GetCurrentPosition ();
		float moveMoveDistFrameX = Mathf.Cos (mAngleControllerRad) * moveDistFrame;
		float moveMoveDistFrameY = Mathf.Sin (mAngleControllerRad) * moveDistFrame;
		Vector2 posNew = new Vector2 (posCurrent.x + moveMoveDistFrameX, posCurrent.y + moveMoveDistFrameY);
		if(moveMoveDistFrameX < 0)
		{
			FaceLeft();
		}
		else
		{
			FaceRight();
		}

		Vector2 posNewEstimate = posNew + GetLocalPointKeepBallByFoot(); //gk cho quả bóng vào chân phản xạ - toạ độ xung quanh chân :)

		if(IsPointOutOfBox (posNewEstimate) == false)
		{
			SetPlayerPosition (posNew);
		}
	}

	/// <summary>
	/// A point is outside if it lies above the box top or below the box bottom in y. For side A, it
	/// must also give IsPointAtLeft true for the box line and false for the goal line to count as
	/// inside; side B needs the opposite results.
	/// </summary>
	private bool IsPointOutOfBox(Vector2 point)
	{
		if(point.y > mPointBoxTop.y)
		{
			return true;
		}

		if(point.y < mPointBoxBottom.y)
		{
			return true;
		}

		bool isRightOfLineBoxTopBottom = Utils.IsPointAtLeft (mPointBoxTop, mPointBoxBottom, point);

		if(mSide == GameSide.A && isRightOfLineBoxTopBottom == false)
		{
			return true;
		}

		if(mSide == GameSide.B && isRightOfLineBoxTopBottom == true)
		{
			return true;
		}

		//vạch ngang
		bool isRightOfLineGoalTopBottom = Utils.IsPointAtLeft (mPointGoalLineTop, mPointGoalLineBottom, point);

		if(mSide == GameSide.A && isRightOfLineGoalTopBottom == true)
		{
			return true;
		}

		if(mSide == GameSide.B && isRightOfLineGoalTopBottom == false)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Clears possession on every player and keeper, this one included, before taking it. Setting
	/// hasBall after those LostBall calls keeps it from being undone. The reset hold timer makes
	/// HoldBall pull the ball in smoothly again.
	/// </summary>
	public void PossesBall(bool useHand = true)
	{
		List<PlayerWrapper> listPlayer = MatchSceneScript.Instance.mGameStats.mLstWrapperAllPlayer;
		List<GkWrapper> listGk = MatchSceneScript.Instance.mGameStats.mLstWrapperAllGk;

		hasBallByHand = useHand;
		mCountTimeHoldBall = 0;
		
		
		foreach (PlayerWrapper wrap in listPlayer)
		{
			wrap.mPs.LostBall ();
		}
		
		foreach (GkWrapper wrap in listGk)
		{
			wrap.mGs.LostBall();
		}
		
		BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
		hasBall = true;
		ball.SetPossession (mPlayerId);
		ball.StopFlying ();
		
		MatchSceneScript.Instance.SetLastTouchBall (this);
	}

	/// <summary>
	/// If the caller passes no duration, it comes from the distance to pointTo. The low variants
	/// then aim at a bounce-adjusted point but keep this already-filled duration. Equal x faces
	/// left. Type 1 means low and any other type high; the hand or foot choice follows
	/// hasBallByHand.
	/// </summary>
	public void PassTo(Vector2 pointTo, float duration = -1)
	{
		float distance = Vector2.Distance (GetCurrentPosition (), pointTo);

		PassTimeAndType passInfo = Utils.GetTimeToPass (distance);
		if(duration < 0)
		{
			duration = passInfo.duration;
		}

		MatchNetworkProcessor mMatchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
		Vector2 posCurrent = GetCurrentPosition();
		if(pointTo.x > posCurrent.x)
		{
			FaceRight();
			if(mMatchNetworkProcessor != null)
			{
				mMatchNetworkProcessor.PlayerSetFacing (mPlayerId, GameDirection.Right);
			}
		}
		else
		{
			FaceLeft();
			if(mMatchNetworkProcessor != null)
			{
				mMatchNetworkProcessor.PlayerSetFacing (mPlayerId, GameDirection.Left);
			}
		}

		if(hasBallByHand == false)
		{
			if(passInfo.type == 1)
			{
				LowPassTo (pointTo, duration);
			}
			else
			{
				HighPassTo (pointTo, duration);
			}
		}
		else
		{
			if(passInfo.type == 1)
			{
				LowThrowTo (pointTo, duration);
			}
			else
			{
				HighThrowTo (pointTo, duration);
			}
		}




	}

	/// <summary>
	/// Runs only while holding the ball by foot. A call that does not match how the ball is held
	/// changes nothing.
	/// </summary>
	private void LowPassTo(Vector2 pointPassTo, float ballFlyDuration = -1)
	{
		if(hasBall == true && hasBallByHand == false)
		{
			BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
			Vector2 ballPosition = ball.GetBallPosition();

			// The kick is aimed at a point chosen so the ball's bounce lands at pointPassTo.
			Vector2 pointToKick = BallScript.EstimatePointPassToBounceToExpectedPoint (ballPosition, pointPassTo);

			if(ballFlyDuration < 0)
			{
				float distance = Vector2.Distance (GetCurrentPosition (), pointToKick);
				ballFlyDuration = Utils.GetTimeToPass (distance).duration;
			}

			// Nothing leaves the keeper here; KickBall later uses these three values to launch the
			// ball.
			mPointKickTo = pointToKick;
			mKickType = BallScript.TYPE_PASS_LOW;
			mBallFlyDuration = ballFlyDuration;

			PlayAnimation (ANIMATION_PASS);

			MatchNetworkProcessor mMatchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if(mMatchNetworkProcessor != null)
			{
				mMatchNetworkProcessor.GkMakeAnimation (mPlayerId, ANIMATION_PASS);
			}

		}
	}

	private void HighPassTo(Vector2 pointPassTo, float ballFlyDuration = -1)
	{
		if(hasBall == true && hasBallByHand == false)
		{
			if(ballFlyDuration < 0)
			{
				float distance = Vector2.Distance (GetCurrentPosition (), pointPassTo);
				ballFlyDuration = Utils.GetTimeToPass (distance).duration;
			}

			mPointKickTo = pointPassTo;
			mKickType = BallScript.TYPE_PASS_HIGH;
			mBallFlyDuration = ballFlyDuration;

			PlayAnimation (ANIMATION_PASS);

			MatchNetworkProcessor mMatchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if(mMatchNetworkProcessor != null)
			{
				mMatchNetworkProcessor.GkMakeAnimation (mPlayerId, ANIMATION_PASS);
			}
		}
	}

	/// <summary>
	/// Runs only while holding the ball by hand. The target is adjusted for the bounce, as in
	/// LowPassTo.
	/// </summary>
	private void LowThrowTo(Vector2 pointThrowTo, float ballFlyDuration = -1)
	{
		if(hasBall == true && hasBallByHand == true)
		{
			BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
			Vector2 ballPosition = ball.GetBallPosition();
			
			Vector2 pointToKick = BallScript.EstimatePointPassToBounceToExpectedPoint (ballPosition, pointThrowTo);

			if(ballFlyDuration < 0)
			{
				float distance = Vector2.Distance (GetCurrentPosition (), pointToKick);
				ballFlyDuration = Utils.GetTimeToPass (distance).duration;
			}
			
			mPointKickTo = pointToKick;
			mKickType = BallScript.TYPE_PASS_LOW;
			mBallFlyDuration = ballFlyDuration;

			PlayAnimation (ANIMATION_THROW_LOW); //by hand

			MatchNetworkProcessor mMatchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if(mMatchNetworkProcessor != null)
			{
				mMatchNetworkProcessor.GkMakeAnimation (mPlayerId, ANIMATION_THROW_LOW);
			}
		}
	}

	private void HighThrowTo(Vector2 pointThrowTo, float ballFlyDuration = -1)
	{
		if(hasBall == true && hasBallByHand == true)
		{
			if(ballFlyDuration < 0)
			{
				float distance = Vector2.Distance (GetCurrentPosition (), pointThrowTo);
				ballFlyDuration = Utils.GetTimeToPass (distance).duration;
			}
			
			mPointKickTo = pointThrowTo;
			mKickType = BallScript.TYPE_PASS_HIGH;
			mBallFlyDuration = ballFlyDuration;

			PlayAnimation (ANIMATION_THROW_HIGH);  //by hand

			MatchNetworkProcessor mMatchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if(mMatchNetworkProcessor != null)
			{
				mMatchNetworkProcessor.GkMakeAnimation (mPlayerId, ANIMATION_THROW_HIGH);
			}
		}
	}

	/// <summary>
	/// This does nothing when the keeper's AI has mDisableAiForMultiPlayer set. LostBall runs
	/// before the ball is launched, so HoldBall stops pinning it.
	/// </summary>
	public void KickBall()
	{
		if(mAi.mDisableAiForMultiPlayer == true)
		{
			return;
		}

		if(hasBall == true)
		{
			LostBall();
			BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
			// TYPE_PASS_LOW or any unknown value gives a low pass; the two shoot types are never
			// set in this class.
			if(mKickType == BallScript.TYPE_PASS_HIGH)
			{
				ball.HighPass(this, ball.GetBallPosition(), mPointKickTo, mBallFlyDuration);
			}
			else if(mKickType == BallScript.TYPE_HIGH_SHOOT)
			{
				ball.ShootHigh(this, ball.GetBallPosition(), mPointKickTo, mBallFlyDuration);
			}
			else if(mKickType == BallScript.TYPE_LOW_SHOOT)
			{
				ball.ShootLow(this, ball.GetBallPosition(), mPointKickTo, mBallFlyDuration);
			}
			else
			{
				ball.LowPass(this, ball.GetBallPosition(), mPointKickTo, mBallFlyDuration);
			}
		}
	}

	/// <summary>
	/// Idle, run, walk and both fly animations count as free. Every other id, including one with no
	/// branch in PlayAnimation, counts as an action that blocks movement.
	/// </summary>
	public bool IsOnActionAnimation()
	{
		if(mCurrentAnimation == ANIMATION_RUN || mCurrentAnimation == ANIMATION_IDLE || mCurrentAnimation == ANIMATION_WALK || 
		   mCurrentAnimation == ANIMATION_FLY_UP || mCurrentAnimation == ANIMATION_FLY_DOWN)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A held ball follows the keeper's order, offset by LAYER_ORDER_BALL, so it stays drawn in
	/// front.
	/// </summary>
	public override void SetLayerOrder(int orderLayer)
	{
		base.SetLayerOrder (orderLayer);
		if(hasBall == true)
		{
			BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
			ball.SetLayerOrder(orderLayer + LAYER_ORDER_BALL);
		}
	}

	/// <summary>
	/// Steps toward pointTo at fly speed, or half speed when falling. When the step would
	/// overshoot, the keeper snaps to pointTo and the method returns true. For example, speed 4 and
	/// deltaTime 0.05 give a 0.2 step, so a target 0.15 away is reached this call. At the target
	/// itself, Atan2(0,0) is 0, so the 0.2 step overshoots and the call returns true.
	/// </summary>
	public bool FlyToPoint(Vector2 pointTo, bool isUp, float deltaTime, bool isFall = false)
	{
		if(IsOnActionAnimation() == true)
		{
			return false;
		}

		Vector2 posCurrent = GetCurrentPosition ();

		if(isUp)
		{
			AniFlyUp();
		}
		else
		{
			AniFlyDown();
		}


		Vector2 directionVector = pointTo - posCurrent;
		float direction = Mathf.Atan2 (directionVector.y, directionVector.x);

		float speed = mFlySpeed;
		if(isFall == true)
		{
			speed = mFlySpeed * 0.5f; //when fall going to slow
		}


		float moveDistFrame = speed * deltaTime;
		float moveMoveDistFrameX = Mathf.Cos (direction) * moveDistFrame;
		float moveMoveDistFrameY = Mathf.Sin (direction) * moveDistFrame;
		Vector2 posNew = new Vector2 (posCurrent.x + moveMoveDistFrameX, posCurrent.y + moveMoveDistFrameY);
		
		float distanceMove = Vector2.Distance (posCurrent, posNew);
		float distanceToPoint = Vector2.Distance (posCurrent, pointTo);
		
		bool moveDone = false;
		if(distanceMove > distanceToPoint)
		{
			SetPlayerPosition (pointTo);
			moveDone = true;
		}
		else
		{
			SetPlayerPosition (posNew);
			moveDone = false;
		}

		return moveDone;
	}

	/// <summary>
	/// Run and walk differ only in speed. MoveToPoint plays the run animation for both.
	/// </summary>
	public bool RunToPoint(Vector2 pointTo, float deltaTime)
	{
		return MoveToPoint (pointTo, GetSpeedPure (), deltaTime);
	}

	public bool WalkToPoint(Vector2 pointTo, float deltaTime)
	{
		float speed = GetSpeedPure () * 0.5f;
		return MoveToPoint (pointTo, speed, deltaTime);
	}

	/// <summary>
	/// Returns false without moving during an action animation. Exact equality with the target
	/// plays idle and returns true. Otherwise a step exactly equal to the remaining distance moves
	/// onto the target but returns false, and the next call reports arrival through the equality
	/// check.
	/// </summary>
	private bool MoveToPoint(Vector2 pointTo, float speed, float deltaTime)
	{
		if(IsOnActionAnimation() == true)
		{
			return false;
		}
		
		Vector2 posCurrent = GetCurrentPosition ();
		
		if(pointTo.x == posCurrent.x && pointTo.y == posCurrent.y)
		{
			AniIdle();
			return true;
		}
		
		AniRun();
		
		Vector2 directionVector = pointTo - posCurrent;
		float direction = Mathf.Atan2 (directionVector.y, directionVector.x);

		float moveDistFrame = speed * deltaTime;
		float moveMoveDistFrameX = Mathf.Cos (direction) * moveDistFrame;
		float moveMoveDistFrameY = Mathf.Sin (direction) * moveDistFrame;
		Vector2 posNew = new Vector2 (posCurrent.x + moveMoveDistFrameX, posCurrent.y + moveMoveDistFrameY);
		
		float distanceMove = Vector2.Distance (posCurrent, posNew);
		float distanceToPoint = Vector2.Distance (posCurrent, pointTo);
		
		bool moveDone = false;
		if(distanceMove > distanceToPoint)
		{
			SetPlayerPosition (pointTo);
			moveDone = true;
		}
		else
		{
			SetPlayerPosition (posNew);
			moveDone = false;
		}

		return moveDone;
	}

	/// <summary>
	/// Pins the ball each frame while the keeper has it. In single player, a ball more than 2 units
	/// from the keeper ends possession. The hand point falls back to the keeper's own position when
	/// no hand object is set.
	/// </summary>
	public void HoldBall(float deltaTime)
	{
		if(IsHasBall() == true)
		{
			mCountTimeHoldBall += deltaTime;
			BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
			Vector2 ballPosition = ball.GetBallPosition ();
			Vector2 gkPosition = GetCurrentPosition ();

			float distance = Vector2.Distance (ballPosition, gkPosition);
			
			if(distance > 2 && StaticData.mMultiPlayer == false)
			{
				Debug.Log ("------ Gk Lost ball");
				LostBall ();
			}
			else
			{
				Vector2 pointBallHold = Vector2.zero;

				if(hasBallByHand == true)
				{
					if(mGoHandKeepBall == null)
					{
						pointBallHold = GetCurrentPosition();
					}
					else
					{
						pointBallHold = mTransformHand.position;
					}
				}
				else
				{
					pointBallHold = GetWorldSpacePointKeepBallByFoot();
				}

				if(mCountTimeHoldBall < 0.5f) //ball comes keeper later - this time from different point is not logical in reality - keeper can catch ball faster :)
				{
					// The smoothing time shrinks as holding goes on. At 0 s it is 0.1, at 0.25 s
					// it is 0.1 - 0.5 * 0.08 = 0.06, and just before 0.5 s it is about 0.02; after
					// that the ball is placed directly.
					float percentTime = mCountTimeHoldBall / 0.5f;
					float time = 0.1f - percentTime * 0.08f;

					ball.SetBallPositionSmooth(pointBallHold, time);
				}
				else
				{
					ball.SetBallPosition(pointBallHold);
				}
			}
		}
	}

	public override void Update()
	{
		// Holding runs after the base update and before the dash cooldown.
		base.Update ();
		float deltaTime = Time.deltaTime;
		HoldBall (deltaTime);

		if(mDashAvaiable == false)
		{
			mCountDownDashable += deltaTime;
			if(mCountDownDashable > TIME_DISABLE_DASH)
			{
				mDashAvaiable = true;
			}
		}
	}







}
