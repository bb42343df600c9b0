/*
 * Drives one outfield footballer during a match: it tracks stamina, lowers speed and skill points
 * when the player is tired or pushed, moves the player toward targets with the matching Animator
 * state, and keeps a held ball fixed to the foot or hand. Kicking takes two steps. The shoot and
 * pass methods store a target, a kick type and a fly time and start an animation, and KickBall
 * later reads those fields to launch the ball through the shared BallScript. PossesBall takes the
 * ball away from every other player and keeper. Each frame, Update runs HoldBall, drains or
 * refills stamina and ends the pushed state when its time runs out. When a MatchNetworkProcessor
 * exists, facing and kick animations are also reported to it.
 */
using UnityEngine;
using System.Collections.Generic;
using weldarel;

public class PlayerScript : BasePlayerScript {
	/// <summary>
	/// PlayAnimation maps each of these ids to an Animator state name, and mCurrentAnimation stores
	/// them. The ids only need to be distinct from one another.
	/// </summary>
	public const int ANIMATION_IDLE = 1;
	public const int ANIMATION_RUN = 2;
	public const int ANIMATION_WALK = 3;
	public const int ANIMATION_PASS = 4;
	public const int ANIMATION_SHOOT = 5;
	public const int ANIMATION_HEADER = 6;
	public const int ANIMATION_BICYCLE_KICK = 61;
	public const int ANIMATION_SLIDE = 8;
	public const int ANIMATION_CHESTER = 9;
	public const int ANIMATION_LOW_CATCH = 10;
	public const int ANIMATION_HIGH_CATCH = 11;
	public const int ANIMATION_FALL_DOWN = 12;
	public const int ANIMATION_FALL_BACK = 13;
	public const int ANIMATION_DASH = 14;
	public const int ANIMATION_SLIDE_SHOT = 15;
	public const int ANIMATION_RUN_AND_PUSH = 16;
	public const int ANIMATION_THROW = 17;
	public const int ANIMATION_CHEERING = 18;
	public const int ANIMATION_CRAZY_CHEERING = 181;
	public const int ANIMATION_CRYING = 19;
	public const int ANIMATION_BURN_OUT = 191;
	public const int ANIMATION_BURN_OUT_SLEEP = 192;
	public const int ANIMATION_JUMP_AVOID = 193;
	public const int ANIMATION_STAND_UP_FROM_BACK = 194;
	public const int ANIMATION_STAND_UP_FROM_DOWN = 195;
	public const int ANIMATION_BLINK_OUT = 20;
	public const int ANIMATION_BLINK_IN = 21;
	public const int ANIMATION_SKILL_PUSH = 22;
	public const int ANIMATION_FIRE_SLIDE = 23;
	public const int ANIMATION_FALL_STUN = 24;
	public const int ANIMATION_SLEEP = 25;
	public const int ANIMATION_INJURY = 26;
	public const int ANIMATION_CREEP = 27;
	
	public const float TIME_SLIDE = 0.5f;
	public const float TIME_JUMP_BICYLE = 0.4f;
	public const float TIME_JUMP_HEADER = 0.5f;
	public const float TIME_JUMP_HIGH_STOP = 0.5f;
	public const float TIME_JUMP_CHEST_STOP = 0.5f;
	public const float TIME_SLIDE_SHOT = 0.1f;
	
	/// <summary>
	/// SetLayerOrder adds this to the holder's sorting order, so a held ball is drawn in front of
	/// the player holding it.
	/// </summary>
	private const int LAYER_ORDER_BALL = 10;
	/// <summary>
	/// Update divides by this fixed 7 to get mRateStamina, so the bar and every stamina check use a
	/// 7-second scale rather than this player's own TIME_STAMINA cap.
	/// </summary>
	private const float TIME_STAMINA_MAX = 7f;
	/// <summary>
	/// Per-status stamina caps in seconds, chosen in InitPlayer from mModel.status: status 1 gives
	/// 4, status 0 gives 5, status 3 gives 6, status 4 gives 7, and any other status gives 3.
	/// </summary>
	private readonly float[] TIME_STAMINA_BY_STATUS = { 3f,4f,5f,6f,7f };

	/// <summary>
	/// This player's stamina cap; Update never refills mStamina above it. With a cap of 3,
	/// mRateStamina can reach at most 3/7 ≈ 0.43.
	/// </summary>
	private float TIME_STAMINA = 7f;
	/// <summary>
	/// When mRateStamina falls below this, GetSpeedWithPush and the pass, shoot and dribble point
	/// overrides all reduce their results.
	/// </summary>
	private const float VALUE_RATE_STAMINA_GOT_EFFECT = 0.35f;

	[HideInInspector]
	public int mShirtColor = 0; 
	[HideInInspector]
	public int mShoesColor = 0; 
	/// <summary>
	/// Awake caches this object's transform as mTransformHand, and HoldBall places the ball there
	/// while hasBallByHand is set.
	/// </summary>
	public GameObject mGoHandKeepBall;
	public GameObject mGoStamina;
	/// <summary>
	/// Update sets its x scale to mRateStamina every frame, so the bar shrinks from full width at 7
	/// seconds of stamina down to zero.
	/// </summary>
	public Transform mTransformStaminaFgr;

	[HideInInspector]
	public bool hasBallByHand = false;
	
	/// <summary>
	/// Each flag is a one-shot permission: the matching Ani method clears it when it plays. The
	/// header, bicycle and slide-shot flags are rolled by the SetXAvailaleByChance methods.
	/// </summary>
	[HideInInspector]
	public bool mHighStopAvailable = false;
	[HideInInspector]
	public bool mChestStopAvailable = false;
	[HideInInspector]
	public bool mHeaderAvailable = false;
	[HideInInspector]
	public bool mBicycleAvaiable = false;
	[HideInInspector]
	public bool mSlideShotAvailable = false;
	
	private GameObject mGoPlayerSlideTo = null;
	public FieldPlayerAI			mAi = null;
	public FieldPosition			mFieldPosition;
	
	[HideInInspector]
	public GameObject 					mWaterTrail;
	
	/// <summary>
	/// InitPlayer sets this to 1.5 times mPlayerSpeed.
	/// </summary>
	[HideInInspector]
	public float 						mSlideSpeed;
	/// <summary>
	/// InitPlayer sets this to 0.7 times mPlayerSpeed.
	/// </summary>
	[HideInInspector]
	public float						mShouderPushSpeed;
	
	private Transform 					mTransformHand; 
	[HideInInspector]
	public bool 						mBePushed = false;
	private float						mCountTimeBePushed;

	/// <summary>
	/// Seconds of dribbling left. Update drains it by 1 each second while this player holds the
	/// ball and is not standing still, and otherwise refills it at mSpeedRecoverStamina each
	/// second. It always stays between 0 and TIME_STAMINA.
	/// </summary>
	private float						mStamina = 7f;
	private float						mSpeedRecoverStamina = 1f;
	[HideInInspector]
	public float						mRateStamina = 1f;
	[HideInInspector]
	public TackleStyle					mLastTackleStyle = TackleStyle.NONE;
	
	/// <summary>
	/// Awake finds these child markers under PointGuide. Each local position, scaled by the
	/// absolute x scale and mirrored for facing, gives where the ball sits for that kind of touch.
	/// </summary>
	private Transform					mPointKeepBall;
	private Transform					mPointHighStop;
	private Transform					mPointChestStop;
	private Transform					mPointHeader;
	private Transform					mPointSlide;
	private Transform					mPointTrail;
	private Transform					mPointBicyle;
	public SpriteRenderer				spriteNumSkill;

	
	[HideInInspector]
	public Vector2 						mPointKickTo = Vector2.zero;
	[HideInInspector]
	public int							mKickType = BallScript.TYPE_PASS_LOW;
	[HideInInspector]
	public float 						mBallFlyDuration = -1;
	[HideInInspector]
	private int							mSpecialShootId = -1;
	
	[HideInInspector]
	public Vector2						mPointSlideTo = Vector2.zero;
	private float						mAngleSlide = float.NaN;
	
	[HideInInspector]
	public bool							mShowWaterTrail = false;

	/// <summary>
	/// PossesBall sets this to false when the ball is taken with the foot. Update sets it back to
	/// true once mCountDelayControllingAction exceeds mDurationDelayControllingAction, which is 0.2
	/// seconds.
	/// </summary>
	public bool							mActionControllingAvailable = false;
	private float						mDurationDelayControllingAction = 0f;
	private float						mCountDelayControllingAction = 0f;
	
	/// <summary>
	/// Seconds since the last PossesBall. During the first 0.5 of them, HoldBall eases the ball
	/// toward the foot instead of snapping it there.
	/// </summary>
	private float						mCountTimeHoldBall = 0f;
	
	/// <summary>
	/// How many seconds the pushed state lasts after the latest BeShoulderPushed call.
	/// </summary>
	private float						TIME_BE_PUSHED = 1f;
	private int mQueueAnimation = -1;
	/// <summary>
	/// Starts far in the past so the first non-forced PlayAnimation call, such as the idle in
	/// Start, is not throttled.
	/// </summary>
	private float						mLastTimePlayAnimation = -99f;
	
	private float cosLastMoveTo;
	private float sinLastMoveTo;
	private Vector2 pointFromLastMoveTo = new Vector2 (-999f, -123f);
	private Vector2 pointToLastMoveTo = new Vector2 (-999f, -123f);

	/// <summary>
	/// Cached visibility of the stamina bar and the sweat effect, so Update only calls SetActive,
	/// Play or Stop when the state actually changes.
	/// </summary>
	private bool mShowStaminaBar;
	private bool mPlaySweat;
	
	/// <summary>
	/// Runs the base setup first, then caches the hand transform, the FieldPlayerAI on the same
	/// object and the PointGuide child markers. It stops the sweat particles so they stay off until
	/// stamina runs out. Every ball-position helper below depends on these Find paths matching the
	/// prefab hierarchy; Transform.Find returns null for a missing child.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		mTransformHand = mGoHandKeepBall.transform;
		mAi = this.GetComponent<FieldPlayerAI>();
		
		mPointKeepBall = transform.Find ("PointGuide/PointKeepBall");
		mPointHighStop = transform.Find ("PointGuide/PointHighStop");
		mPointChestStop = transform.Find ("PointGuide/PointChestStop");
		mPointHeader = transform.Find ("PointGuide/PointHeader");
		mPointBicyle = transform.Find ("PointGuide/PointBicycle");
		mPointSlide = transform.Find ("PointGuide/PointSlide");
		mPointTrail = transform.Find ("PointGuide/PointTrail");
		
		mParticleSweat.GetComponent <ParticleSystem> ().Stop ();
	}
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		// This call is not forced, but it still passes the throttle because mLastTimePlayAnimation
		// starts at -99.
		AniIdle();
	}
	
	// Update is called once per frame
	float  mCountCheckMovingAngle = 0f;
	/// <summary>
	/// Heading in radians of the player's displacement over the last 0.3-second window, from Atan2.
	/// If the player did not move, the result is Atan2(0, 0), which is 0.
	/// </summary>
	public float mMovingAngle = 0f;
	Vector2 mPosMovingLast = Vector2.zero;

	public override void Update ()
	{
		base.Update ();
		float deltaTime = Time.deltaTime;

		mCountCheckMovingAngle += deltaTime;
		// The heading is sampled once per 0.3-second window, using the whole displacement over
		// that window. A move of (1, 1) within the window gives an angle of π/4.
		if (mCountCheckMovingAngle > 0.3f)
		{
			Vector2 posMoving = GetCurrentPosition();

			Vector2 diffPos = posMoving - mPosMovingLast;

			mMovingAngle = Mathf.Atan2(diffPos.y, diffPos.x);

			mCountCheckMovingAngle = 0f;
			mPosMovingLast = posMoving;
		}


		// Counts up the delay that PossesBall set. Until it passes, mActionControllingAvailable
		// stays false.
		if (!mActionControllingAvailable) 
		{
			mCountDelayControllingAction += deltaTime;
			if (mCountDelayControllingAction > mDurationDelayControllingAction)
			{
				mActionControllingAvailable = true;
			}
		}
		
		// HoldBall runs before the stamina step, so if it drops the ball this frame, the stamina
		// and bar checks below already see the new possession state.
		HoldBall (deltaTime);

		// Update stamina
		if (IsHasBall ())
		{
			// Holding the ball while standing still costs no stamina, and moving with it drains 1
			// each second. With a TIME_STAMINA of 5, that gives 5 seconds of dribbling before
			// mStamina reaches 0.
			if (!mStayStill)
			{
				mStamina -= deltaTime;
				if (mStamina < 0)
				{
					mStamina = 0f;
				}
			}
		}
		else
		{
			// With the default recovery rate of 1, refilling from 0 to a cap of 7 takes 7 seconds
			// off the ball.
			mStamina += mSpeedRecoverStamina * deltaTime;
			if (mStamina > TIME_STAMINA)
			{
				mStamina = TIME_STAMINA;
			}
		}
		
		if (IsHasBall ())
		{
			if (!mShowStaminaBar)
			{
				mGoStamina.SetActive (true);
				mShowStaminaBar = true;
			}
		}
		else
		{
			if (mShowStaminaBar)
			{
				mGoStamina.SetActive (false);
				mShowStaminaBar = false;
			}
		}
		
		// The rate is measured against the fixed 7-second maximum, so only a player with a cap of
		// 7 can show a full bar. A cap of 4 shows at most 4/7 ≈ 0.57 of the width.
		mRateStamina = mStamina / TIME_STAMINA_MAX;
		mTransformStaminaFgr.localScale = new Vector3 (mRateStamina, 1f, 1f);
		
		// Sweat starts when the rate reaches exactly 0 and stops as soon as any stamina comes
		// back.
		if (!mPlaySweat)
		{
			if (mRateStamina <= 0f)
			{
				mParticleSweat.GetComponent <ParticleSystem> ().Play ();
				mPlaySweat = true;
			}
		}
		else
		{
			if (mRateStamina > 0f)
			{
				mParticleSweat.GetComponent <ParticleSystem> ().Stop ();
				mPlaySweat = false;
			}
		}

		// The pushed state ends TIME_BE_PUSHED (1) second after the last BeShoulderPushed call,
		// because that call resets the counter.
		if (mBePushed)
		{
			mCountTimeBePushed += deltaTime;
			if (mCountTimeBePushed > TIME_BE_PUSHED)
			{
				mBePushed = false;
			}
		}
	}
	
	/// <summary>
	/// Sets up the player's id, speeds and stamina for a match, using the field size and the
	/// player's model. A positive playerId replaces mPlayerId first; either way, the id then goes
	/// through Utils.GetUniquePlayerId.
	/// </summary>
	public void InitPlayer (Waypoints wp, bool setToGoOutPoint, int playerId = -1)
	{
		if (playerId > 0)
		{
			mPlayerId = playerId;
		}
		mPlayerId = Utils.GetUniquePlayerId (mPlayerId);
		
		// Base speed scales with field length. A field 100 long gives 100 / 10 * 1.05 = 10.5, a
		// slide speed of 15.75 and a shoulder-push speed of 7.35.
		mPlayerSpeed = (wp.mFieldLength / 10f) * 1.05f;
		mSlideSpeed = mPlayerSpeed * 1.5f;
		mShouderPushSpeed = mPlayerSpeed * 0.7f;
		
		float SLIDE = 50;
		if (mModel!=null)
		{
			SLIDE = mModel.getSlide();
		}
		
		float SHOOT_HEIGHT = 810f;
		
		float MIN_PLAYER_SPEED_POINT_TACKLE = 0.5f;
		float MAX_PLAYER_SPEED_POINT_TACKLE = 0.85f;
		
		float MIN_PLAYER_SPEED_POINT_TACKLE_BEHIND = 0.4f;
		float MAX_PLAYER_SPEED_POINT_TACKLE_BEHIND = 0.7f;
		
		float MIN_PLAYER_SPEED_POINT_RUN = 0.6f;
		float MAX_PLAYER_SPEED_POINT_RUN = 0.9f;

		if(mModel!=null){
			// The status picks a cap from TIME_STAMINA_BY_STATUS. Without a model the cap falls
			// back to index 1, which is 4 seconds. In both branches stamina starts full at the
			// cap.
			switch(mModel.status){
				case 1:
					TIME_STAMINA = TIME_STAMINA_BY_STATUS[1];
				break;
				case 0:
					TIME_STAMINA = TIME_STAMINA_BY_STATUS[2];
					break;
				case 3:
					TIME_STAMINA = TIME_STAMINA_BY_STATUS[3];
					break;
				case 4:
					TIME_STAMINA = TIME_STAMINA_BY_STATUS[4];
					break;
				default:
					TIME_STAMINA = TIME_STAMINA_BY_STATUS[0];
					break;
			}

			mStamina = TIME_STAMINA;
		} else {
			TIME_STAMINA = TIME_STAMINA_BY_STATUS[1];
			mStamina = TIME_STAMINA;
		}
		
		
		// Stupid AI mode narrows and lowers every speed band, so the tackle and run factors fall
		// to between 0.4 and 0.6 of base speed.
		if (StaticData.mAiStupidMode)
		{
			MIN_PLAYER_SPEED_POINT_TACKLE = 0.4f;
			MAX_PLAYER_SPEED_POINT_TACKLE = 0.6f;

			MIN_PLAYER_SPEED_POINT_TACKLE_BEHIND = 0.4f;
			MAX_PLAYER_SPEED_POINT_TACKLE_BEHIND = 0.6f;

			MIN_PLAYER_SPEED_POINT_RUN = 0.5f;
			MAX_PLAYER_SPEED_POINT_RUN = 0.6f;
		}

		{
			// Tackel
			float minSpeed = MIN_PLAYER_SPEED_POINT_TACKLE;
			float maxSpeed = MAX_PLAYER_SPEED_POINT_TACKLE;
			float diff = maxSpeed - minSpeed;
			// Each block maps mStatsPointOverall linearly into its band. With the default tackle
			// band of 0.5 to 0.85 and an overall of 0.5, the factor is 0.5 + 0.35 * 0.5 = 0.675,
			// so mTackleSpeed is 0.675 * mPlayerSpeed.
			float pointSpeedType = minSpeed + diff * mStatsPointOverall;
			mTackleSpeed = mPlayerSpeed * pointSpeedType;
		}

		{
			// Tackel
			float minSpeed = MIN_PLAYER_SPEED_POINT_TACKLE_BEHIND;
			float maxSpeed = MAX_PLAYER_SPEED_POINT_TACKLE_BEHIND;
			float diff = maxSpeed - minSpeed;
			float pointSpeedType = minSpeed + diff * mStatsPointOverall;
			// RunToTacklePointFromBehind uses this speed when a teammate is already tackling
			// ahead.
			mTackleBehindSpeed = mPlayerSpeed * pointSpeedType;
		}

		float runSpeedPointByOverall = 0;
		{
			// Run without ball
			float minSpeed = MIN_PLAYER_SPEED_POINT_RUN;
			float maxSpeed = MAX_PLAYER_SPEED_POINT_RUN;
			float diff = maxSpeed - minSpeed;
			runSpeedPointByOverall = minSpeed + diff * mStatsPointOverall;
			// RunPerpendicularToOpp uses this speed.
			mBlockAHeadSpeed = mPlayerSpeed * runSpeedPointByOverall;
		}

		// The player is only repositioned here. Otherwise the player keeps the current position.
		if (setToGoOutPoint)
		{
			SetPlayerPosition (wp.pointGoOut);
		}
	}
	
	/// <summary>
	/// Loads the trail prefab under the PointTrail marker once and then reuses it. Repeated calls
	/// only set the flag again.
	/// </summary>
	public void AddWaterTrail ()
	{
		if (mWaterTrail == null)
		{
			mWaterTrail = Utils.LoadPrefab ("Prefabs/MatchScene/WaterTrail", mPointTrail, default (Vector2));
		}
		mShowWaterTrail = true;
	}
	
	/// <summary>
	/// Keeps the trail object and only disables it, so a later AddWaterTrail call reuses the same
	/// object.
	/// </summary>
	public void RemoveWaterTrail ()
	{
		mShowWaterTrail = false;
		if (mWaterTrail != null)
		{
			mWaterTrail.GetComponent <WaterTrail> ().DisableTrail ();
		}
	}

	/// <summary>
	/// Uses the same 7-second scale as mRateStamina, so below 0.3 means under 2.1 seconds of
	/// stamina.
	/// </summary>
	public bool IsAlmostOutOfStamina ()
	{
		return mRateStamina < 0.3f;
	}
	
	/// <summary>
	/// Returns base speed times a stamina factor and a possession factor. Holding the ball costs 10
	/// percent, or 40 percent while pushed; a push without the ball has no effect here. Below a
	/// rate of 0.35, the stamina factor is rate / 0.35, with a floor of 0.6. For example, a rate of
	/// 0.175 gives 0.5, which is raised to 0.6, so a pushed ball carrier moves at 0.6 * 0.6 = 0.36
	/// of base speed.
	/// </summary>
	public float GetSpeedWithPush ()
	{
		float times = 1f;
		if (IsHasBall ())
		{
			times = 0.9f;
		}
		if (mBePushed && IsHasBall ())
		{
			times = 0.6f;
		}
		float staminaGotEffectRate = 1f;
		if (mRateStamina < VALUE_RATE_STAMINA_GOT_EFFECT)
		{
			staminaGotEffectRate = mRateStamina / VALUE_RATE_STAMINA_GOT_EFFECT;
			if (staminaGotEffectRate < 0.6f)
			{
				staminaGotEffectRate = 0.6f;
			}
		}
		return mPlayerSpeed * staminaGotEffectRate * times;
	}
	
	/// <summary>
	/// Chooses the avatar part id: a positive aModel is used first, then mModel.id, and otherwise
	/// 1. If this object has no ToolAvatar, nothing is applied.
	/// </summary>
	public void LoadUniform2 (int shirtColor, int shoesColor, int aModel=-1)
	{
		ToolAvatar toolAvatar = this.GetComponent<ToolAvatar>();
		int playerPart = 1;
		if (aModel > 0)
		{
			playerPart = aModel;
		}else if (mModel!=null)
		{
			playerPart = mModel.id;
		}

		if (toolAvatar != null)
		{
			toolAvatar.initSkinPlayer (playerPart, shirtColor, shoesColor);
		}
	}
	
	/// <summary>
	/// Gives side A shirt 1 and the other side shirt 4, each with a random shoe colour.
	/// </summary>
	public void LoadUniformTest ()
	{
		if (mSide == GameSide.A)
		{
			LoadUniform2 (1, ClothesColor.GetRandomClothesColor ());
		}
		else
		{
			LoadUniform2 (4, ClothesColor.GetRandomClothesColor ());
		}
	}

	/// <summary>
	/// Shoot points are halved below a stamina rate of 0.35 and halved again while pushed, so a
	/// tired, pushed player shoots at a quarter of the stat.
	/// </summary>
	public override float GetStatsPointShoot ()
	{
		float statsPointShoot = mStatsPointShoot;
		if (mRateStamina < 0f)
		{
			statsPointShoot = 0f;
		}
		else if (mRateStamina < VALUE_RATE_STAMINA_GOT_EFFECT)
		{
			statsPointShoot = mStatsPointShoot * 0.5f;
		}
		else
		{
			statsPointShoot = mStatsPointShoot;
		}
		if (mBePushed)
		{
			statsPointShoot *= 0.5f;
		}
		return statsPointShoot;
	}

	/// <summary>
	/// Pass points are zero when stamina is at 0, halved below a rate of 0.35, and halved again
	/// while pushed.
	/// </summary>
	public override float GetStatsPointPass ()
	{
		float statsPointPass = mStatsPointPass;
		if (mRateStamina <= 0f)
		{
			statsPointPass = 0f;
		}
		else if (mRateStamina < VALUE_RATE_STAMINA_GOT_EFFECT)
		{
			statsPointPass = mStatsPointPass * 0.5f;
		}
		else
		{
			statsPointPass = mStatsPointPass;
		}
		
		if (mBePushed)
		{
			statsPointPass *= 0.5f;
		}
		return statsPointPass;
	}
	
	public override float GetStatsPointTackle ()
	{
		return mStatsPointTackle;
	}

	/// <summary>
	/// Dribble points get the same stamina cut as passing, but pushes do not affect them.
	/// </summary>
	public override float GetStatsPointDribble ()
	{
		float statsPointDribble = mStatsPointDribble;
		if (mRateStamina <= 0f)
		{
			statsPointDribble = 0f;
		}
		else if (mRateStamina < VALUE_RATE_STAMINA_GOT_EFFECT)
		{
			statsPointDribble = mStatsPointDribble * 0.5f;
		}
		else
		{
			statsPointDribble = mStatsPointDribble;
		}
		return statsPointDribble;
	}

	/// <summary>
	/// Maps an animation id to an Animator state on goMesh and records it in mCurrentAnimation. It
	/// does nothing when goMesh is missing, when the id is already current, or, for a non-forced
	/// call, within 0.05 seconds of the last change; force only skips that time throttle. A pass
	/// plays the kick sound, and both slide animations play the slide sound.
	/// </summary>
	public void PlayAnimation (int animationId, bool force = true)
	{
		if (goMesh == null)
		{
			return;
		}

		if (!force && (Time.time - mLastTimePlayAnimation) < 0.05f)
		{
			return;
		}
		// Repeated calls with the current id are ignored even when forced, so a looping state such
		// as Run is not restarted every frame.
		if (mCurrentAnimation == animationId)
		{
			return;
		}
		// The id is recorded before the Animator lookup, so IsOnActionAnimation and MoveToPoint
		// see the new state immediately.
		mCurrentAnimation = animationId;
		
		mLastTimePlayAnimation = Time.time;
		Animator animator = goMesh.GetComponent<Animator>();
		if (animationId == ANIMATION_IDLE)
		{
			animator.Play("Ide");
		}
		else if (animationId == ANIMATION_RUN)
		{
			animator.Play("Run");
		}
		else if (animationId == ANIMATION_WALK)
		{
			animator.Play("Walk");
		}
		else if (animationId == ANIMATION_PASS)
		{
			GGSoundManager.getInstance().playSFX ("kick");
			animator.Play("Pass");
		}
		else if (animationId == ANIMATION_SHOOT)
		{
			animator.Play("Shoot");
		}
		else if (animationId == ANIMATION_HEADER)
		{
			animator.Play("Header");
		}
		else if (animationId == ANIMATION_SLIDE)
		{
			GGSoundManager.getInstance().playSFX ("slide");
			animator.Play("Splitball");
		}
		else if (animationId == ANIMATION_CHESTER)
		{
			animator.Play("Breaster");
		}
		else if (animationId == ANIMATION_LOW_CATCH)
		{
			animator.Play("Low_receive");
		}
		else if (animationId == ANIMATION_HIGH_CATCH)
		{
			animator.Play("High_receive");
		}
		else if (animationId == ANIMATION_FALL_DOWN)
		{
			animator.Play("Fall_down");
		}
		else if (animationId == ANIMATION_FALL_BACK)
		{
			animator.Play("Fall_up");
		}
		else if (animationId == ANIMATION_DASH)
		{
			animator.Play("Dribble");
		}
		else if (animationId == ANIMATION_SLIDE_SHOT)
		{
			GGSoundManager.getInstance().playSFX ("slide");
			animator.Play("Slide_shot");
		}
		else if (animationId == ANIMATION_RUN_AND_PUSH)
		{
			animator.Play("Run_with_takeoff");
		}
		else if (animationId == ANIMATION_THROW)
		{
			animator.Play("Throw");
		}
		else if (animationId == ANIMATION_CHEERING)
		{
			animator.Play("Winning");
		}
		else if (animationId == ANIMATION_CRAZY_CHEERING)
		{
			animator.Play("Winner2");
		}
		else if (animationId == ANIMATION_CRYING)
		{
			animator.Play("Losing");
		}
		else if (animationId == ANIMATION_BLINK_OUT)
		{
			animator.Play("Skill_BlinkOut");
		}
		else if (animationId == ANIMATION_BLINK_IN)
		{
			animator.Play("Skill_BlinkIn");
		}
		else if (animationId == ANIMATION_SKILL_PUSH)
		{
			animator.Play("Skill_Punch");
		}
		else if (animationId == ANIMATION_FIRE_SLIDE)
		{
			animator.Play("Skill_Drift");
		}
		else if (animationId == ANIMATION_BURN_OUT)
		{
			animator.Play("Fire");
		}
		else if (animationId == ANIMATION_BURN_OUT_SLEEP)
		{
			animator.Play("BurnOut");
		}
		else if (animationId == ANIMATION_FALL_STUN)
		{
			animator.Play("Fall_stun");
		}
		else if (animationId == ANIMATION_SLEEP)
		{
			animator.Play("Sleep");
		}
		else if (animationId == ANIMATION_JUMP_AVOID)
		{
			animator.Play("Jump_avoid");
		}
		else if (animationId == ANIMATION_STAND_UP_FROM_BACK)
		{
			animator.Play("Standup1");
		}
		else if (animationId == ANIMATION_STAND_UP_FROM_DOWN)
		{
			animator.Play("Standup2");
		}
		else if (animationId == ANIMATION_CREEP)
		{
			animator.Play("Creeping");
		}
		else if (animationId == ANIMATION_BICYCLE_KICK)
		{
			animator.Play("Backvolley");
		}
		else if (animationId == ANIMATION_INJURY)
		{
			animator.Play("Injury");
		}
	}
	
	public void AniBurnOut ()
	{
		PlayAnimation (ANIMATION_BURN_OUT, true);
	}

	public void AniBurnOutSleep ()
	{
		PlayAnimation (ANIMATION_BURN_OUT_SLEEP, true);
	}



	public void AniFallDown ()
	{
		PlayAnimation (ANIMATION_FALL_DOWN, true);
	}
	
	public void AniFallBack ()
	{
		PlayAnimation (ANIMATION_FALL_BACK, true);
	}
	
	public void AniSlide ()
	{
		PlayAnimation (ANIMATION_SLIDE, true);
	}

	public void AniIdle ()
	{
		PlayAnimation (ANIMATION_IDLE, false);
	}
	
	/// <summary>
	/// Playing the bicycle kick uses up the chance rolled by SetBicycleKickAvailaleByChance.
	/// </summary>
	public void AniBicycleKick ()
	{
		mBicycleAvaiable = false;
		PlayAnimation (ANIMATION_BICYCLE_KICK, true);
	}
	
	public void AniHighStopBall ()
	{
		mHighStopAvailable = false;
		PlayAnimation (ANIMATION_HIGH_CATCH, true);
	}
	
	public void AniChestStopBall ()
	{
		mChestStopAvailable = false;
		PlayAnimation (ANIMATION_CHESTER, true);
	}
	
	public void AniHeader ()
	{
		mHeaderAvailable = false;
		PlayAnimation (ANIMATION_HEADER, true);
	}

	public void AniSlideShot ()
	{
		mSlideShotAvailable = false;
		PlayAnimation (ANIMATION_SLIDE_SHOT, true);
	}
	
	public void AniRun ()
	{
		PlayAnimation (ANIMATION_RUN, false);
	}
	
	public void AniWalk ()
	{
		PlayAnimation (ANIMATION_WALK, false);
	}
	
	public void AniDash ()
	{
		PlayAnimation (ANIMATION_DASH, true);
	}
	
	public void AniShoulderPush ()
	{
		PlayAnimation (ANIMATION_RUN_AND_PUSH, true);
	}

	public void AniCry ()
	{
		PlayAnimation (ANIMATION_CRYING, true);
	}

	public void AniStandUpFromBack ()
	{
		PlayAnimation (ANIMATION_STAND_UP_FROM_BACK, true);
	}
	
	public void AniStandUpFromDown ()
	{
		PlayAnimation (ANIMATION_STAND_UP_FROM_DOWN, true);
	}
	
	public void AniJumpAvoid ()
	{
		PlayAnimation (ANIMATION_JUMP_AVOID, true);
	}

	public void AniCrazyCheer ()
	{
		PlayAnimation (ANIMATION_CRAZY_CHEERING, true);
	}

	public void AniCheer ()
	{
		PlayAnimation (ANIMATION_CHEERING, true);
	}

	public void AniBlinkOut ()
	{
		PlayAnimation (ANIMATION_BLINK_OUT, true);
	}
	
	public void AniBlinkIn ()
	{
		PlayAnimation (ANIMATION_BLINK_IN, true);
	}

	public void AniSkillPush ()
	{
		PlayAnimation (ANIMATION_SKILL_PUSH, true);
	}

	public void AniSkillFireSlide ()
	{
		PlayAnimation (ANIMATION_FIRE_SLIDE, true);
	}

	void AniFallStun ()
	{
		PlayAnimation (ANIMATION_FALL_STUN, true);
	}
	
	public void AniSleep ()
	{
		PlayAnimation (ANIMATION_SLEEP, true);
	}
	
	public void AniInjury ()
	{
		PlayAnimation (ANIMATION_INJURY, true);
	}
	
	public void AniCreep ()
	{
		PlayAnimation (ANIMATION_CREEP, true);
	}
	
	/// <summary>
	/// Rolls whether a header will succeed through PlayerPointComparator and stores the result.
	/// AniHeader clears it again.
	/// </summary>
	public void SetHeaderAvailaleByChance ()
	{
		bool canHeader = PlayerPointComparator.DoHeaderSuccess (gameObject);
	
		mHeaderAvailable = canHeader;
	}

	public void SetBicycleKickAvailaleByChance ()
	{
		bool canDoBicycleKick = PlayerPointComparator.DoBicycleKickSuccess (gameObject);
		
		mBicycleAvaiable = canDoBicycleKick;
	}

	public void SetSlideShotAvailaleByChance ()
	{
		bool canSlideShot = PlayerPointComparator.DoSlideShotSuccess (gameObject);
		mSlideShotAvailable = canSlideShot;
	}

	/// <summary>
	/// Turns the player toward the target, reports the facing, and picks a low or high shot with a
	/// 50 percent roll. If no duration is given, it comes from GetTimeToShoot on the distance. A
	/// high shot flies 20 percent longer, so 1.0 becomes 1.2 seconds. The ball itself leaves later,
	/// in KickBall.
	/// </summary>
	public void ShootTo (Vector2 pointTo, float duration = -1)
	{
		Vector2 currentPoint = GetCurrentPosition ();
		float distanceToTarget = Vector2.Distance (GetCurrentPosition (), pointTo);
		
		if (duration < 0)
		{
			duration = MatchSceneScript.Instance.mGameStats.GetTimeToShoot (distanceToTarget);
		}
		
		MatchNetworkProcessor matchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
		// Facing is decided locally and sent to other clients only when a network processor
		// exists.
		if (pointTo.x > currentPoint.x)
		{
			FaceRight ();
			if (matchNetworkProcessor != null)
			{
				matchNetworkProcessor.PlayerSetFacing (mPlayerId, GameDirection.Right);
			}
		}
		else
		{
			FaceLeft ();
			if (matchNetworkProcessor != null)
			{
				matchNetworkProcessor.PlayerSetFacing (mPlayerId, GameDirection.Left);
			}
		}

		// Random type of shot
		bool lowShot = Utils.GetAChance (50);
		if (lowShot)
		{
			LowShootTo (pointTo, duration);
		}
		else
		{
			HighShootTo (pointTo, duration * 1.2f);
		}
	}

	/// <summary>
	/// Picks the pass type and default duration from Utils.GetTimeToPass on the distance. A low
	/// pass is re-aimed from the ball's current position by
	/// BallScript.EstimatePointPassToBounceToExpectedPoint, and that adjusted point is what gets
	/// stored and returned. A high pass aims straight at pointTo and returns it.
	/// </summary>
	public Vector2 PassTo (Vector2 pointTo, float duration = -1)
	{
		Vector2 currentPoint = GetCurrentPosition ();
		float distanceToTarget = Vector2.Distance (GetCurrentPosition (), pointTo);
		
		PassTimeAndType passTypeAndTime = Utils.GetTimeToPass (distanceToTarget);

	    if (duration < 0)
		{
			duration = passTypeAndTime.duration;
		}
		
		MatchNetworkProcessor matchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
		if (pointTo.x > currentPoint.x)
		{
			if (matchNetworkProcessor != null)
			{
				matchNetworkProcessor.PlayerSetFacing (mPlayerId, GameDirection.Right);
			}
			FaceRight ();
		}
		else
		{
			if (matchNetworkProcessor != null)
			{
				matchNetworkProcessor.PlayerSetFacing (mPlayerId, GameDirection.Left);
			}
			FaceLeft ();
		}
		if (passTypeAndTime.type == BallScript.TYPE_PASS_LOW)
		{
			BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
			Vector2 finalPointPassTo = BallScript.EstimatePointPassToBounceToExpectedPoint(ballScript.GetBallPosition(), pointTo);

			LowPassTo(finalPointPassTo, duration);
			return finalPointPassTo;
		} else {
			HighPassTo(pointTo, duration);
			return pointTo;
		}
	}

	/// <summary>
	/// Gives this player sole possession. LostBall is called first on every outfield player and
	/// keeper in the match, this player included, and only then is hasBall set, so this order must
	/// be kept. The ball is then assigned to mPlayerId, stops flying, and this player becomes the
	/// last toucher. Taking the ball with the foot also blocks control actions for 0.2 seconds
	/// through Update; taking it in hand does not.
	/// </summary>
	public void PossesBall (bool useHand = false)
	{
		List<PlayerWrapper> players = MatchSceneScript.Instance.mGameStats.mLstWrapperAllPlayer;
		List<GkWrapper> gks = MatchSceneScript.Instance.mGameStats.mLstWrapperAllGk;

		hasBallByHand = useHand;
		foreach (PlayerWrapper player in players)
		{
			player.mPs.LostBall();
		}

		foreach (GkWrapper gk in gks)
		{
			gk.mGs.LostBall();
		}

		BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();

 		hasBall = true;

		mCountTimeHoldBall = 0f;
		
		ball.SetPossession(mPlayerId);
		ball.StopFlying ();
		MatchSceneScript.Instance.SetLastTouchBall (this);
	
		if (!useHand)
		{
			mActionControllingAvailable = false;
			mCountDelayControllingAction = 0f;
			mDurationDelayControllingAction = 0.2f;
		}
	}
	
	/// <summary>
	/// Returns the world position of the keep-ball marker, mirrored by team side rather than by
	/// facing: side A uses +x and the other side uses -x.
	/// </summary>
	public Vector2 GetPointToPass ()
	{
		Vector2 playerPoint = (Vector2)mPointKeepBall.localPosition;
		float scaleAbs = Mathf.Abs (mTransform.localScale.x);
		playerPoint *= scaleAbs;

		Vector2 pointTo = new Vector2 ((mSide == GameSide.A ? 1 : -1) * playerPoint.x, playerPoint.y);
		return GetCurrentPosition () + pointTo;
	}
	
	public Vector2 GetWorldSpacePointKeepBall	()
	{
		return (Vector2) mPointKeepBall.position;
	}
	/// <summary>
	/// The marker offset is scaled by the absolute x scale, so a flipped sprite does not flip it,
	/// and is then mirrored only by the requested direction. For example, a marker at (0.5, 1) with
	/// an x scale of -2 and a left direction gives (-1, 2).
	/// </summary>
	public Vector2 GetLocalPointHighStop (GameDirection direction)
	{
		Vector2 handPoint = (Vector2) mPointHighStop.localPosition;
		float scaleAbs = Mathf.Abs (mTransform.localScale.x);
		handPoint *= scaleAbs;
		
		Vector2 point;
		if (direction == GameDirection.Right)
		{
			point = new Vector2 (handPoint.x, handPoint.y);
		}
		else
		{
			point = new Vector2 (-handPoint.x, handPoint.y);
		}
		
		return point;
	}
	
	/// <summary>
	/// Uses the same scaling and mirroring as GetLocalPointHighStop, applied to the chest marker.
	/// </summary>
	public Vector2 GetLocalPointChestStop	(GameDirection direction)
	{
		Vector2 handPoint = (Vector2) mPointChestStop.localPosition;
		float scaleAbs = Mathf.Abs (mTransform.localScale.x);
		handPoint *= scaleAbs;

		Vector2 point;
		if (direction == GameDirection.Right)
		{
			point = new Vector2 (handPoint.x, handPoint.y);
		}
		else
		{
			point = new Vector2 (-handPoint.x, handPoint.y);
		}
		
		return point;
	}
	
	public Vector2 GetLocalPointHeader	(GameDirection direction)
	{
		Vector2 handPoint = (Vector2) mPointHeader.localPosition;
		float scaleAbs = Mathf.Abs (mTransform.localScale.x);
		handPoint *= scaleAbs;
		
		Vector2 point;
		if (direction == GameDirection.Right)
		{
			point = new Vector2 (handPoint.x, handPoint.y);
		}
		else
		{
			point = new Vector2 (-handPoint.x, handPoint.y);
		}
		
		return point;
	}
	
	public Vector2 GetLocalPointBicycle	(GameDirection direction)
	{
		Vector2 handPoint = (Vector2) mPointBicyle.localPosition;
		float scaleAbs = Mathf.Abs (mTransform.localScale.x);
		handPoint *= scaleAbs;
		
		Vector2 point;
		if (direction == GameDirection.Right)
		{
			point = new Vector2 (handPoint.x, handPoint.y);
		}
		else
		{
			point = new Vector2 (-handPoint.x, handPoint.y);
		}
		
		return point;
	}
	
	public Vector2 GetLocalPointSlide	(GameDirection direction)
	{
		Vector2 handPoint = (Vector2) mPointSlide.localPosition;
		float scaleAbs = Mathf.Abs (mTransform.localScale.x);
		handPoint *= scaleAbs;
		
		Vector2 point;
		if (direction == GameDirection.Right)
		{
			point = new Vector2 (handPoint.x, handPoint.y);
		}
		else
		{
			point = new Vector2 (-handPoint.x, handPoint.y);
		}
		
		return point;
	}

	/// <summary>
	/// Mirrors by the current mFacing, unlike GetPointToPass, which mirrors by side.
	/// </summary>
	public Vector2 GetLocalPointKeepBall ()
	{
		Vector2 handPoint = (Vector2) mPointKeepBall.localPosition;
		float scaleAbs = Mathf.Abs (mTransform.localScale.x);
		handPoint *= scaleAbs;
		return new Vector2 ((mFacing == GameDirection.Right ? 1 : -1) * handPoint.x, handPoint.y);
	}

	/// <summary>
	/// Keeps a held ball LAYER_ORDER_BALL (10) above the holder whenever the holder's order
	/// changes.
	/// </summary>
	public override void SetLayerOrder (int orderLayer)
	{
		base.SetLayerOrder (orderLayer);
		if (hasBall)
		{
			BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript ();
			ballScript.SetLayerOrder (orderLayer + LAYER_ORDER_BALL);
		}
	}

	/// <summary>
	/// A NaN controller angle means no input, so the player idles. Otherwise the player steps speed
	/// * deltaTime along the angle, without the action-animation check that MoveToPoint makes. When
	/// xMove is 0, as in a straight up or down move, the player faces right.
	/// </summary>
	public void RunByController (float deltaTime)
	{
		if (float.IsNaN (mAngleControllerRad))
		{
			AniIdle ();
		}
		else
		{
			AniRun ();
			// Uses the push- and stamina-adjusted speed, so a tired carrier responds more slowly
			// to the controller.
			float speed = GetSpeedWithPush ();
			
			float distanceToMove = speed * deltaTime;
			Vector2 posCurrentPlayer = GetCurrentPosition ();

			float angle = mAngleControllerRad;
			
			float xMove = Mathf.Cos (angle) * distanceToMove;
			float yMove = Mathf.Sin (angle) * distanceToMove;
			
			Vector2 pointToRun = new Vector2 (posCurrentPlayer.x + xMove, posCurrentPlayer.y + yMove);
			
			if (xMove < 0)
			{
				FaceLeft ();
			}
			else
			{
				FaceRight ();
			}
			
			SetPlayerPosition (pointToRun);
		}
	}
	
	/// <summary>
	/// Keeps a held ball attached each frame. In single player the ball is dropped once it is more
	/// than 2 units away; in multiplayer that check is skipped. A ball in hand snaps to the hand,
	/// or to the body if there is no hand object. A ball at the foot eases toward the keep-ball
	/// point during the first 0.5 seconds, with a smoothing time shrinking from 0.1 to 0.02 (0.06
	/// at 0.25 seconds), and after that snaps to it.
	/// </summary>
	public void HoldBall (float deltaTime)
	{
		if (IsHasBall ())
		{
			mCountTimeHoldBall += deltaTime;
			BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
			// Any flight in progress is stopped so that the held ball does not keep moving on its
			// own.
			if (ball.onAir)
			{
				ball.StopFlying();
			}
			Vector2 pointBall = ball.GetBallPosition();
			Vector2 pointMan = GetCurrentPosition();
			float posBallManDistance = Vector2.Distance (pointBall, pointMan);
			bool distanceTooFar = posBallManDistance > 2f;
			if (distanceTooFar && !StaticData.mMultiPlayer)
			{
				Debug.Log ("------ Lost ball");
				LostBall ();
			}
			else
			{
				if (hasBallByHand)
				{
					if (mGoHandKeepBall == null)
					{
						ball.SetBallPosition (GetCurrentPosition ());
					}
					else
					{
						ball.SetBallPosition ((Vector2) mTransformHand.position);
					}
				}
				else if (mCountTimeHoldBall < 0.5f)
				{
					float rate = mCountTimeHoldBall / 0.5f;
					float duration = 0.1f - rate * 0.08f;
					ball.SetBallPositionSmooth (GetWorldSpacePointKeepBall (), duration);
				}
				else
				{
					ball.SetBallPosition (GetWorldSpacePointKeepBall ());
				}
			}
		}
	}

	/// <summary>
	/// Run, idle, walk, dash, both cheers, crying and run-and-push count as free states. Any other
	/// current animation, such as a kick, fall or catch, makes this return true, which blocks
	/// MoveToPoint.
	/// </summary>
	public virtual bool IsOnActionAnimation () 
	{
		if (mCurrentAnimation == ANIMATION_RUN
		    || mCurrentAnimation == ANIMATION_IDLE
		    || mCurrentAnimation == ANIMATION_WALK
		    || mCurrentAnimation == ANIMATION_DASH
		    || mCurrentAnimation == ANIMATION_CHEERING
		    || mCurrentAnimation == ANIMATION_CRYING
		    || mCurrentAnimation == ANIMATION_RUN_AND_PUSH
		    || mCurrentAnimation == ANIMATION_CRAZY_CHEERING){
			return false;
		}
		return true;
	}

	public bool IsOnFallAnimation ()
	{
		if (mCurrentAnimation == ANIMATION_FALL_BACK
		    || mCurrentAnimation == ANIMATION_FALL_DOWN)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Dashing is 20 percent faster than the current push- and stamina-adjusted speed.
	/// </summary>
	public bool DashToPoint (Vector2 pointTo, float deltaTime)
	{
		float rateFast = 1.2f;
		float speed = GetSpeedWithPush () * rateFast;
		return MoveToPoint (pointTo, speed, ANIMATION_DASH, deltaTime);
	}

	/// <summary>
	/// Moves at a third of the adjusted speed and faces the ball. It plays Run instead of Walk when
	/// the ball is closer than a third of the field width, for example under 20 on a field 60 wide.
	/// </summary>
	public bool WalkToPoint (Vector2 pointTo, float deltaTime)
	{
		float midZoneWidth = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldWidth / 3f;
		BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
		float distanceToBall = Vector2.Distance (ball.GetBallPosition (), GetCurrentPosition ());
		int runningAni = ANIMATION_WALK;
		if (distanceToBall < midZoneWidth)
		{
			runningAni = ANIMATION_RUN;
		}
		else
		{
			runningAni = ANIMATION_WALK;
		}

		float speed = GetSpeedWithPush ();
		return MoveToPoint (pointTo, speed / 3f, runningAni, deltaTime, true);
	}

	/// <summary>
	/// Steps one frame along angle at a third of the adjusted speed, without checking the action
	/// animation. When xMove is 0, the player faces right.
	/// </summary>
	public void RunByAngle (float angle, float deltaTime)
	{
		AniRun ();
		float speed = GetSpeedWithPush () / 3f;
		
		float distanceToMove = speed * deltaTime;
		Vector2 posCurrentPlayer = GetCurrentPosition ();
		
		float xMove = Mathf.Cos (angle) * distanceToMove;
		float yMove = Mathf.Sin (angle) * distanceToMove;
		
		Vector2 pointToRun = new Vector2 (posCurrentPlayer.x + xMove, posCurrentPlayer.y + yMove);
		
		if (xMove < 0)
		{
			FaceLeft ();
		}
		else
		{
			FaceRight ();
		}
		
		SetPlayerPosition (pointToRun);
	}
	
	/// <summary>
	/// Aims one unit ahead along x, toward +x for side A and -x otherwise. It takes one RunToPoint
	/// step toward that point and returns the point.
	/// </summary>
	public Vector2 RunForward (float deltaTime)
	{
		Vector2 posCurrentPlayer = GetCurrentPosition ();
		if (mSide == GameSide.A)
		{
			posCurrentPlayer += new Vector2 (1f, 0f);
		}
		else
		{
			posCurrentPlayer += new Vector2 (-1f, 0f);
		}
		RunToPoint (posCurrentPlayer, deltaTime);
		return posCurrentPlayer;
	}

	public void RunBackward (float deltaTime)
	{
		Vector2 posCurrentPlayer = GetCurrentPosition ();
		if (mSide == GameSide.A)
		{
			posCurrentPlayer += new Vector2 (-1f, 0f);
		}
		else
		{
			posCurrentPlayer += new Vector2 (1f, 0f);
		}
		RunToPoint (posCurrentPlayer, deltaTime);
	}
	
	public bool RunToTacklePoint (Vector2 pointTo, float deltaTime)
	{
		return MoveToPoint (pointTo, mTackleSpeed, ANIMATION_RUN, deltaTime, true);
	}
	
	/// <summary>
	/// With a teammate tackling ahead, it uses the slower behind-tackle speed from InitPlayer;
	/// otherwise it uses the full adjusted speed.
	/// </summary>
	public bool RunToTacklePointFromBehind (Vector2 pointTo, float deltaTime, bool hasMateTackleAHead)
	{
		float speed = 0;
		if (hasMateTackleAHead)
		{
			speed = mTackleBehindSpeed;
		}
		else
		{
			speed = GetSpeedWithPush ();
		}
		return MoveToPoint (pointTo, speed, ANIMATION_RUN, deltaTime, true);
	}
	
	/// <summary>
	/// Passes ANIMATION_RUN_AND_PUSH, which MoveToPoint plays as the dash animation because that id
	/// has no branch of its own there.
	/// </summary>
	public bool PushShoulderToPoint (Vector2 pointTo, float deltaTime, bool forceFaceBall = false)
	{
		float speed = GetSpeedPure ();
		return MoveToPoint (pointTo, speed, ANIMATION_RUN_AND_PUSH, deltaTime, forceFaceBall);
	}

	/// <summary>
	/// Moves 20 percent faster than GetSpeedPure while playing the crazy cheer.
	/// </summary>
	public bool CrazyToPoint (Vector2 pointTo, float deltaTime, bool forceFaceBall = false)
	{
		float speed = GetSpeedPure ();
		return MoveToPoint (pointTo, speed * 1.2f, ANIMATION_CRAZY_CHEERING, deltaTime, forceFaceBall);
	}

	public bool RunToPoint (Vector2 pointTo, float deltaTime, bool forceFaceBall = false)
	{
		float speed = GetSpeedWithPush ();
		return MoveToPoint (pointTo, speed, ANIMATION_RUN, deltaTime, forceFaceBall);
	}

	public bool RunPerpendicularToOpp (Vector2 pointTo, float deltaTime, bool forceFaceBall = false)
	{
		return MoveToPoint (pointTo, mBlockAHeadSpeed, ANIMATION_RUN, deltaTime, forceFaceBall);
	}

	/// <summary>
	/// Moves pointTo-ward by one frame of speed * deltaTime and returns true once the player is on
	/// the point. It returns false without moving while an action animation plays, and returns true
	/// at once when the player is already exactly on the point. Any aniId other than run, walk or
	/// crazy cheer plays the dash animation.
	/// </summary>
	private bool MoveToPoint (Vector2 pointTo, float speed, int aniId, float deltaTime, bool forceFaceBall = false)
	{
		if (IsOnActionAnimation ())
		{
			return false;
		}

		Vector2 posCurrentPlayer = GetCurrentPosition ();
		if (posCurrentPlayer == pointTo)
		{
			return true;
		}
		
		if (aniId == ANIMATION_RUN)
		{
			AniRun ();
		}
		else if (aniId == ANIMATION_WALK)
		{
			AniWalk ();
		}
		else if (aniId == ANIMATION_CRAZY_CHEERING)
		{
			AniCrazyCheer ();
		}
		else
		{
			AniDash ();
		}

		// With forceFaceBall, the player turns toward the ball instead of toward the target.
		if (forceFaceBall)
		{
			BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript ();
			Vector2 posBall = ballScript.GetBallPosition ();
			bool atLeftSide = Utils.IsAtLeftSide (posBall, posCurrentPlayer);
		
			float xBallManDiff = Mathf.Abs (posBall.x - posCurrentPlayer.x);
			if (atLeftSide)
			{
				FaceLeft ();
			}
			else
			{
				FaceRight ();
			}
		}
		else
		{
			// Facing only changes when the target is more than 0.4333 units away in x, so nearly
			// vertical moves keep the current facing.
			float xDiff = Mathf.Abs (pointTo.x - posCurrentPlayer.x);
			if (xDiff > 0.4333333f)
			{
				bool atLeftSide = Utils.IsAtLeftSide (pointTo, posCurrentPlayer);
				if (atLeftSide)
				{
					FaceLeft ();
				}
				else
				{
					FaceRight ();
				}
			}
		}
		
		float distanceToMove = speed * deltaTime;
		
		Vector2 vector = pointTo - posCurrentPlayer;
		float angle = Mathf.Atan2 (vector.y, vector.x);
		
		float xMove = Mathf.Cos (angle) * distanceToMove;
		float yMove = Mathf.Sin (angle) * distanceToMove;
		
		Vector2 pointToRun = new Vector2 (posCurrentPlayer.x + xMove, posCurrentPlayer.y + yMove);
		
		float distance = Vector2.Distance (posCurrentPlayer, pointToRun);
		float distanceTo = Vector2.Distance (posCurrentPlayer, pointTo);
		
		bool onPoint = false;
		// If this step would pass the target, the player lands exactly on it. For example, a speed
		// of 10 and a deltaTime of 0.02 move 0.2, so a target 0.15 away is snapped to and the
		// method returns true.
		if (distance > distanceTo)
		{
			SetPlayerPosition (pointTo);
			onPoint = true;
			return true;
		}
		else
		{
			SetPlayerPosition (pointToRun);
			onPoint = false;
		}
		
		return onPoint;
	}

	public void BeShoulderPushed ()
	{
		// Restarting the counter makes the push last a full TIME_BE_PUSHED from this call.
		mBePushed = true;
		mCountTimeBePushed = 0;
	}

	public void SlideTo_Deprecated (GameObject goPlayerSlideTo)
	{
	}

	/// <summary>
	/// Only records the kick and starts the shoot animation; the ball leaves later, in KickBall.
	/// Without possession, nothing happens.
	/// </summary>
	public void LowShootTo (Vector2 pointShootTo, float ballFlyDuration = -1)
	{
		if (hasBall)
		{
			mPointKickTo = pointShootTo;
			mKickType = BallScript.TYPE_LOW_SHOOT;
			mBallFlyDuration = ballFlyDuration;

			GGSoundManager.getInstance().playSFX ("pass");
			PlayAnimation (ANIMATION_SHOOT, true);
			
			MatchNetworkProcessor matchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (matchNetworkProcessor != null)
			{
				matchNetworkProcessor.PlayerMakeAnimation (mPlayerId, ANIMATION_SHOOT, GetCurrentPosition ());
			}
		}
	}

	/// <summary>
	/// Works like LowShootTo but marks the kick as a high shot.
	/// </summary>
	public void HighShootTo (Vector2 pointShootTo, float ballFlyDuration = -1)
	{
		if (hasBall)
		{
			mPointKickTo = pointShootTo;
			mKickType = BallScript.TYPE_HIGH_SHOOT;
			mBallFlyDuration = ballFlyDuration;
			
			GGSoundManager.getInstance().playSFX ("pass");
			PlayAnimation (ANIMATION_SHOOT, true);
			
			MatchNetworkProcessor matchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (matchNetworkProcessor != null)
			{
				matchNetworkProcessor.PlayerMakeAnimation (mPlayerId, ANIMATION_SHOOT, GetCurrentPosition ());
			}
		}
	}

	/// <summary>
	/// Stores the special shot id for MakeSpecialShoot and turns toward the target before the
	/// animation starts. No fly duration is stored for this kind of shot.
	/// </summary>
	public void SpecialShootTo (Vector2 pointShootTo, int specialShootId = -1)
	{
		if (hasBall)
		{
			mPointKickTo = pointShootTo;
			mKickType = BallScript.TYPE_SPECIAL_SHOOT;
			mSpecialShootId = specialShootId;

			Vector2 pointPlayer = GetCurrentPosition ();
			if (pointShootTo.x > pointPlayer.x)
			{
				FaceRight ();
			}
			else
			{
				FaceLeft ();
			}

			GGSoundManager.getInstance().playSFX ("aura");
			PlayAnimation (ANIMATION_SHOOT, true);
			
			MatchNetworkProcessor matchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (matchNetworkProcessor != null)
			{
				matchNetworkProcessor.PlayerMakeAnimation (mPlayerId, ANIMATION_SHOOT, GetCurrentPosition ());
			}
		}
	}

	/// <summary>
	/// A negative duration is replaced with one from Utils.GetTimeToPass on the distance. A ball in
	/// hand plays the throw animation, otherwise the pass animation, and the same id is sent to the
	/// network processor.
	/// </summary>
	public void LowPassTo (Vector2 pointPassTo, float ballFlyDuration = -1)
	{
		if (hasBall)
		{
			if (ballFlyDuration < 0)
			{
				float distanceToPass = Vector2.Distance (GetCurrentPosition (), pointPassTo);
				PassTimeAndType passTypeAndTime = Utils.GetTimeToPass (distanceToPass);
				ballFlyDuration = passTypeAndTime.duration;
			}
			
			mPointKickTo = pointPassTo;
			mKickType = BallScript.TYPE_PASS_LOW;
			mBallFlyDuration = ballFlyDuration;

			MatchNetworkProcessor matchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (hasBallByHand)
			{
				PlayAnimation (ANIMATION_THROW, true);
				if (matchNetworkProcessor != null)
				{
					matchNetworkProcessor.PlayerMakeAnimation (mPlayerId, ANIMATION_THROW, GetCurrentPosition ());
				}
			}
			else
			{
				PlayAnimation (ANIMATION_PASS, true);
				if (matchNetworkProcessor != null)
				{
					matchNetworkProcessor.PlayerMakeAnimation (mPlayerId, ANIMATION_PASS, GetCurrentPosition ());
				}
			}
		}
	}

	public void HighPassTo (Vector2 pointPassTo, float ballFlyDuration = -1)
	{
		if (hasBall)
		{
			if (ballFlyDuration < 0)
			{
				float distanceToPass = Vector2.Distance (GetCurrentPosition (), pointPassTo);
				PassTimeAndType passTypeAndTime = Utils.GetTimeToPass (distanceToPass);
				ballFlyDuration = passTypeAndTime.duration;

				// A high pass over a distance that GetTimeToPass rates as a low pass flies 1.5
				// times as long, so 0.8 becomes 1.2 seconds.
				if (passTypeAndTime.type == BallScript.TYPE_PASS_LOW)
				{
					ballFlyDuration *= 1.5f;
				}
			}

			mPointKickTo = pointPassTo;
			mKickType = BallScript.TYPE_PASS_HIGH;
			mBallFlyDuration = ballFlyDuration;
			
			MatchNetworkProcessor matchNetworkProcessor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (hasBallByHand)
			{
				PlayAnimation (ANIMATION_THROW, true);
				if (matchNetworkProcessor != null)
				{
					matchNetworkProcessor.PlayerMakeAnimation (mPlayerId, ANIMATION_THROW, GetCurrentPosition ());
				}
			}
			else
			{
				PlayAnimation (ANIMATION_PASS, true);
				if (matchNetworkProcessor != null)
				{
					matchNetworkProcessor.PlayerMakeAnimation (mPlayerId, ANIMATION_PASS, GetCurrentPosition ());
				}
			}
		}
	}
	
	/// <summary>
	/// Possession is read before LostBall clears it. A player who had the ball has it knocked loose
	/// in fallDirection, with a random distance value of 1.3 * [1.5, 2.5], that is 1.95 to 3.25,
	/// and 1.9 as the last argument.
	/// </summary>
	public void FallStun (GameDirection fallDirection)
	{
		bool keepBall = IsHasBall ();
		LostBall ();
		AniFallStun ();
		
		string rsName = Utils.GetRandomSoundFall ();
		// An empty name means no fall sound is played.
		if (!rsName.Equals (string.Empty))
		{
			GGSoundManager.getInstance().playSFX (rsName);
		}

		if (keepBall)
		{
			float randomDistanceDiff = 1.3f * (UnityEngine.Random.Range (1.5f, 2.5f));
			BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
			ball.BallBounceByForce (null, randomDistanceDiff, fallDirection, 1.9f);
		}
	}

	/// <summary>
	/// Knocks the player down unless the AI is performing an ability and ignoreOnAbility is false;
	/// in that case nothing happens and NONE is returned. A requested FALL_BACK or FALL_DOWN is
	/// used as given, and NONE picks one with a 50 percent roll. Returns the fall style that was
	/// actually played.
	/// </summary>
	public FallStyle FallOff (FallStyle typeFall = FallStyle.NONE, bool ignoreOnAbility = false)
	{
		if (!mAi.mOnPerformAbility || ignoreOnAbility)
		{
			FallStyle fallStyle = FallStyle.FALL_BACK;
			string rsName = Utils.GetRandomSoundFall ();
			if (!rsName.Equals (string.Empty))
			{
				GGSoundManager.getInstance().playSFX (rsName);
			}
			LostBall ();
			
			if (typeFall == FallStyle.FALL_BACK)
			{
				AniFallBack ();
				fallStyle = FallStyle.FALL_BACK;
			}
			else if (typeFall == FallStyle.FALL_DOWN)
			{
				AniFallDown ();
				fallStyle = FallStyle.FALL_DOWN;
			}
			else
			{
				bool isFallBack = Utils.GetAChance (50);
				if (isFallBack)
				{
					AniFallBack ();
					fallStyle = FallStyle.FALL_BACK;
				}
				else
				{
					AniFallDown ();
					fallStyle = FallStyle.FALL_DOWN;
				}
			}
			return fallStyle;
		}
		else
		{
			return FallStyle.NONE;
		}
	}

	/// <summary>
	/// Launches the ball using the kick stored by the last shoot or pass call. It does nothing when
	/// the AI is disabled for multiplayer or when this player no longer has the ball. LostBall runs
	/// before the launch, so the player no longer holds the ball as it flies. Any kick type not
	/// matched below falls back to a low pass.
	/// </summary>
	public void KickBall ()
	{
		if (mAi.mDisableAiForMultiPlayer)
		{
			return;
		}
		if (hasBall)
		{
			LostBall ();
			BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
			
			if (mKickType == BallScript.TYPE_PASS_HIGH)
			{
				ball.HighPass (this, ball.GetBallPosition (), mPointKickTo, mBallFlyDuration);
			}
			else if (mKickType == BallScript.TYPE_HIGH_SHOOT)
			{
				ball.ShootHigh (this, ball.GetBallPosition (), mPointKickTo, mBallFlyDuration);
			}
			else if (mKickType == BallScript.TYPE_LOW_SHOOT)
			{
				ball.ShootLow (this, ball.GetBallPosition (), mPointKickTo, mBallFlyDuration);
			}
			else if (mKickType == BallScript.TYPE_SPECIAL_SHOOT)
			{
				MakeSpecialShoot (mPointKickTo, mSpecialShootId);
			}
			else
			{
				ball.LowPass (this, ball.GetBallPosition (), mPointKickTo, mBallFlyDuration);
			}
		}
	}

	void MakeSpecialShoot (Vector2 pointShootTo, int specialShootId)
	{
		BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
		ball.PerformSpecialShot (pointShootTo, specialShootId);
	}
	
	/// <summary>
	/// Clears only the pushed state; stamina and possession are left unchanged.
	/// </summary>
	public void ResetPlayer ()
	{
		mBePushed = false;
	}

	/// <summary>
	/// Clamps the rate to the range 0 to 1 and sets stamina on the 7-second scale, so 0.5 gives
	/// 3.5. If the player is off the ball, the next Update caps this at TIME_STAMINA, so a rate of
	/// 1.0 on a player with a 5-second cap becomes 5.
	/// </summary>
	public void SetRateStatmina (float rateStamina)
	{
		if (rateStamina > 1f)
		{
			rateStamina = 1f;
		}
		if (rateStamina < 0f)
		{
			rateStamina = 0f;
		}
		mRateStamina = rateStamina;
		mStamina = rateStamina * TIME_STAMINA_MAX;
	}
}
