/*
 * Runs a goalkeeper's AI as a state machine ticked from Update. BigUpdate runs once per interval
 * (0.2 s when the keeper is out of view, almost every frame otherwise). It first lets any
 * unfinished ability (wall summon, dash or fly) run on its own, then dispatches on mState to
 * per-state handlers that move the keeper through GoalKeeperScript and switch mState. BigUpdate
 * does nothing until InitAi supplies a TeamAI, and the cover and fly code read goal points and
 * mLineGoal that only LoadWayPoints sets. Actions are mirrored to MatchNetworkProcessor when one
 * exists, throttled by per-state timers; every non-idle send clears mLastSendIsIdlePackage so Idle
 * knows to resend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using weldarel;


public class GoalKeeperAI : MonoBehaviour {

	/// <summary>
	/// State ids stored in mState; the values are not consecutive, so only the cases listed in
	/// BigUpdate's switch do anything.
	/// </summary>
	public const int STATE_IDLE = 1;
	public const int STATE_COVER_GOAL = 2;
	public const int STATE_DRIBBLE_BALL = 3;
	public const int STATE_CHASE_BALL = 5;
	public const int STATE_MAKE_GOAL_KICK = 9;
	public const int STATE_TACKLE = 11;

	/// <summary>
	/// Margins for clamping the cover point against the posts: it stays at least 0.5 above the
	/// bottom post, and because the top margin is negative it may sit up to 0.1 above the top post.
	/// </summary>
	private const float MIN_DISTANCE_TO_POLE_BOTTOM = 0.5f;
	private const float MIN_DISTANCE_TO_POLE_TOP = -0.1f;
	/// <summary>
	/// Seconds between BigUpdate calls; at 0.001 an in-view keeper updates on practically every
	/// frame.
	/// </summary>
	private const float INTERVAL_BIG_UPDATE = 0.001f;
	private const float INTERVAL_BIG_UPDATE_OUT_VIEW = 0.2f;

	/// <summary>
	/// Sub-steps of STATE_MAKE_GOAL_KICK, kept in mSubStateGoalKick: wait, run to the ball, wait
	/// then pass, or leave the kick to the controller.
	/// </summary>
	public const int GOAL_KICK_WAIT_START = 1;
	public const int GOAL_KICK_RUN_TO_BALL = 2;
	public const int GOAL_KICK_WAIT_TO_KICK = 3;
	public const int GOAL_KICK_WAIT_TO_CONTROLLER = 4;

	private GoalKeeperScript mGs;

	/// <summary>
	/// -1 matches no case in BigUpdate, so the keeper does nothing until Start calls Idle.
	/// </summary>
	public int mState = -1;
	private float idleDuration = 1f;
	private float countTimeIdle;
	[HideInInspector]
	public Vector2 mPointGoalKeeperTop;
	[HideInInspector]
	public Vector2 mPointGoalKeeperBottom;
	[HideInInspector]
	public Vector2 mPointCover;
	[HideInInspector]
	public Vector2 mPointMidGoal;
	[HideInInspector]
	public Vector2 mPointGoalTop;
	[HideInInspector]
	public Vector2 mPointGoalBottom;

	/// <summary>
	/// Last chosen cover target; UpdateCoverGoal replaces it only when a new intersection lies more
	/// than 0.5 away, so small ball movements don't change the target.
	/// </summary>
	private Vector2 mPointRunToCover = Utils.VECTOR2_NULL;

	public TeamAI mTeamAi;

	/// <summary>
	/// Default only; LoadWayPoints overwrites it with a third of the field width. Doubled, it is
	/// also the distance beyond which the keeper walks back to mid-goal.
	/// </summary>
	private float DISTANCE_CHASE_BALL = 5f;
	[HideInInspector]
	public bool mDisableAiForMultiPlayer;

	private BallOutFieldStatus mBallOutFieldStt;
	private LineEquation mLineGoal;

	public BaseAbility mAbility;

	public bool mOnPerformAbility = false;

	/// <summary>
	/// Air-ball destination already evaluated, so CheckAirBall runs once per new pass target rather
	/// than every tick.
	/// </summary>
	private Vector2 mLastPointToAirBall = Vector2.zero;

	private float DISTANCE_TACKLE_BALL = 2f;

	/// <summary>
	/// Range that CalculateFlyToBallInfo clamps a dive to; CheckAirBall also uses distanceFlyMax to
	/// decide whether to react at all.
	/// </summary>
	private float distanceFlyMin = 0.78f;
	private float distanceFlyMax = 2.6f;

	private int subState = -1;

	private int mSubStateGoalKick = 1;

	private float mCountTimeGoalKick;

	/// <summary>
	/// Send throttles: each counter collects deltaTime and a packet goes out once it passes 0.5 s.
	/// The matching last-time field forces an immediate send after a 2 s gap.
	/// </summary>
	private float mCountTimeSendMakeGoalKick = 0f;
	private float mCountTimeSendChaseBall = 0f;
	private float mLastTimeSendChaseBall = 0f;

	private float mCountTimeSendTackle = 0f;
	private float mLastTimeSendTackle = 0;

	private float mCountTimeSendUnderControl = 0f;
	private Vector2 mLastPointToCheckChaseBall = Vector2.zero;
	/// <summary>
	/// Starts at 0; compared with the current controller angle so a change is sent at once.
	/// </summary>
	private float mLastSendAngleController = 0;

	private float mCountTimeSendCoverGoal = 0;
	private float mLastTimeSendCoverGoal = 0;

	/// <summary>
	/// Remember whether the last packet was an idle one and where, so Idle skips resending an
	/// identical idle packet.
	/// </summary>
	private bool mLastSendIsIdlePackage = false;
	private Vector2 mLastSendIdlePosition = Vector2.zero;

	void Start() {
		this.mGs = this.GetComponent<GoalKeeperScript>();
		if (this.mGs.mSide == GameSide.A) {
			this.mGs.FaceRight();
		} else {
			this.mGs.FaceLeft();
		}
		// Starts in idle for 1 s, after which UpdateIdle switches to covering the goal.
		this.Idle(1.0f);
	}

	/// <summary>
	/// Picks the side's goal and keeper points and derives the mid-goal point. For example, keeper
	/// top (0,4) and bottom (0,-4) give a midpoint (0,0), which is then raised by 1.3/3 to about
	/// (0,0.433).
	/// </summary>
	public void LoadWayPoints(Waypoints wps) {
		GoalKeeperScript gs = this.GetComponent<GoalKeeperScript>();
		if (gs.mSide == GameSide.A) {
			this.mPointGoalTop = wps.pointGoalA1;
			this.mPointGoalBottom = wps.pointGoalA2;
			this.mPointGoalKeeperTop = wps.pointGoalKeeperTopA;
			this.mPointGoalKeeperBottom = wps.pointGoalKeeperBottomA;
			this.mPointCover = wps.pointCoverGoalA;
		} else {
			this.mPointGoalTop = wps.pointGoalB1;
			this.mPointGoalBottom = wps.pointGoalB2;
			this.mPointGoalKeeperTop = wps.pointGoalKeeperTopB;
			this.mPointGoalKeeperBottom = wps.pointGoalKeeperBottomB;
			this.mPointCover = wps.pointCoverGoalB;
		}
		this.mPointMidGoal = new Vector2(this.mPointGoalKeeperTop.x + (this.mPointGoalKeeperBottom.x - this.mPointGoalKeeperTop.x) / 2, this.mPointGoalKeeperTop.y + (this.mPointGoalKeeperBottom.y - this.mPointGoalKeeperTop.y) / 2);

		float gkH = 1.3f;
		this.mPointMidGoal += new Vector2(0, gkH / 3f);
		// Line through the keeper's top and bottom points; the cover target is found on it, and
		// its slope orients refined dives.
		this.mLineGoal = new LineEquation(this.mPointGoalKeeperTop, this.mPointGoalKeeperBottom);

		// Both ranges scale with the field: a width of 30 gives a chase distance of 10 and a
		// tackle distance of 7.5.
		this.DISTANCE_CHASE_BALL = wps.mFieldWidth / 3;
		this.DISTANCE_TACKLE_BALL = wps.mFieldWidth / 4;
	}

	public bool IsOnActionState() {
		if (this.mOnPerformAbility) {
			return true;
		}
		return false;
	}

	public void InitAi(TeamAI teamAi) {
		this.mTeamAi = teamAi;
	}

	/// <summary>
	/// Sets the ability that BigUpdate will perform on its own until mDone, and tells the network.
	/// </summary>
	public void WallSummon() {
		weldarel.GGSoundManager.getInstance().playSFX("skill_wall");

		this.mAbility = new WallSummonAbility(this.gameObject, false);

		MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;
		if (processor != null) {
			mLastSendIsIdlePackage = false;
			processor.GkMakeWallSummon(this.mGs.mPlayerId, this.mGs.GetCurrentPosition());
		}
	}

	/// <summary>
	/// Uses up mDashAvaiable; UpdateCoverGoal and UpdateTackle refuse to tackle while it is false.
	/// </summary>
	public void DashToOpponent(GameObject goOpponent) {
		this.mAbility = new GkDashAbility(this.gameObject, goOpponent, false);
		this.mGs.mDashAvaiable = false;

		MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;
		if (processor != null) {
			mLastSendIsIdlePackage = false;
			int playerId = goOpponent.GetComponent<PlayerScript>().mPlayerId;
			processor.GkMakeDash(this.mGs.mPlayerId, playerId);
		}
	}

	public void FlyToBall(GkFlyToBallInfo info) {
		this.mAbility = new GkFlyAbility(this.gameObject, info, false);

		MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;
		if (processor != null) {
			mLastSendIsIdlePackage = false;
			processor.GkMakeFly(this.mGs.mPlayerId, info);
		}
	}

	/// <summary>
	/// A counter of 99 makes the first run-to-ball tick send its position at once instead of after
	/// 0.5 s.
	/// </summary>
	public void MakeBofGoalKick(BallOutFieldStatus bof) {
		this.mState = STATE_MAKE_GOAL_KICK;
		this.mSubStateGoalKick = GOAL_KICK_WAIT_START;
		this.mBallOutFieldStt = bof;
		this.mCountTimeSendMakeGoalKick = 99;
	}

	private float countBigTime = 0;
	/// <summary>
	/// BigUpdate receives the whole accumulated time, so movement still covers the right distance
	/// when it runs rarely, e.g. about 0.217 s after 13 frames at 60 fps when out of view.
	/// </summary>
	void Update() {
		this.countBigTime += Time.deltaTime;
		bool outView = this.mGs.mIsOutView;
		if (outView) {
			if (this.countBigTime > GoalKeeperAI.INTERVAL_BIG_UPDATE_OUT_VIEW) {
				this.BigUpdate(this.countBigTime);
				this.countBigTime = 0;
			}
		} else {
			if (this.countBigTime > GoalKeeperAI.INTERVAL_BIG_UPDATE) {
				this.BigUpdate(this.countBigTime);
				this.countBigTime = 0;
			}
		}
	}

	private void BigUpdate(float deltaTime) {
		// Without a TeamAI, or while multiplayer disables this AI, nothing is updated, not even
		// controller focus.
		if (this.mTeamAi == null) return;
		if (this.mDisableAiForMultiPlayer) {
			return;
		}

		// An unfocused keeper with both mAvoidDeadFish and mIsDeadFish set is reset and put into a
		// 0.1 s idle; the rest of this tick still runs.
		if (this.mGs.mAvoidDeadFish && this.mGs.mIsDeadFish && this.mGs.mOnFocus == false) {
			this.mGs.ResetDeadFish();
			this.Idle(0.1f);
		}

		// A running ability takes the whole tick: neither the state handler nor
		// CheckControllerFocus runs until mDone becomes true.
		if (this.mAbility != null && this.mAbility.mDone == false) {
			this.mOnPerformAbility = true;
			this.mAbility.PerformAbility(deltaTime);
			return;
		}
		this.mOnPerformAbility = false;

		switch (this.mState) {
			case STATE_IDLE:
				UpdateIdle(deltaTime);
				break;
			case STATE_COVER_GOAL:
				UpdateCoverGoal(deltaTime);
				break;
			// In the dribble state a focused keeper is steered by the controller instead of
			// clearing the ball.
			case STATE_DRIBBLE_BALL:
				if (this.mGs.mOnFocus == false) {
					UpdateDriblleBall(deltaTime);
				} else {
					UpdateUnderControl(deltaTime);
				}
				break;
			case STATE_CHASE_BALL:
				UpdateChaseBall(deltaTime);
				break;
			case STATE_TACKLE:
				UpdateTackle(deltaTime);
				break;
			case STATE_MAKE_GOAL_KICK:
				UpdateMakeGoalKick(deltaTime);
				break;
		}

		// Applies the knob angle after the state handler, on every tick that passes the guards
		// above.
		this.CheckControllerFocus(deltaTime);
	}

	/// <summary>
	/// During an action animation the idle timer does not advance and no air ball is checked. Once
	/// idleDuration passes, the state becomes cover goal; a new air-ball target is still checked
	/// while idling.
	/// </summary>
	private void UpdateIdle(float deltaTime) {
		if (this.mGs.IsOnActionAnimation()) return;

		this.mGs.AniIdle();
		this.countTimeIdle += deltaTime;
		if (this.countTimeIdle > this.idleDuration) {
			this.countTimeIdle = 0;
			this.mState = STATE_COVER_GOAL;
		}

		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		if (bs.onAir && this.mLastPointToAirBall.Equals(bs.mPointTo) == false) {
			this.CheckAirBall();
			this.mLastPointToAirBall = bs.mPointTo;
		}
	}

	/// <summary>
	/// Waits 1 s, runs to the ball, then either passes at once (AI team) or waits for the
	/// controller.
	/// </summary>
	private void UpdateMakeGoalKick(float deltaTime) {
		float time_wait = 1f;
		float time_wait_after_kick = 0;

		BallScript b = MatchSceneScript.Instance.mGameStats.GetBallScript();

		if (this.mGs.IsOnActionAnimation()) return;

		switch (this.mSubStateGoalKick) {
			case GOAL_KICK_WAIT_START:
				this.mCountTimeGoalKick += deltaTime;
				if (this.mCountTimeGoalKick > time_wait) {
					this.mSubStateGoalKick = GOAL_KICK_RUN_TO_BALL;
					this.mCountTimeGoalKick = 0;
				}
				break;
			case GOAL_KICK_RUN_TO_BALL:
				Vector2 target = b.GetBallPosition();
				Vector2 localPointKeepBallRunTo = this.mGs.GetLocalPointKeepBallByFoot();
				// Aims the keeper so that its foot point lands on the ball: ball (10,2) with local
				// foot point (0.3,-0.5) gives a run target of (9.7,2.5).
				Vector2 runToBall = target - localPointKeepBallRunTo;
				bool arriveBall = this.mGs.RunToPoint(runToBall, deltaTime);

				this.mCountTimeSendMakeGoalKick += deltaTime;
				if (this.mCountTimeSendMakeGoalKick > 0.5f) {
					this.mCountTimeSendMakeGoalKick = 0;
					MatchNetworkProcessor proc = MatchSceneScript.Instance.mMatchNetworkProcessor;
					if (proc != null) {
						mLastSendIsIdlePackage = false;
						proc.GkRunToPosition(this.mGs.mPlayerId, runToBall);
					}
				}

				Vector2 ballPosCheck = this.mGs.GetCurrentPosition() + localPointKeepBallRunTo;  //local position -> world position
				float distanceCheckBall = Vector2.Distance(ballPosCheck, b.GetBallPosition());
				// The foot point must come within 0.2 of the ball to take possession.
				if (distanceCheckBall < 0.2f) {
					//got ball
					Debug.Log("------- GK GOT THE BALL BY FOOT");
					this.mGs.PossesBall(false);
					this.mGs.AniIdle();
					MatchNetworkProcessor proc = MatchSceneScript.Instance.mMatchNetworkProcessor;
					if (proc != null) {
						mLastSendIsIdlePackage = false;
						proc.BallBePossessedByGk(this.mGs.mPlayerId, false);
					}

					// A controlled team parks in GOAL_KICK_WAIT_TO_CONTROLLER, which does nothing
					// here, so the kick is left to the controller.
					if (this.mTeamAi.mUnderControl == false) {
						this.mSubStateGoalKick = GOAL_KICK_WAIT_TO_KICK;
						this.mCountTimeGoalKick = 0;
					} else {
						this.mSubStateGoalKick = GOAL_KICK_WAIT_TO_CONTROLLER;
					}
				}
				break;
			case GOAL_KICK_WAIT_TO_KICK:
				this.mCountTimeGoalKick += deltaTime;
				// With a zero wait, the pass happens on the first tick in this sub-state.
				if (this.mCountTimeGoalKick > time_wait_after_kick) {
					Debug.Log("------------- Gk ai auto pass");
					// Passes, resumes the match from the out-of-field status, tells the network,
					// then returns to covering.
					this.mTeamAi.TeamGkMakePass(mGs, this.GetRandomPointGoalKick());
					MatchSceneScript.Instance.ContinueMatchFromBof();
					MatchSceneScript.Instance.mMatchNetworkProcessor?.MatchBofContinue();
					this.mState = STATE_COVER_GOAL;
				}
				break;
			case GOAL_KICK_WAIT_TO_CONTROLLER:
				
				break;
		}
	}

	/// <summary>
	/// Returns a point relative to the keeper, toward the opponent's half. With field length 40 and
	/// width 24, side A gets an x offset in [14,18] and a y offset of ±[2.4,3], the sign picked
	/// 50/50.
	/// </summary>
	private Vector2 GetRandomPointGoalKick() {
		float fw = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldLength;
		float fh = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldWidth;

		float xG = fw / 2f;
		float yG = fh / 8f;

		float towardX = (this.mGs.mSide == GameSide.A ? 1 : -1) * xG * UnityEngine.Random.Range(0.7f, 0.9f);
		float towardY = (Utils.GetAChance(50) ? 1 : -1) * yG * UnityEngine.Random.Range(0.8f, 1f);
		Vector2 pointGoalKick = this.mGs.GetCurrentPosition() + new Vector2(towardX, towardY);
		return pointGoalKick;
	}

	private void UpdateChaseBall(float deltaTime) {
		// A keeper already holding the ball still switches to dribble below; one without it stops
		// chasing.
		if (MatchSceneScript.Instance.mIsBallOutField) {
			this.mState = GoalKeeperAI.STATE_COVER_GOAL;
			if (!this.mGs.IsHasBall()) {
				return;
			}
		}
		if (this.mGs.IsHasBall()) {
			this.mState = GoalKeeperAI.STATE_DRIBBLE_BALL;
			return;
		}

		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		//kiem tra xem co nen bay qua chan
		if (bs.onAir) {
			// Each new air target is examined once; the keeper dives only when the landing point
			// is within 3.9 of its line.
			if (this.mLastPointToCheckChaseBall != bs.mPointTo) { //check
				this.mLastPointToCheckChaseBall = bs.mPointTo;

				Vector2 pBall = bs.mPointTo;
				float distanceToGoalKeeper = Utils.GetDistanceFromPointToLine(pBall, this.mPointGoalKeeperBottom, this.mPointGoalKeeperTop, true);
				float distanceFlyFlag = 1.3f + 1.3f + 1.3f;
				if (distanceToGoalKeeper < distanceFlyFlag) {
					//calculate fly to
					float tb = bs.bezierEquation.GetTimeToGoFromStartToAPoint(bs.GetBallPosition());
					float tf = bs.bezierEquation.mDuration - tb;
					MatchSceneScript.Instance.mMatchScore.AddShot(this.mTeamAi.mTeamAiOpponent.mTeamId);
					GkFlyToBallInfo info = this.CalculateFlyToBallInfo(tf, pBall, false);
					this.FlyToBall(info);
					return;
				}
			}
		}

		Vector2 target = Vector2.zero;

		// A ball in the air that can't be kept is chased to where it lands; otherwise the keeper
		// chases its current position.
		if (bs.onAir && !bs.mIsKeepable) {
			target = bs.mPointTo;
		} else {
			target = bs.GetBallPosition();
		}
		float nearestDistanceBall = GetDistanceToBallOfPlayerNearest();
		float distanceToTarget = Vector2.Distance(this.mGs.GetCurrentPosition(), target);
		// Gives up, back to cover, when any listed player is nearer the ball's target than the
		// keeper is, or the target is beyond DISTANCE_CHASE_BALL.
		if (distanceToTarget > nearestDistanceBall || distanceToTarget > this.DISTANCE_CHASE_BALL) {
			this.mState = GoalKeeperAI.STATE_COVER_GOAL;
			return;
		}

		Vector2 localPointKeepBallRunTo = this.mGs.GetLocalPointKeepBallByFoot();
		Vector2 runToBall = target - localPointKeepBallRunTo;
		bool arriveBall = this.mGs.RunToPoint(runToBall, deltaTime);

		this.mCountTimeSendChaseBall += deltaTime;
		// After a silence of more than 2 s the counter jumps to 99, so this tick sends; otherwise
		// a packet goes every 0.5 s.
		if (Time.time - this.mLastTimeSendChaseBall > 2f) {
			this.mCountTimeSendChaseBall = 99f;
		}
		if (this.mCountTimeSendChaseBall > 0.5f) {
			this.mCountTimeSendChaseBall = 0;
			MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (processor != null) {
				this.mLastSendIsIdlePackage = false;
				processor.GkRunToPosition(this.mGs.mPlayerId, runToBall);
			}
			this.mLastTimeSendChaseBall = Time.time;
		}

		Vector2 ballPosCheck = this.mGs.GetCurrentPosition() + localPointKeepBallRunTo;  //local position -> world position
		float distanceCheckBall = Vector2.Distance(ballPosCheck, bs.GetBallPosition());
		bool gotBall = false;
		// Tolerance here is 0.3, and only a keepable ball can be taken; a caught ball is stopped
		// mid-flight.
		if (distanceCheckBall < 0.3f) {
			if (bs.mIsKeepable) {
				//got
				Debug.Log("------- GK GOT THE BALL BY FOOT");
				this.mGs.PossesBall(false);
				bs.StopFlying();
				gotBall = true;
				MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;
				if (processor != null) {
					mLastSendIsIdlePackage = false;
					processor.BallBePossessedByGk(this.mGs.mPlayerId, false);
				}
			}
		}

		if (gotBall) {
			this.mState = GoalKeeperAI.STATE_DRIBBLE_BALL;
			this.mGs.AniIdle();
		}
	}

	/// <summary>
	/// Runs at an opponent who holds the ball near the goal and dashes once close.
	/// </summary>
	private void UpdateTackle(float deltaTime) {
		if (this.mGs.IsOnActionAnimation()) return;

		if (this.mGs.IsHasBall()) {
			this.mState = STATE_DRIBBLE_BALL;
			return;
		}
		// Without a dash, an opponent holding the ball, or the ball within DISTANCE_TACKLE_BALL of
		// mid-goal, the keeper returns to covering.
		if (this.mGs.mDashAvaiable == false) {
			this.mState = STATE_COVER_GOAL;
			return;
		}

		GameObject goOpponent = this.mTeamAi.GetOpponentPlayerControlBall();
		if (goOpponent == null) {
			this.mState = STATE_COVER_GOAL;
			return;
		}

		BallScript b = MatchSceneScript.Instance.mGameStats.GetBallScript();
		Vector2 target = b.GetBallPosition();

		float distanceBallToMidGoal = Vector2.Distance(this.mPointMidGoal, target);
		if (distanceBallToMidGoal > this.DISTANCE_TACKLE_BALL) {
			this.mState = STATE_COVER_GOAL;
			return;
		}

		Vector2 localPointKeepBallRunTo = this.mGs.GetLocalPointKeepBallByFoot();
		Vector2 runToBall = target - localPointKeepBallRunTo;
		bool arriveBall = this.mGs.RunToPoint(runToBall, deltaTime);

		this.mCountTimeSendTackle += deltaTime;
		if (Time.time - this.mLastTimeSendTackle > 2f) {
			this.mCountTimeSendTackle = 99f;
		}
		if (this.mCountTimeSendTackle > 0.5f) {
			this.mCountTimeSendTackle = 0;
			MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (processor != null) {
				this.mLastSendIsIdlePackage = false;
				processor.GkRunToPosition(this.mGs.mPlayerId, runToBall);
			}
			this.mLastTimeSendTackle = Time.time;
		}

		Vector2 ballPosCheck = this.mGs.GetCurrentPosition() + localPointKeepBallRunTo;  //local position -> world position
		float distanceCheckBall = Vector2.Distance(ballPosCheck, target);
		float flagDistanceTackle = 1.3f;
		// Within 1.3 the keeper dashes; the new ability then takes over the following BigUpdates.
		if (distanceCheckBall < flagDistanceTackle) {
			//dash
			Debug.Log("------- GK DASH TO BLOCK BALL");
			this.DashToOpponent(goOpponent);
		}
	}

	private void CheckControllerFocus(float deltaTime) {
		if (this.mGs.mOnFocus) {
			GameController gameController = this.mTeamAi.mGameController;
			if (gameController != null) {
				float angleRad = gameController.GetKnobAngle();
				this.mGs.UpdateAngleDirection(deltaTime, angleRad);
			}
		}
	}

	private void UpdateUnderControl(float deltaTime) {
		if (this.mGs.IsOnActionAnimation()) return;

		this.mGs.RunByController(deltaTime);
		this.CheckSendDataRunByController(deltaTime);
	}

	/// <summary>
	/// Sends when the angle changes or every 0.5 s. NaN angles count as equal, because NaN never
	/// equals itself and would otherwise trigger a send every tick.
	/// </summary>
	private void CheckSendDataRunByController(float deltaTime) {
		MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;

		float angle = this.mGs.mAngleControllerRad;
		bool isSameAngle = (this.mLastSendAngleController == angle) || (float.IsNaN(this.mLastSendAngleController) && float.IsNaN(angle));

		this.mCountTimeSendUnderControl += deltaTime;
		if (processor != null) {
			if (this.mCountTimeSendUnderControl > 0.5f || isSameAngle == false) {
				this.mCountTimeSendUnderControl = 0;
				processor.GkRunByController(this.mGs.mPlayerId, this.mGs.GetCurrentPosition(), angle);
				this.mLastSendAngleController = angle;
				this.mLastSendIsIdlePackage = false;
			}
		}
	}

	/// <summary>
	/// Dribbling means clearing at once. With field length 40 and width 27, side A clears 14 to 18
	/// forward and ±2.7 to 3 sideways.
	/// </summary>
	private void UpdateDriblleBall(float deltaTime) {
		if (this.mGs.IsOnActionAnimation()) return;

		if (this.mGs.mOnFocus) {
			return;
		}

		if (this.mGs.IsHasBall()) {
			//clear this ball
			float fw = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldLength;
			float fh = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldWidth;
			float xG = fw / 2f;
			float yG = fh / 9;

			float towardX = (this.mGs.mSide == GameSide.A ? 1 : -1) * xG * UnityEngine.Random.Range(0.7f, 0.9f);
			float towardY = (Utils.GetAChance(50) ? 1 : -1) * yG * UnityEngine.Random.Range(0.9f, 1f);
			Vector2 pointClear = this.mGs.GetCurrentPosition() + new Vector2(towardX, towardY);

			this.mTeamAi.TeamGkMakePass(mGs, pointClear);
		}

		// If the pass left the ball with the keeper, it stays in this state and tries again next
		// tick.
		if (this.mGs.IsHasBall() == false) {
			this.mState = STATE_COVER_GOAL;
		}
	}

	private void UpdateCoverGoal(float deltaTime) {
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();

		if (this.mGs.mSide == GameSide.A) {
			this.mGs.FaceRight();
		} else {
			this.mGs.FaceLeft();
		}
		// While the ball is out of the field the keeper idles for 0.1 s, unless the team has a
		// layout for the out-of-field restart.
		if (MatchSceneScript.Instance.mIsBallOutField) {
			bool idleOnOutBall = true;
			if (this.mTeamAi.mHasLayoutForBof) {
				idleOnOutBall = false;
			}
			if (idleOnOutBall) {
				this.Idle(0.1f);
				return;
			}
		}

		if (this.mGs.IsHasBall()) {
			this.mState = STATE_DRIBBLE_BALL;
			return;
		}

		// A new air target is handled by CheckAirBall and the keeper does not move this tick.
		if (bs.onAir && this.mLastPointToAirBall.Equals(bs.mPointTo) == false) {
			this.CheckAirBall();
			this.mLastPointToAirBall = bs.mPointTo;
			return;
		}

		Vector2 ballPos = bs.GetBallPosition();
		float distanceToBall = Vector2.Distance(this.mGs.GetCurrentPosition(), ballPos);
		// During a special shot the keeper never leaves the line to chase or tackle.
		if (!bs.mOnSpecialShot) {
			// Attack and defense are the only team states in which the keeper may leave the line
			// to chase or tackle.
			if (this.mTeamAi.mTeamState == TeamAI.STATE_ATTACK || this.mTeamAi.mTeamState == TeamAI.STATE_DEFENSE) {
				bool opponentControl = this.mTeamAi.IsOpponentControlBall();
				if (opponentControl == false) {
					float nearestDistanceBall = GetDistanceToBallOfPlayerNearest();
					float distanceBallMidGoal = Vector2.Distance(ballPos, this.mPointMidGoal);
					//so sanh gaa
					if (distanceToBall < nearestDistanceBall && distanceBallMidGoal < DISTANCE_CHASE_BALL) {
						this.mState = GoalKeeperAI.STATE_CHASE_BALL;
						return;
					}
				} else {
					//check tackle
					if (this.mGs.mDashAvaiable) {
						float distanceBallMidGoal = Vector2.Distance(ballPos, this.mPointMidGoal);
						if (distanceBallMidGoal < DISTANCE_TACKLE_BALL) {
							this.mState = STATE_TACKLE;
							return;
						}
					}
				}
			}
		}

		// A ball more than twice the chase distance away sends the keeper to mid-goal, where it
		// idles on arrival.
		if (distanceToBall > DISTANCE_CHASE_BALL * 2 || this.mGs.IsHasBall()) {
			bool arrivePointMidGoal = this.mGs.WalkToPoint(this.mPointMidGoal, deltaTime);
			if (arrivePointMidGoal) {
				this.Idle(0.1f);
			}
			return;
		}

		// Cover point: where the line from the ball through mPointCover crosses the keeper's goal
		// line, keeping the keeper between ball and goal.
		LineEquation lb = new LineEquation(ballPos, this.mPointCover);
		Vector2 co = this.mLineGoal.GetIntersectionPoint(lb);
		float distanceToNewPoint = Vector2.Distance(co, this.mPointRunToCover);
		if (distanceToNewPoint > 0.5f) {
			this.mPointRunToCover = co;
			Waypoints wps = MatchSceneScript.Instance.mGameStats.mWayPoint;
			// Clamp example: with the top post at y 3, a candidate y of 3.5 gives 3.4 > 3, so the
			// target becomes (top keeper x, 3.1). With the bottom post at -3, y -2.8 gives -3.3 <
			// -3, so the target becomes (bottom keeper x, -2.5).
			if (this.mPointRunToCover.y + GoalKeeperAI.MIN_DISTANCE_TO_POLE_TOP > this.mPointGoalTop.y) {
				//clamp to top
				this.mPointRunToCover = new Vector2(this.mPointGoalKeeperTop.x, this.mPointGoalTop.y - GoalKeeperAI.MIN_DISTANCE_TO_POLE_TOP);
			} else if (this.mPointRunToCover.y - GoalKeeperAI.MIN_DISTANCE_TO_POLE_BOTTOM < this.mPointGoalBottom.y) {
				//clamp to bottom
				this.mPointRunToCover = new Vector2(this.mPointGoalKeeperBottom.x, this.mPointGoalBottom.y + GoalKeeperAI.MIN_DISTANCE_TO_POLE_BOTTOM);
			}
		}
		
		this.mGs.WalkToPoint(mPointRunToCover, deltaTime);

		this.mCountTimeSendCoverGoal += deltaTime;
		if (Time.time - this.mLastTimeSendCoverGoal > 2f) {
			this.mCountTimeSendCoverGoal = 99f;
		}
		if (this.mCountTimeSendCoverGoal > 0.5f) {
			this.mCountTimeSendCoverGoal = 0;
			MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (processor != null) {
				this.mLastSendIsIdlePackage = false;
				processor.GkWalkToPosition(this.mGs.mPlayerId, this.mPointRunToCover);
			}
			this.mLastTimeSendCoverGoal = Time.time;
		}
	}

	/// <summary>
	/// Also sends an idle packet, unless the previous packet was already idle at the same position.
	/// </summary>
	public void Idle(float duration) {
		this.mState = STATE_IDLE;
		this.mGs.AniIdle();
		this.idleDuration = duration;
		this.countTimeIdle = 0;

		if (MatchSceneScript.Instance != null) {
			MatchNetworkProcessor processor = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (processor != null) {
				Vector2 pos = this.mGs.GetCurrentPosition();
				if (this.mLastSendIsIdlePackage == false || pos != this.mLastSendIdlePosition) {
					processor.GkIdle(this.mGs.mPlayerId, pos);
					this.mLastSendIsIdlePackage = true;
					this.mLastSendIdlePosition = pos;
				}
			}
		}
	}

	public void CoverGoal() {
		this.mState = STATE_COVER_GOAL;
	}

	private void CheckAirBall() {
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		if (bs.onAir == false) return;

		if (bs.mOnSpecialShot) {
			// Ignores special shots heading toward the opponent's goal (for side A, when the ball
			// moves to the right) and lets the shot decide whether and where the keeper dives.
			if ((bs.mPointTo.x > bs.GetBallPosition().x) == (this.mGs.mSide == GameSide.A)) return;
			Debug.Log("------ GK check special shot");
			GkFlyToBallInfo infoGkFly = bs.mSpecialShot.CheckGoalShot(this.mGs, this.mPointGoalKeeperTop, this.mPointGoalKeeperBottom);
			if (infoGkFly != null) {
				MatchSceneScript.Instance.mMatchScore.AddShot(this.mTeamAi.mTeamAiOpponent.mTeamId);
				this.FlyToBall(infoGkFly);
			}
			return;
		}

		// Ordinary passes moving away from this keeper's goal are ignored.
		if (this.mGs.mSide == GameSide.A && bs.bezierEquation.GetDirection() == GameDirection.Right) {   //bi bat
			return;
		} else if (this.mGs.mSide == GameSide.B && bs.bezierEquation.GetDirection() == GameDirection.Left) {
			return;
		}

		//duong truc goal
		Vector2 gkPos = this.mGs.GetCurrentPosition();
		LineEquation lg = new LineEquation(this.mPointGoalKeeperTop, this.mPointGoalKeeperBottom);

		//duong trung goal
		float k = gkPos.y - lg.a * gkPos.x;
		// Line parallel to the goal line through the keeper, using the goal line's slope.
		LineEquation ld = new LineEquation(lg.a, k);

		//duong bong chay
		LineEquation lb = bs.linePass;

		//giao diem, xem co nam tren bong bay hay khong
		Vector2 giaodiem = ld.GetIntersectionPoint(lb);

		// Reacts only if the pass's ground path crosses that line between its start and end
		// points.
		bool nam = Utils.IsPointBettween2PointOfLine(giaodiem, bs.mPointFrom, bs.mPointTo);
		if (nam) {
			// Turns the ground crossing into the ball's point on its curve and the time the ball
			// needs to reach it.
			Vector2 bezierPoint = bs.bezierEquation.GetBezierPointFromShadowPoint(giaodiem);
			float tb = bs.bezierEquation.GetTimeToBezierGo(bs.GetBallPosition(), bezierPoint);
			GkFlyToBallInfo infoGkFly = this.CalculateFlyToBallInfo(tb, bezierPoint);

			//go to ball
			float distanceToBall = Vector2.Distance(bezierPoint, gkPos);
			// Reacts within twice distanceFlyMax (5.2). When canFly is true it summons a wall;
			// beyond 2.6 canFly is forced false, so e.g. at 4 it dives, clamped to 2.6.
			if (distanceToBall < this.distanceFlyMax * 2) {
				bool canFly = false;
				List<int> lstSkillId = this.mGs.GetListSkillId();
				List<int> lstSkillIdGk = Skill.GetListSkillGoalKeeper(lstSkillId);
				// A keeper with goalkeeper skills asks CanMakeWallSkill; one without may only get
				// a random chance, and only on an AI team.
				if (lstSkillIdGk.Count > 0) {
					canFly = PlayerPointComparator.CanMakeWallSkill(this.gameObject);
				} else {
					//k co skill
					if (mTeamAi.mUnderControl == false) {
						canFly = Utils.GetAChance(Constants.GetPercentAiMakeGoalKeeperSkill());
					}
				}
				if (distanceToBall > this.distanceFlyMax) {
					canFly = false;
				}
				// The shot is counted for the opponent whether the keeper walls or dives.
				MatchSceneScript.Instance.mMatchScore.AddShot(this.mTeamAi.mTeamAiOpponent.mTeamId);
				if (canFly) {
					//MakeWall
					this.WallSummon();
				} else {
					//fly to ball
					this.FlyToBall(infoGkFly);
				}
			}
		}
	}

	/// <summary>
	/// upTopGoal is true when the ball point is above the keeper. timeFly is the ball's time minus
	/// the time the keeper needs at mFlySpeed, and is passed on unchanged.
	/// </summary>
	private GkFlyToBallInfo CalculateFlyToBallInfo(float timeReachGoal, Vector2 pointBallReachGoal, bool refineFlyLine = true) {
		Vector2 gkPos = this.mGs.GetCurrentPosition();
		bool upTopGoal = false;
		if (pointBallReachGoal.y > gkPos.y) {
			upTopGoal = true;
		}
		float distanceFly = Vector2.Distance(pointBallReachGoal, gkPos);
		float timeNeedToReachBall = distanceFly / this.mGs.mFlySpeed;


		float timeFly = timeReachGoal - timeNeedToReachBall;
		float distanceFlyExtra = 0.26f;
		Vector2 flyVector;
		// Refined: projects the ball point onto the line parallel to the goal line through the
		// keeper (perpendicular slope -1/a), so the dive runs along the goal line.
		if (refineFlyLine) {
			float a = this.mLineGoal.a;
			float b = gkPos.y - a * gkPos.x;
			LineEquation lg = new LineEquation(a, b);

			float a2 = -1 / a;
			float b2 = pointBallReachGoal.y - a2 * pointBallReachGoal.x;
			LineEquation lb = new LineEquation(a2, b2);

			Vector2 pm = lb.GetIntersectionPoint(lg);

			flyVector = pm - gkPos;
		} else {
			flyVector = (pointBallReachGoal) - gkPos;
		}

		Vector2 flyVectorNormalized = new Vector2(flyVector.x / distanceFly, flyVector.y / distanceFly);
		// Adds 0.26, then clamps to [0.78,2.6]: 0.4 becomes 0.78, 1.5 becomes 1.76, and 3 becomes
		// 2.6.
		float distanceFlyTotal = distanceFly + distanceFlyExtra;

		float distanceFlyClamped = 0;
		if (distanceFlyTotal < this.distanceFlyMin) {
			distanceFlyClamped = this.distanceFlyMin;
		} else if (distanceFlyTotal > this.distanceFlyMax) {
			distanceFlyClamped = this.distanceFlyMax;
		} else {
			distanceFlyClamped = distanceFlyTotal;
		}

		Vector2 target = gkPos + new Vector2(flyVectorNormalized.x * distanceFlyClamped, flyVectorNormalized.y * distanceFlyClamped);

		return new GkFlyToBallInfo(target, timeReachGoal, timeFly, upTopGoal);
	}

	/// <summary>
	/// Shortest distance from any player in mLstWrapperAllPlayer to the ball, or to its landing
	/// point while in the air; returns 9999 for an empty list.
	/// </summary>
	private float GetDistanceToBallOfPlayerNearest() {
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		BallScript bs = gs.GetBallScript();
		Vector2 target = Vector2.zero;
		if (bs.onAir) {
			target = bs.mPointTo;
		} else {
			target = bs.GetBallPosition();
		}
		List<PlayerWrapper> lstWrappers = gs.mLstWrapperAllPlayer;
		float minDistance = 9999;
		foreach (PlayerWrapper wp in lstWrappers) {
			PlayerScript playerScript = wp.mPs;
			Vector2 pos = playerScript.GetCurrentPosition();
			float distance = Vector2.Distance(pos, target);
			if (minDistance > distance) {
				minDistance = distance;
			}
		}
		return minDistance;
	}
}
