/*
 * Runs the team-level AI for one side. BigUpdate uses timers to classify the team as attacking,
 * defending or waiting for a ball-out-field restart, then calls the matching handler, which tells
 * individual FieldPlayerAI components to chase, tackle, mark or take set-piece positions. Cooldown
 * counters gate slide, skill dribble, pass-across and Run12 actions, and flags such as
 * mTeamNeedSupportInBox and mPosLowestOpponent are recomputed for other code to read. For the side
 * under local control, focus and pass-attention highlights are moved between players instead of
 * automatic tackling and marking. All player lists come from MatchSceneScript.Instance.mGameStats.
 * A restart runs in two timed steps: LayoutTeamBof positions players, then ProcessBof starts the
 * set piece.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamAI
{
	/// <summary>
	/// Values of mTeamState. CheckTeamState picks one on every team-state tick, and BigUpdate calls
	/// the handler that matches it.
	/// </summary>
	public const int STATE_DEFENSE			= 1;
	public const int STATE_ATTACK			= 2;
	public const int STATE_WAIT_BALL_OUT_FIELD	= 3;	//	Wait All Player End Action and Layout for Bof
	/// <summary>
	/// Seconds of accumulated team-state time before mMarkChangeTactic is raised. mCountTactic
	/// starts at 999, so the very first team-state tick already raises it.
	/// </summary>
	private const float INTERVAL_CHECK_TACTIC = 60.0f;
	/// <summary>
	/// Minimum seconds between repeated tackle decisions against the same opponent ball carrier in
	/// CheckTeamTackle.
	/// </summary>
	private const float TIME_INTERVAL_CHECK_TACKLE	= 1.0f;
	/// <summary>
	/// Sub-states of UpdateStateTeamWaitBof: waiting to lay out, waiting after layout before
	/// starting the restart, and done. The switch has no case for done, so the sub-state machine
	/// stays idle until ChangeStateWaitBallOutField resets it.
	/// </summary>
	private const int STATE_BOF_WAIT_START = 1;
	private const int STATE_BOF_WAIT_AFTER_LAYOUT = 2;
	private const int STATE_BOF_DONE = 999;

	public int 			mTeamState 				= STATE_WAIT_BALL_OUT_FIELD;
	public GameSide		mSide;
	public string		mTeamName		= string.Empty;
	public int			mTeamId			= -1;
	/// <summary>
	/// BigUpdate raises this after INTERVAL_CHECK_TACTIC seconds of team-state time.
	/// UpdateStateTeamAttack consumes it through ChooseAttackTactic, which clears it. While it is
	/// raised the tactic counter does not advance.
	/// </summary>
	public bool			mMarkChangeTactic		= false;
	public MatchAnalyzer mMatchAnalyzer;
	/// <summary>
	/// Maps x positions and formation positions to this side's field ranges. It is not set in the
	/// constructor but is dereferenced by the team-state checks, so it must be assigned before
	/// updates run.
	/// </summary>
	public TeamFieldRange mTeamFieldRange;
	public bool			mTeamNeedSupportInBox	= false;
	public AttackTactic mAttackTactic	= AttackTactic.CenterAttack;
	public GameController mGameController;
	/// <summary>
	/// True for the side driven by the local controller. It turns off automatic tackling and
	/// marking, and turns on focus and pass-attention handling.
	/// </summary>
	public bool			mUnderControl			= false;
	/// <summary>
	/// Set by SetNetworkPlay. Once true, BigUpdate returns at once and this object does no AI work.
	/// </summary>
	public bool			mNetworkPlay			= false;
	private float		mCountTactic			= 999.0f;
	/// <summary>
	/// Position of the opponent outfield player whose x is closest to the goal this team attacks.
	/// It is refreshed on every team-state tick, and Utils.VECTOR2_NULL means none was within 999
	/// units in x.
	/// </summary>
	public Vector2		mPosLowestOpponent		= Vector2.zero;
	/// <summary>
	/// Slide cooldown. While mSlideAvaiable is false, BigUpdate adds frame time until the counter
	/// exceeds TIME_INTERVAL_SLIDE. ResetSlide starts a new wait of 10–15 s.
	/// </summary>
	private float 		countTimeSlideCoolDown	= 0f;
	private float		TIME_INTERVAL_SLIDE		= 10.0f;	//	sec
	public  bool		mSlideAvaiable			= false;
	/// <summary>
	/// Skill-dribble cooldown. The constructor overwrites the 1.0 s start value with 120–200 s, and
	/// a new interval is rolled each time the action becomes available again.
	/// </summary>
	private float 		countTimeSkillDribbleCoolDown	= 0f;
	private float		TIME_INTERVAL_SKILL_DRIBBLE		= 1.0f;	//	sec
	public  bool		mSkillDribbleAvaiable			= false;
	/// <summary>
	/// Run12 starts out available. ResetRun12 blocks it again for a random 5–7 s.
	/// </summary>
	private float		countTimeRun12CoolDown	= 0.0f;
	public  bool		mRun12Available			= true;
	private float		TIME_INTERVAL_RUN12		= 5.0f;	//	sec
	/// <summary>
	/// Starts out available. Once something sets it false, BigUpdate restores it after a fixed 5 s.
	/// </summary>
	private float		countTimePassAcrossCoolDown		= 0.0f;
	public  bool		mPassAcrossAvailable		= true;
	private float		TIME_INTERVAL_PASS_ACROSS_GOAL	= 5.0f;	//	sec

	/// <summary>
	/// Which opponent CheckTeamTackle last evaluated, and the seconds since then. A change of ball
	/// carrier triggers an immediate evaluation.
	/// </summary>
	private float		mCountCheckTackle		= 0.0f;
	private int			mOpponentPlayerIdCheckTackle	= -1;
	public TeamAI		mTeamAiOpponent;

	private bool		mDebugPass				= true;
	/// <summary>
	/// Set once LayoutTeamBof succeeds. Until then, each wait-state tick freezes every busy mate on
	/// the spot.
	/// </summary>
	public bool			mHasLayoutForBof;
	public int			mSubStateProcessBof		= STATE_BOF_WAIT_START;
	/// <summary>
	/// True after CheckTeamTackle sent a mate from the ball's lower-x side (higher-x side for B) to
	/// tackle, false when it found none.
	/// </summary>
	public bool			mHasMateTackleAHead		= false;
	/// <summary>
	/// Air-ball claims for the current ball target. The list is cleared whenever a claim arrives
	/// with a different mBallPointTo, so only claims for the same flight compete.
	/// </summary>
	private List<CatchBallInfo> mLstCatchBallInfo = new List<CatchBallInfo>();
	private Vector2		mLastCbiBallPointTo		= Vector2.zero;
	/// <summary>
	/// Seconds spent in the current bof sub-state. It is reset whenever the sub-state changes.
	/// </summary>
	private float		mCountWaitBof			= 0.0f;

	/// <summary>
	/// Creates this side's analyzer and rolls the first skill-dribble interval. mTeamFieldRange and
	/// mGameController must be assigned separately afterwards.
	/// </summary>
	public TeamAI(GameSide side, Waypoints wp)
	{
		mSide = side;
		mMatchAnalyzer = new MatchAnalyzer(side, wp);
		TIME_INTERVAL_SKILL_DRIBBLE = GetRandomTimeSkillDribble();
	}

	/// <summary>
	/// Called after a slide is used. The slide stays unavailable until BigUpdate has counted past
	/// the new random 10–15 s interval.
	/// </summary>
	public void ResetSlide()
	{
		mSlideAvaiable = false;
		countTimeSlideCoolDown = 0.0f;
		TIME_INTERVAL_SLIDE = Random.Range(10.0f, 15.0f);
	}

	/// <summary>
	/// Called after a Run12 is used. It blocks Run12 for a new random 5–7 s interval.
	/// </summary>
	public void ResetRun12()
	{
		mRun12Available = false;
		countTimeRun12CoolDown = 0.0f;
		TIME_INTERVAL_RUN12 = Random.Range(5.0f, 7.0f);
	}

	/// <summary>
	/// Decides whether a player may act on the current air ball and returns true when the claim is
	/// accepted. Header claims allow one per target. High-stop and goalkeeper-receive claims are
	/// refused if a stored claim of the same type points within 1 unit. The list is cleared
	/// whenever the target changes, so every stored claim shares the current target and the
	/// distance is always 0. In practice the second claim of a type for one target is refused, and
	/// a claim for a new target always starts fresh.
	/// </summary>
	public bool RegisterForProcessAirBall(CatchBallInfo cbi)
	{
		Vector2 ballPointTo = cbi.mBallPointTo;
		// Unity's Vector2 != compares approximately, so tiny float jitter in the target does not
		// clear the list.
		if (mLastCbiBallPointTo != ballPointTo) {
			mLstCatchBallInfo.Clear();
		}
		mLastCbiBallPointTo = ballPointTo;

		int actionType = cbi.mActionType;
		switch (actionType) {
		case CatchBallInfo.ACTION_HEADER:
			
			int countHeader = 0;
			foreach (CatchBallInfo c in mLstCatchBallInfo) {
				if (c.mActionType == CatchBallInfo.ACTION_HEADER) {
					countHeader++;
				}
			}
			if (countHeader > 0) {
				return false;
			}
			mLstCatchBallInfo.Add(cbi);
			return true;
			
		case CatchBallInfo.ACTION_HIGH_STOP:

			bool isNearHighStop = false;
			foreach (CatchBallInfo c in mLstCatchBallInfo) {
				if (c.mActionType == CatchBallInfo.ACTION_HIGH_STOP) {
					float dist = Vector2.Distance(cbi.mBallPointTo, c.mBallPointTo);
					if (dist < 1.0f) {
						isNearHighStop = true;
						break;
					}
				}
			}
			if (isNearHighStop) {
				return false;
			}
			mLstCatchBallInfo.Add(cbi);
			return true;
			
		case CatchBallInfo.ACTION_TYPE_GOALKEEPER_RECEIVE_AIR_BALL:
			bool isNearGkReceive = false;
			foreach (CatchBallInfo c in mLstCatchBallInfo) {
				if (c.mActionType == CatchBallInfo.ACTION_TYPE_GOALKEEPER_RECEIVE_AIR_BALL) {
					float dist = Vector2.Distance(cbi.mBallPointTo, c.mBallPointTo);
					if (dist < 1.0f) {
						isNearGkReceive = true;
						break;
					}
				}
			}
			if (isNearGkReceive) {
				return false;
			}
			mLstCatchBallInfo.Add(cbi);
			return true;
		}

		// Action types not listed above are never recorded and never refused.
		return true;
	}

	public void ClearPlayerMatchInfo()
	{
		mMatchAnalyzer.ClearPlayerMatchInfo();
	}

	/// <summary>
	/// Per-frame entry point. It passes the frame's delta time straight to BigUpdate.
	/// </summary>
	public void UpdateTeamAi(float deltaTime)
	{
		BigUpdate(deltaTime);
	}

	/// <summary>
	/// Runs several independent timers, all fed by deltaTime: match analysis every 0.05 s, team
	/// state every 0.1 s, controller checks every 0.1 s, and the four action cooldowns every frame.
	/// Thresholds use '&gt;', so with 0.03 s frames the team-state block fires on the fourth frame
	/// with 0.12 s accumulated. That 0.12 is also the deltaTime the state handler receives.
	/// </summary>
	public void BigUpdate(float deltaTime)
	{
		if (mNetworkPlay) {
			return;
		}
		// Without GameStats nothing can be read, so the whole update is skipped, cooldowns
		// included.
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		if (gs == null) {
			return;
		}
		// Analysis runs only in single-player, and only while a mate, outfield player or keeper,
		// holds the ball.
		if (StaticData.mMultiPlayer == false) {
			mCountAnalyzer += deltaTime;
			if (mCountAnalyzer > INTERVAL_ANALYZER) {
				mCountAnalyzer = 0.0f;
				GameObject goPlayerControlBall = GetMatePlayerControlBall();
				if (goPlayerControlBall != null) {
					mMatchAnalyzer.AnalyzeMatch();
				}
			}
		}
		mCountTeamState += deltaTime;
		if (mCountTeamState > INTERVAL_CHECK_TEAM_STATE) {
			// The state is reclassified first so that the handler below acts on current
			// possession. The lowest-opponent position and the support-in-box flag are refreshed
			// at the same rate.
			CheckTeamState();
			CheckLowestOpponentPlayerPosition();
			CheckTeamNeedSupportInBox();
			// === check team ===
			if (mTeamState == STATE_DEFENSE) {
				UpdateStateTeamDefense(mCountTeamState);
			}
			else if (mTeamState == STATE_ATTACK) {
				UpdateStateTeamAttack(mCountTeamState);
			}
			else if (mTeamState == STATE_WAIT_BALL_OUT_FIELD) {
				UpdateStateTeamWaitBof(mCountTeamState);
			}
			// mCountTactic advances only while no change is pending. A raised request therefore
			// waits until UpdateStateTeamAttack calls ChooseAttackTactic.
			if (mMarkChangeTactic == false) {
				mCountTactic += mCountTeamState;
				if (mCountTactic > INTERVAL_CHECK_TACTIC) {
					mCountTactic = 0.0f;
					mMarkChangeTactic = true;
				}
			}
			// Reset after use so that the next tick measures a fresh interval. Any overshoot past
			// the threshold is dropped.
			mCountTeamState = 0.0f;
		}

		// Air-ball flags are refreshed every frame, not on a timer.
		CheckControllerActionForAirBall();

		mCountCheckController += deltaTime;
		if (mCountCheckController > INTERVAL_CHECK_CONTROLLER) {
			mCountCheckController = 0.0f;
			// Focus and pass attention are managed only for the controlled side.
			if (mUnderControl) {
				CheckPlayerFocus();
				CheckPassAttention();
			}
		}

		// Each cooldown counts only while its action is unavailable and zeroes its counter when it
		// releases the action, so time spent available is never carried over.
		if (mSlideAvaiable == false) {
			countTimeSlideCoolDown += deltaTime;
			if (countTimeSlideCoolDown > TIME_INTERVAL_SLIDE) {
				mSlideAvaiable = true;
				countTimeSlideCoolDown = 0.0f;
			}
		}

		if (mSkillDribbleAvaiable == false) {
			countTimeSkillDribbleCoolDown += deltaTime;
			if (countTimeSkillDribbleCoolDown > TIME_INTERVAL_SKILL_DRIBBLE) {
				mSkillDribbleAvaiable = true;
				countTimeSkillDribbleCoolDown = 0.0f;
				// A new 120–200 s interval is rolled for the next round.
				TIME_INTERVAL_SKILL_DRIBBLE = GetRandomTimeSkillDribble();
			}
		}
		if (mPassAcrossAvailable == false) {
			countTimePassAcrossCoolDown += deltaTime;
			if (countTimePassAcrossCoolDown > TIME_INTERVAL_PASS_ACROSS_GOAL) {
				mPassAcrossAvailable = true;
				countTimePassAcrossCoolDown = 0.0f;
			}
		}
		if (mRun12Available == false) {
			countTimeRun12CoolDown += deltaTime;
			if (countTimeRun12CoolDown > TIME_INTERVAL_RUN12) {
				mRun12Available = true;
				countTimeRun12CoolDown = 0.0f;
			}
		}
	}

	// set flag :	mAvailableToSwitchOnActionAirBall, mMakeActionForAirBall
	private void CheckControllerActionForAirBall()
	{
		// For an uncontrolled side, mMakeActionForAirBall is always true. For the controlled side,
		// both flags are cleared while the ball is on the ground or bouncing. In flight,
		// mAvailableToSwitchOnActionAirBall is raised when the landing x falls in FIELD_DEFENDER
		// or FIELD_FORWARD, and is otherwise left as it was.
		if (mUnderControl == false) {
			mMakeActionForAirBall = true;
			return;
		}
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		if (bs.onAir == false || bs.mOnBounce) {
			mAvailableToSwitchOnActionAirBall = false;
			mMakeActionForAirBall = false;
			return;
		}
		Vector2 pointTo = bs.mPointTo;
		FieldRange fr = mTeamFieldRange.GetFieldRangeFromXPos(pointTo.x);
		if (fr.mFieldType == FieldRange.FIELD_DEFENDER ||
		    fr.mFieldType == FieldRange.FIELD_FORWARD) {
			mAvailableToSwitchOnActionAirBall = true;
		}
	}

	private float GetRandomTimeSkillDribble()
	{
		// Seconds until the next skill dribble is allowed, from Unity's float Random.Range between
		// 120 and 200.
		return UnityEngine.Random.Range(120.0f, 200.0f);
	}

	private float GetRandomTimeSkillTackle()
	{
		return UnityEngine.Random.Range(140.0f, 220.0f);
	}

    /// <summary>
    /// Turns this team's AI off. BigUpdate returns at once afterwards, and every mate and the
    /// goalkeeper get mDisableAiForMultiPlayer set. The goalkeeper wrapper is dereferenced without
    /// a check, so it must exist.
    /// </summary>
    public void SetNetworkPlay() {
        mNetworkPlay = true;
        List<PlayerWrapper> lstMate = GetListWrapperPlayerMate();
        foreach (PlayerWrapper pw in lstMate) {
            pw.mAi.mDisableAiForMultiPlayer = true;
        }
        GkWrapper gkwMate = GetWrapperGkMate();
        gkwMate.mAi.mDisableAiForMultiPlayer = true;
    }

    /// <summary>
    /// Registers this team as the one the GameController drives, so mGameController must be
    /// assigned first. ClearUnderControl only clears the local flag and leaves the controller's
    /// reference as it is.
    /// </summary>
    public void SetUnderControl()
	{
		mUnderControl = true;
		mGameController.mTeamAiUnderControl = this;
	}

	public void ClearUnderControl()
	{
		mUnderControl = false;
	}

	//	Focus -> read input and apply
	public void CheckPlayerFocus()
	{
		// When a mate holds the ball, focus follows the holder; the "FbGoalKeeper" tag tells the
		// keeper's script apart. When nobody holds it, the first mate in STATE_CHASE_BALL gets
		// focus if it does not have it already. While the opponent has the ball nothing changes
		// here.
		if (mUnderControl == false) {
			return;
		}
		bool isMateControl = IsMateControllBall();
		bool isOpponentControl = IsOpponentControlBall();
		GameObject goControllerMate = GetMatePlayerControlBall();
		if (isMateControl && goControllerMate != null) {
			bool isFocus = false;
			int playerId = -1;
			if (goControllerMate.tag == "FbGoalKeeper") {
				GoalKeeperScript gs = goControllerMate.GetComponent<GoalKeeperScript>();
				isFocus = gs.mOnFocus;
				playerId = gs.mPlayerId;
			}
			else {
				PlayerScript ps = goControllerMate.GetComponent<PlayerScript>();
				isFocus = ps.mOnFocus;
				playerId = ps.mPlayerId;
			}
			FocusControlToPlayer(playerId);
		}
		else if (isOpponentControl == false) {
			GameObject goPlayerAiFilterTackle = GetPlayerByAIState(FieldPlayerAI.STATE_CHASE_BALL);
			if (goPlayerAiFilterTackle != null) {
				PlayerScript ps = goPlayerAiFilterTackle.GetComponent<PlayerScript>();
				if (ps.mOnFocus == false) {
					FocusControlToPlayer(ps.mPlayerId);
				}
			}
		}
	}

	//	only when on control state
	public void SwitchPlayerFocus()
	{
		// Picks the mate to switch focus to. With the opponent on the ball, it skips the focused
		// player and anyone busy in an action. It prefers the nearest mate at a lower x than the
		// ball (higher for side B) and otherwise takes the nearest on the other side. The landing
		// point replaces the ball position while the ball is airborne. Otherwise focus goes to the
		// free mate nearest the ball. With no candidate, focus is unchanged.
		bool isOpponentControl = IsOpponentControlBall();

		if (isOpponentControl) {
			BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
			Vector2 vCheck = bs.GetBallPosition();
			if (bs.onAir) {
				vCheck = bs.mPointTo;
			}

			GameObject goControlPlayer = GetFocusPlayer();
			int playerId = goControlPlayer == null ? -1 : goControlPlayer.GetComponent<BasePlayerScript>().mPlayerId;
			List<PlayerWrapper> lstMate = GetListWrapperPlayerMate(playerId);
			//	find nearest, not behind player
			//	find nearest, behind player, use for deffend
			float minDist1 = 9999.0f;
			float minDist2 = 9999.0f;
			GameObject goMin1 = null;
			GameObject goMin2 = null;
			foreach (PlayerWrapper pw in lstMate) {
				PlayerScript ps = pw.mPs;
				FieldPlayerAI fpa = pw.mAi;
				Vector2 vPlayer = ps.GetCurrentPosition();
				bool isPositionBehindPlayer = false;
				if ((mSide == GameSide.A && vPlayer.x < vCheck.x) ||
				    (mSide == GameSide.B && vPlayer.x > vCheck.x)) {
					isPositionBehindPlayer = true;
				}
				if (ps.IsOnActionAnimation() || fpa.IsOnActionState()) {
					continue;
				}
				float dist = Vector2.Distance(vPlayer, vCheck);
				// Example for side A with the ball at x=0: a free mate at x=-3, 4 units away,
				// becomes goMin1. It wins over a mate at x=2 only 2 units away, because that mate
				// can only become goMin2.
				if (minDist1 > dist && isPositionBehindPlayer) {
					minDist1 = dist;
					goMin1 = pw.mGoPlayer;
				}
				if (minDist2 > dist && isPositionBehindPlayer == false) {
					minDist2 = dist;
					goMin2 = pw.mGoPlayer;
				}
			}
			GameObject goFocusPlayer = GetFocusPlayer();
			int focusPlayerId = -1;
			if (goFocusPlayer != null) {
				BasePlayerScript ps = goFocusPlayer.GetComponent<BasePlayerScript>();
				focusPlayerId = ps.mPlayerId;
			}
			if (goMin1 != null) {
				PlayerScript ps = goMin1.GetComponent<PlayerScript>();
				FocusControlToPlayer(ps.mPlayerId);
				// The player losing focus is held for 0.3 s so it does not keep running its
				// previous move.
				if (focusPlayerId != ps.mPlayerId) {
					goFocusPlayer?.GetComponent<FieldPlayerAI>()?.Idle(0.3f);
				}
			}
			else if (goMin2 != null) {
				PlayerScript ps = goMin2.GetComponent<PlayerScript>();
				FocusControlToPlayer(ps.mPlayerId);
				if (focusPlayerId != ps.mPlayerId) {
					goFocusPlayer?.GetComponent<FieldPlayerAI>()?.Idle(0.3f);
				}
			}

		} else {
			//	nearest ball
			GameObject goPlayerNearestBall = GetPlayerMateNearestBall();
			if (goPlayerNearestBall != null) {
				PlayerScript ps = goPlayerNearestBall.GetComponent<PlayerScript>();
				FocusControlToPlayer(ps.mPlayerId);
			}
		}
	}

	/// <summary>
	/// Returns the first focused outfield mate in list order, otherwise the goalkeeper if it is
	/// focused, otherwise null.
	/// </summary>
	public GameObject GetFocusPlayer()
	{
		List<PlayerWrapper> lstMate = GetListWrapperPlayerMate(-1);
		foreach (PlayerWrapper pw in lstMate) {
			PlayerScript ps = pw.mPs;
			if (ps.mOnFocus) {
				return pw.mGoPlayer;
			}
		}
		GkWrapper gkw = GetWrapperGkMate();
		if (gkw != null) {
			GoalKeeperScript gs = gkw.mGs;
			if (gs.mOnFocus) {
				return gkw.mGoGk;
			}
		}
		return null;
	}

	/// <summary>
	/// Sets focus on the mate or goalkeeper whose id matches and clears it on everyone else. An id
	/// of -1, or any id no player has, removes focus from the whole team.
	/// </summary>
	public void FocusControlToPlayer(int playerId)
	{
		List<PlayerWrapper> lstMate = GetListWrapperPlayerMate(-1);
		foreach (PlayerWrapper pw in lstMate) {
			PlayerScript ps = pw.mPs;
			if (ps.mPlayerId == playerId) {
				ps.SetFocus();
			} else {
				ps.ClearFocus();
			}
		}
		GkWrapper gkw = GetWrapperGkMate();
		if (gkw != null) {
			GoalKeeperScript gs = gkw.mGs;
			if (gs.mPlayerId == playerId) {
				gs.SetFocus();
			} else {
				gs.ClearFocus();
			}
		}
	}

	/// <summary>
	/// Highlights one mate as the pass target for the focused ball holder, or clears every
	/// highlight when the focused player has no ball. The aim angle from GetAngleToCheckPass is
	/// compared with the atan2 bearing to each other mate, and the best bearing must differ by less
	/// than π/3. A NaN aim angle selects no target, so only the clearing happens.
	/// </summary>
	public void CheckPassAttention()
	{
		GameObject goFocusPlayer = GetFocusPlayer();
		bool isHasBall = false; 
		Vector2 vFromPlayerPosition = Vector2.zero;
		int playerId = -1;
		if (goFocusPlayer != null) {
			BasePlayerScript bps = goFocusPlayer.GetComponent<BasePlayerScript>();
			isHasBall = bps.IsHasBall();
			vFromPlayerPosition = bps.GetCurrentPosition();
			playerId = bps.mPlayerId;
		}
		if (isHasBall == false) {
			List<PlayerWrapper> lstMate = GetListWrapperPlayerMate();
			foreach (PlayerWrapper pw in lstMate) {
				PlayerScript ps = pw.mPs;
				if (ps.mGotPassAttention) {
					ps.ClearPassAttention();
				}
			}
		}
		else {
			BasePlayerScript bpsFocus = goFocusPlayer.GetComponent<BasePlayerScript>();
			List<PlayerWrapper> lstMate = GetListWrapperPlayerMate(playerId);
			float aimAngleRad = bpsFocus.GetAngleToCheckPass();
			// 10 rad is larger than any difference the π/3 filter admits, so it works as 'none
			// found yet'.
			float minDiffAngleRad = 10.0f;
			GameObject goNearest = null;
			if (float.IsNaN(aimAngleRad) == false) {
				foreach (PlayerWrapper pw in lstMate) {
					PlayerScript ps = pw.mPs;
					Vector2 vComparePlayer = ps.GetCurrentPosition();
					Vector2 vFromTo = vComparePlayer - vFromPlayerPosition;
					float angleRad = Mathf.Atan2 (vFromTo.y, vFromTo.x);	//	-pi ... pi
					float diffAngleRad = Mathf.Abs(angleRad - aimAngleRad);

					if (diffAngleRad < minDiffAngleRad) {
						if (diffAngleRad < Mathf.PI / 3.0f) {
							minDiffAngleRad = diffAngleRad;
							goNearest = pw.mGoPlayer;
						}
					}
				}
				// Second pass: the closest mate whose bearing is within the best difference plus
				// 0.2π wins. Example: the best mate is 10° off, so the limit is 46°. A mate 40°
				// off at 8 units beats one 15° off at 20 units.
				if (goNearest != null) {
					float distMinByPosition = 9999.0f;
					foreach (PlayerWrapper pw in lstMate) {
						PlayerScript ps = pw.mPs;
						Vector2 vComparePlayer = ps.GetCurrentPosition();
						Vector2 vFromTo = vComparePlayer - vFromPlayerPosition;
						float angleRad = Mathf.Atan2 (vFromTo.y, vFromTo.x);	//	-pi ... pi
						float diffAngleRad = Mathf.Abs(angleRad - aimAngleRad);

						float distFromPosition = Vector2.Distance(vComparePlayer, vFromPlayerPosition);
						float ofsetDist = 0.2f * Mathf.PI;	//  -> 36 degree
						if (diffAngleRad < (minDiffAngleRad + ofsetDist)  &&  distFromPosition < distMinByPosition) {
							distMinByPosition = distFromPosition;
							goNearest = pw.mGoPlayer;
						}
					}
				}
			}
			// Every highlight is cleared before the new one is set, so at most one mate ends up
			// highlighted.
			List<PlayerWrapper> lstAll = GetListWrapperPlayerMate();
			foreach (PlayerWrapper pw in lstAll) {
				PlayerScript ps = pw.mPs;
				if (ps.mGotPassAttention) {
					ps.ClearPassAttention();
				}
			}
			mGoPassAttention = goNearest;		//	for debug draw line
			if (goNearest != null) {
				PlayerScript psNearest = goNearest.GetComponent<PlayerScript>();
				psNearest.SetPassAttenion();
			}
		}
	}

	/// <summary>
	/// Builds pass options from the controlling player to every other mate, keeping the nearer mate
	/// when two lie within 22.5° of bearing. A mate is dropped if a nearer kept option is within
	/// 22.5°, and when kept it removes any farther option within that angle. Example: 0°/10 units,
	/// then 10°/6 replaces it, then 30°/4 replaces that. The result therefore depends on list
	/// order. Returns null only when no controller is given.
	/// </summary>
	public List<PassOption> GetListMatePassToInRightAngle(GameObject goMateControlling)
	{
		if (goMateControlling == null) {
			return null;
		}
		List<PassOption> lstPo = new List<PassOption>();
		BasePlayerScript bps = goMateControlling.GetComponent<BasePlayerScript>();
		List<PlayerWrapper> lst = GetListWrapperPlayerMate(bps.mPlayerId);	//	exclude self
		Vector2 vSelf = bps.GetCurrentPosition();
		float minDiffRad = 22.5f * Mathf.Deg2Rad;
		foreach (PlayerWrapper pw in lst) {
			BasePlayerScript bps2 = pw.mPs;
			Vector2 vTarget = bps2.GetCurrentPosition();
			Vector2 vFromTo = vTarget - vSelf;
			float angleRad = Mathf.Atan2(vFromTo.y, vFromTo.x);	//	-pi ... pi
			float dist = Vector2.Distance(vTarget, vSelf);
			bool isIgnore = false;
			foreach (PassOption t in lstPo) {
				float dAngleRad = Mathf.Abs(t.mAngleRadToControllingPlayer - angleRad);
				if (dAngleRad < minDiffRad && t.mDistToControllingPlayer < dist) {
					isIgnore = true;
					break;
				}
			}
			if (isIgnore == false) {
				int count = lstPo.Count;
				for (int i = count-1; i >= 0; i--) {
					PassOption po = lstPo[i];
					float dAngleRad = Mathf.Abs(po.mAngleRadToControllingPlayer - angleRad);
					if (dAngleRad < minDiffRad && po.mDistToControllingPlayer > dist) {
						lstPo.RemoveAt(i);
					}
				}
				lstPo.Add(new PassOption(pw.mGoPlayer, angleRad, dist));
			}
		}
		return lstPo;
	}

	/// <summary>
	/// Shows the result of GetListMatePassToInRightAngle on screen. Each mate that is a pass option
	/// gets pass attention and every other mate loses it. Nothing happens while no mate holds the
	/// ball.
	/// </summary>
	public void DebugCheckMateCanPassTo()
	{
		GameObject goControlPlayer = GetMatePlayerControlBall();
		if (goControlPlayer != null) {

			List<PassOption> lstGoTo = GetListMatePassToInRightAngle(goControlPlayer);	
			BasePlayerScript bps = goControlPlayer.GetComponent<BasePlayerScript>();
			List<PlayerWrapper> lstAll = GetListWrapperPlayerMate(bps.mPlayerId);
			foreach (PlayerWrapper pw in lstAll) {
				BasePlayerScript ps = pw.mPs;
				bool isFound = false;
				foreach (PassOption po in lstGoTo) {
					BasePlayerScript psGoTo = po.mGoPlayer.GetComponent<PlayerScript>();
					if (ps.mPlayerId == psGoTo.mPlayerId) {
						isFound = true;
						break;
					}
				}
				if (isFound) {
					ps.SetPassAttenion();
				} else {
					ps.ClearPassAttention();
				}
			}

		}
	}

	/// <summary>
	/// Last target chosen by CheckPassAttention, or null. It changes only while the focused player
	/// holds the ball.
	/// </summary>
	public GameObject		mGoPassAttention;

	/// <summary>
	/// Clears the pending-change flag and resets mPlayerIdTactic to -1. It then uses
	/// Utils.GetRandomInt(0, 2, false) to pick from the three tactics. For a wing pass it records
	/// the FIELD_ATTACK_MF mate with the greatest y (top) or least y (bottom) in mPlayerIdTactic.
	/// For a centre attack mPlayerIdTactic stays -1.
	/// </summary>
	public void ChooseAttackTactic()
	{
		mMarkChangeTactic = false;
		mPlayerIdTactic = -1;

		AttackTactic[] arrTactic =new AttackTactic[] {
			AttackTactic.BottomWingPass, AttackTactic.CenterAttack, AttackTactic.TopWingPass
		};
		// A tactic needs at least two players whose field position maps to FIELD_ATTACK_MF. Otherwise
		// the old tactic and flag are kept, except the tactic player, which is reset to none.
		List<GameObject> lstMateAtt = GetListMateByRangePosition(FieldRange.FIELD_ATTACK_MF);
		if (lstMateAtt.Count < 2) {
			return;
		}

		int iTacticRan = Utils.GetRandomInt(0, arrTactic.Length-1, false);

		mAttackTactic = arrTactic[iTacticRan];
		if (mAttackTactic == AttackTactic.TopWingPass) {
			GameObject goFinal = null;
			float maxY = -9999.0f;
			foreach (GameObject go in lstMateAtt) {
				PlayerScript ps = go.GetComponent<PlayerScript>();
				Vector2 vPos = ps.GetCurrentPosition();
				if (vPos.y > maxY) {
					goFinal = go;
					maxY = vPos.y;
				}
			}
			if (goFinal != null) {
				mPlayerIdTactic = goFinal.GetComponent<PlayerScript>().mPlayerId;
			}
		} else if (mAttackTactic == AttackTactic.BottomWingPass) {
			GameObject goFinal = null;
			float minY = 9999.0f;
			foreach (GameObject go in lstMateAtt) {
				PlayerScript ps = go.GetComponent<PlayerScript>();
				Vector2 vPos = ps.GetCurrentPosition();
				if (vPos.y < minY) {
					goFinal = go;
					minY = vPos.y;
				}
			}
			if (goFinal != null) {
				mPlayerIdTactic = goFinal.GetComponent<PlayerScript>().mPlayerId;
			}
		}
	}

	/// <summary>
	/// Id of the player a wing tactic is built around, or -1 when there is none.
	/// </summary>
	public int mPlayerIdTactic = -1;

	/// <summary>
	/// Counts a pass in the match score first, even when the animated branch does nothing because
	/// the passer no longer has the ball. With makeAnimation the passer runs its own HighPassTo.
	/// Without it, the kick sound plays and the ball is launched from its current position.
	/// </summary>
	public void TeamMakeHighPass(PlayerScript psPlayerMakePass, Vector2 pointPassTo, bool makeAnimation, float duration = -1f)
	{
		MatchSceneScript.Instance.mMatchScore.AddPass(mTeamId);
		if (makeAnimation) {
			if (psPlayerMakePass.IsHasBall()) {
				psPlayerMakePass.HighPassTo(pointPassTo, duration);
			}
		}
		else {
			weldarel.GGSoundManager.getInstance().playSFX("kick");
			BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
			bs.HighPass(psPlayerMakePass, bs.GetBallPosition(), pointPassTo, duration);
		}
	}

	/// <summary>
	/// Ground-pass version of TeamMakeHighPass with the same counting rule. The ball's LowPass is
	/// used when there is no animation.
	/// </summary>
	public void TeamMakePass(PlayerScript psPlayerMakePass, Vector2 pointPassTo, bool makeAnimation, float duration = -1f)
	{
		MatchSceneScript.Instance.mMatchScore.AddPass(mTeamId);
		if (makeAnimation) {
			if (psPlayerMakePass.IsHasBall()) {
				Vector2 vTargetBall = psPlayerMakePass.PassTo(pointPassTo, duration);
			}
		}
		else {
			weldarel.GGSoundManager.getInstance().playSFX("kick");
			BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
			bs.LowPass(psPlayerMakePass, bs.GetBallPosition(), pointPassTo, duration);
		}
	}

	/// <summary>
	/// Unlike the outfield versions, no pass is counted, and nothing happens unless the keeper
	/// holds the ball.
	/// </summary>
	public void TeamGkMakePass(GoalKeeperScript gsMakePass, Vector2 pointPassTo, float duration = -1f)
	{
		if (gsMakePass.IsHasBall() == false) {
			return;
		}
		gsMakePass.PassTo(pointPassTo, duration);
	}

	/// <summary>
	/// Sends one mate for a loose ball, unless a special shot is under way or a mate is already in
	/// STATE_CHASE_BALL or STATE_MAKE_BALL_CONTACT. If the ball is locked to a player id, only that
	/// mate is sent, and only when it is not busy in an action. An id belonging to no mate sends
	/// nobody. Otherwise the free mate nearest the ball, or its landing point, chases.
	/// </summary>
	public void CheckForChasingBall(float deltaTime)
	{
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();

		if (bs.mOnSpecialShot) {
			return;
		}

		GameObject goFilterTackle = GetPlayerByAIState(FieldPlayerAI.STATE_CHASE_BALL);
		GameObject goPrepareForReceiveBall = GetPlayerByAIState(FieldPlayerAI.STATE_MAKE_BALL_CONTACT);
		if (goFilterTackle == null && goPrepareForReceiveBall == null) {
			if (bs.mLocked) {
				List<PlayerWrapper> lstMate = GetListWrapperPlayerMate();
				foreach (PlayerWrapper pw in lstMate) {
					PlayerScript ps = pw.mPs;
					if (ps.mPlayerId == bs.mPlayerIdLock) {
						FieldPlayerAI fpai = pw.mAi;
						if (ps.IsOnActionAnimation() || fpai.IsOnActionState()) {
						}
						else {
							fpai.ChaseBall();
						}
						break;
					}
				}
			}
			else {
				GameObject goPlayerNearestBall = GetPlayerMateNearestBall();
				if (goPlayerNearestBall != null) {
					FieldPlayerAI playerAi = goPlayerNearestBall.GetComponent<FieldPlayerAI>();
					playerAi.ChaseBall();
				}
			}
		}
	}

	/// <summary>
	/// Enters the wait state at its first sub-state with a fresh timer. Setting mHasLayoutForBof to
	/// false makes the next ticks freeze mates on the spot again.
	/// </summary>
	public void ChangeStateWaitBallOutField()
	{
		mCountWaitBof = 0.0f;
		mTeamState = STATE_WAIT_BALL_OUT_FIELD;
		mSubStateProcessBof = STATE_BOF_WAIT_START;
		mHasLayoutForBof = false;
	}

	/// <summary>
	/// Sends mates left in a restart pose (stay still, kick-off pass or receive, cheering, corner
	/// pass) into a 0.1 s idle. The goalkeeper is released only from the STATE_STAY_STILL value.
	/// </summary>
	public void ClearTeamBofState()
	{
		//	layout for BOF completed need to ProcessBof or already ProcessBof
		List<PlayerWrapper> lst = GetListWrapperPlayerMate();
		foreach (PlayerWrapper pw in lst) {
			FieldPlayerAI fpai = pw.mAi;
			int state = fpai.mState;
			if (state == FieldPlayerAI.STATE_STAY_STILL || state == FieldPlayerAI.STATE_KICK_OFF_PASS ||
			    state == FieldPlayerAI.STATE_KICK_OFF_RECEIVE ||
			    state == FieldPlayerAI.STATE_CHEERING || state == FieldPlayerAI.STATE_CORNER_KICK_PASS) {
				fpai.Idle(0.1f);
			}
		}
		GkWrapper gkDef = GetWrapperGkMate();
		if (gkDef != null) {
			GoalKeeperAI gkAi = gkDef.mAi;
			int state = gkAi.mState;
			if (state == FieldPlayerAI.STATE_STAY_STILL) {
				gkAi.Idle(0.1f);
			}
		}
	}

	/// <summary>
	/// Two-step restart driven by the shared ball-out-field status and mCountWaitBof. Until layout
	/// succeeds, every mate that is not waiting or idle drops the ball and waits on the spot. For
	/// this side's kick-off the ball is placed on its spot on every tick. The deltaTime received is
	/// the accumulated team-state interval.
	/// </summary>
	private void UpdateStateTeamWaitBof(float deltaTime)
	{
		BallOutFieldStatus bofs = MatchSceneScript.Instance.mBallOutFieldStatus;
		if (mHasLayoutForBof == false) {
			List<PlayerWrapper> lst = GetListWrapperPlayerMate();
			foreach (PlayerWrapper pw in lst) {
				PlayerScript ps = pw.mPs;
				FieldPlayerAI fpai = pw.mAi;
				if (fpai.mState != FieldPlayerAI.STATE_WAIT && fpai.mState != FieldPlayerAI.STATE_IDLE) {
					Vector2 vCurrPosition = ps.GetCurrentPosition();
					if (ps.IsHasBall()) {
						ps.LostBall();
					}
					fpai.Wait(vCurrPosition);
				}
			}
			// In multiplayer, opponents holding the ball are also made to drop it.
			if (StaticData.mMultiPlayer) {
				List<PlayerWrapper> lstOpp = GetListWrapperPlayerOpponent();
				foreach (PlayerWrapper pw in lstOpp) {
					PlayerScript ps = pw.mPs;
					if (ps.IsHasBall()) {
						ps.LostBall();
					}
				}
			}

			if (bofs != null && bofs.mType == BallOutFieldType.KICK_OFF && bofs.mSide == mSide) {
				BallScript bInFeild = MatchSceneScript.Instance.mGameStats.GetBallScript();
				Vector2 v = bofs.mBallPos;
				bInFeild.SetBallPosition2(v);
			}
		}

		// The freeze above runs even without a status; only the timed sub-states below need one.
		if (bofs == null) {
			return;
		}
		switch (mSubStateProcessBof) {
		case STATE_BOF_WAIT_START:
			mCountWaitBof += deltaTime;
			// A failed layout keeps this sub-state, and the timer is already past mTimeWait1, so
			// layout is retried on every tick.
			if (mCountWaitBof > bofs.mTimeWait1) {
				bool ok = LayoutTeamBof(bofs);
				if (ok) {
					mHasLayoutForBof = true;
					// Only real restarts move the ball. Cheering, half time, end of match and the
					// tutorial results leave it where it is.
					if (bofs.mType != BallOutFieldType.GOAL_CHEERING && bofs.mType != BallOutFieldType.HALF_TIME &&
					    bofs.mType != BallOutFieldType.END_MATCH && bofs.mType != BallOutFieldType.FAIL_TUTORIAL &&
					    bofs.mType != BallOutFieldType.SUCCESS_TUTORIAL) {
						if (bofs.mSide == mSide) {
							BallScript bInFeild = MatchSceneScript.Instance.mGameStats.GetBallScript();
							// Other restart types, such as goal kicks, get up to ±0.5 units of
							// random scatter on each axis. Throw-ins, corners and kick-offs use
							// the exact spot.
							Vector2 vCorrection = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
							if (bofs.mType == BallOutFieldType.THROW_IN ||
							    bofs.mType == BallOutFieldType.CORNER_KICK ||
							    bofs.mType == BallOutFieldType.KICK_OFF) {
								vCorrection = Vector2.zero;
							}
							Vector2 v = bofs.mBallPos + vCorrection;
							bInFeild.SetBallPosition2(v);

							// The same position goes to the network processor, when there is one,
							// so the ball is placed identically on both ends.
							MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
							if (mnp != null) {
								mnp.BallSetPosition(v);
							}
						}
					}
					mSubStateProcessBof = STATE_BOF_WAIT_AFTER_LAYOUT;
					mCountWaitBof = 0.0f;
				}
				else {
					Debug.Log("---------- LAYOUT FAIL FOR BOF :" + mSide);
				}
			}
			break;
		case STATE_BOF_WAIT_AFTER_LAYOUT:
			mCountWaitBof += deltaTime;
			if (mCountWaitBof > bofs.mTimeWait2) {
				// End of match never leaves this sub-state, so the team keeps its end-of-match
				// poses.
				if (bofs.mType == BallOutFieldType.END_MATCH) {
				}
				else if (bofs.mType == BallOutFieldType.GOAL_CHEERING) {
					//	set kickoff
					mSubStateProcessBof = STATE_BOF_DONE;
					// After a goal, the side named in bofs sets up a kick-off for the other side,
					// only in real-play or test mode, and mirrors it over the network. The other
					// team just finishes.
					if (bofs.mSide == mSide) {
						GameSide gsOpponent = Utils.ReverseGameSide(bofs.mSide);
						if (MatchSceneScript.Instance.mGameMode == GameMode.MODE_REAL_PLAY || MatchSceneScript.Instance.mGameMode == GameMode.MODE_TEST) {
							MatchSceneScript.Instance.SetOutFieldKickOff(gsOpponent, true);
							MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
							if (mnp != null) {
								mnp.MatchBofKickOff(gsOpponent, true);
							}
						}
					}
				} else {
					// Only the side taking the restart starts play. It retries on every tick while
					// ProcessBof returns false, for example while its keeper is still in an
					// action. The other side finishes at once, and at half time its players also
					// walk out.
					if (bofs.mSide == mSide) {
						bool ok = ProcessBof(bofs);
						if (ok) {
							mSubStateProcessBof = STATE_BOF_DONE;
						}
					}
					else {
						if (bofs.mType == BallOutFieldType.HALF_TIME) {
							ProcessBof(bofs);
						}
						mSubStateProcessBof = STATE_BOF_DONE;
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Returns the first AMF and the first DMF mate by formation position, so zero to two players.
	/// LayoutTeamBof needs exactly two.
	/// </summary>
	private List<GameObject> Get2MateToMakeThrowIn(Vector2 pointThrowIn)
	{
		List<GameObject> lstNear = new List<GameObject>();
		List<GameObject> lstNearAMF = GetListMateByFieldPosition(FieldPosition.AMF);
		if (lstNearAMF.Count > 0) {
			lstNear.Add(lstNearAMF[0]);
		}
		List<GameObject> lstNearDMF = GetListMateByFieldPosition(FieldPosition.DMF);
		if (lstNearDMF.Count > 0) {
			lstNear.Add(lstNearDMF[0]);
		}
		return lstNear;
	}

	/// <summary>
	/// Cheer group: every mate within 0.7 × field width of the last player to touch the ball, which
	/// includes that player if it is a mate. A field width of 40 gives a 28-unit radius. With no
	/// last toucher it falls back to the kick-off pair.
	/// </summary>
	private List<GameObject> GetMateToMakeGoalCheer()
	{
		BasePlayerScript lastTouchBall = MatchSceneScript.Instance.mPlayerLastTouchBall;
		if (lastTouchBall == null) {
			return Get2MateToMakeKickOff();
		}
		Vector2 posLastTouchBall = lastTouchBall.GetCurrentPosition();
		float limitDist = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldWidth * 0.7f;
		List<GameObject> lstGo = new List<GameObject>();
		List<PlayerWrapper> lst = GetListWrapperPlayerMate();
		foreach (PlayerWrapper pw in lst) {
			PlayerScript ps = pw.mPs;
			float dist = Vector2.Distance(ps.GetCurrentPosition(), posLastTouchBall);
			if (dist < limitDist) {
				lstGo.Add(pw.mGoPlayer);
			}
		}
		return lstGo;
	}

	/// <summary>
	/// Fills up to two players in priority order: up to two CF mates, then the first AMF, then the
	/// first DMF, then the first CB. Each fallback adds at most one player, so one CF with no AMF
	/// gives CF plus DMF. The result can still hold fewer than two players.
	/// </summary>
	private List<GameObject> Get2MateToMakeKickOff()
	{
		List<GameObject> lstGoMake = new List<GameObject>();
		List<GameObject> lstGoCF = GetListMateByFieldPosition(FieldPosition.CF);
		int maxLoop = 2;
		if (lstGoCF.Count < 2) {
			maxLoop = lstGoCF.Count;
		}
		for (int i=0; i<=maxLoop-1; i++) {
			lstGoMake.Add(lstGoCF[i]);
		}
		if (lstGoMake.Count < 2) {
			List<GameObject> lstGoAMF = GetListMateByFieldPosition(FieldPosition.AMF);
			if (lstGoAMF.Count > 0) {
				lstGoMake.Add(lstGoAMF[0]);
			}
		}
		if (lstGoMake.Count < 2) {
			List<GameObject> lstGoDMF = GetListMateByFieldPosition(FieldPosition.DMF);
			if (lstGoDMF.Count > 0) {
				lstGoMake.Add(lstGoDMF[0]);
			}
		}
		if (lstGoMake.Count < 2) {
			List<GameObject> lstGoCB = GetListMateByFieldPosition(FieldPosition.CB);
			if (lstGoCB.Count > 0) {
				lstGoMake.Add(lstGoCB[0]);
			}
		}
		return lstGoMake;
	}

	/// <summary>
	/// Corner taker: the first DMF, otherwise the first AMF, otherwise the first kick-off
	/// candidate. Returns null when the team has none of these.
	/// </summary>
	private GameObject GetMateToMakeCornerKick()
	{
		List<GameObject> lstGoDMF = GetListMateByFieldPosition(FieldPosition.DMF);
		if (lstGoDMF.Count == 0) {
			lstGoDMF = GetListMateByFieldPosition(FieldPosition.AMF);
		}
		if (lstGoDMF.Count == 0) {
			List<GameObject> lstGoMake = Get2MateToMakeKickOff();
			if (lstGoMake.Count > 0) {
				return lstGoMake[0];
			} else {
				return null;
			}
		}
		return lstGoDMF[0];
	}

	/// <summary>
	/// Lays out the team for the restart in bofs. It returns false before moving anyone when the
	/// taking side lacks its takers (two for kick-off, one for a corner, two for a throw-in). The
	/// taking side, and both sides at END_MATCH, first assigns set-piece roles, storing them on
	/// bofs for ProcessBof, or sets celebrations. Then every other mate waits at its layout point.
	/// Finally the controlled side moves focus to a kick-off player.
	/// </summary>
	private bool LayoutTeamBof(BallOutFieldStatus bofs)
	{
		BallOutFieldType bofType = bofs.mType;
		List<int> lstExcludeLayout = new List<int>();		//	player use bof pose not wait to layout
		List<PlayerWrapper> lst = GetListWrapperPlayerMate();
		MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;

		bool isCurrentSide = false;
		// End of match is laid out by both teams, whichever side the status names.
		if (bofs.mType == BallOutFieldType.END_MATCH) {
			isCurrentSide = true;
		} else {
			isCurrentSide = bofs.mSide == mSide;
		}
		
		if (isCurrentSide) {
			if (bofType == BallOutFieldType.KICK_OFF)
			{
				List<GameObject> lstGoMake = Get2MateToMakeKickOff();
				if (lstGoMake.Count != 2) {
					return false;
				}
				bofs.mGoPlayerPass = lstGoMake[0];
				bofs.mGoPlayerReceive = lstGoMake[1];
				PlayerScript ps = bofs.mGoPlayerPass.GetComponent<PlayerScript>();
				PlayerScript ps2 = bofs.mGoPlayerReceive.GetComponent<PlayerScript>();
				FieldPlayerAI fpai = bofs.mGoPlayerPass.GetComponent<FieldPlayerAI>();
				FieldPlayerAI fpai2 = bofs.mGoPlayerReceive.GetComponent<FieldPlayerAI>();

				// A running ability is ended first so that it cannot override the restart pose.
				if (fpai.mOnPerformAbility && fpai.mAbility != null) {
					fpai.mAbility.ForceDone();
				}
				if (fpai2.mOnPerformAbility && fpai2.mAbility != null) {
					fpai2.mAbility.ForceDone();
				}

				lstExcludeLayout.Add(ps.mPlayerId);
				lstExcludeLayout.Add(ps2.mPlayerId);

				// Each taker gets a random offset from the ball spot via Utils.GetRandomVector.
				// While mIsFirstGoalKick is set there is no teleport; the player only receives the
				// StayStill target.
				Vector2 vKallCorrectionPass = bofs.mBallPos + Utils.GetRandomVector(1.0f, 1.0f);
				if (!MatchSceneScript.Instance.mIsFirstGoalKick) {
					ps.SetPlayerPosition(vKallCorrectionPass);
					if (mnp != null) {
						mnp.PlayerSetPosition(ps.mPlayerId, vKallCorrectionPass);
					}
				}
				fpai.StayStill(vKallCorrectionPass);
				
				Vector2 vKallCorrectionReceive = bofs.mBallPos + Utils.GetRandomVector(1.0f, 1.0f);
				if (!MatchSceneScript.Instance.mIsFirstGoalKick) {
					ps2.SetPlayerPosition(vKallCorrectionReceive);
					if (mnp != null) {
						mnp.PlayerSetPosition(ps2.mPlayerId, vKallCorrectionReceive);
					}
					
				}
				fpai2.StayStill(vKallCorrectionReceive);

			}
			else if (bofType == BallOutFieldType.CORNER_KICK)
			{
				GameObject goMakeCornerKick = GetMateToMakeCornerKick();
				if (goMakeCornerKick == null) {
					return false;
				}
				bofs.mGoPlayerPass = goMakeCornerKick;
				PlayerScript ps = bofs.mGoPlayerPass.GetComponent<PlayerScript>();
				FieldPlayerAI fpai = bofs.mGoPlayerPass.GetComponent<FieldPlayerAI>();
				
				if (fpai.mOnPerformAbility && fpai.mAbility != null) {
					fpai.mAbility.ForceDone();
				}
				
				lstExcludeLayout.Add(ps.mPlayerId);

				// The taker stands 1.5 units from the ball on each axis, with each sign taken from
				// the ball's coordinate. A ball at (-50, -30) gives (-51.5, -31.5). The teleport
				// adds further random scatter, but StayStill and the network get the point without
				// scatter.
				float cornerOffset = 1.5f;
				if (bofs.mBallPos.y < 0) {
					cornerOffset *= -1.0f;
				}
				float xRightCornerKick = 1.5f;
				if (bofs.mBallPos.x < 0) {
					xRightCornerKick *= -1.0f;
				}
				Vector2 vBofPosition = bofs.mBallPos + new Vector2(xRightCornerKick, cornerOffset);
				ps.SetPlayerPosition(vBofPosition + Utils.GetRandomVector(1.0f, 1.0f));
				fpai.StayStill(vBofPosition);
				if (mnp != null) {
					mnp.PlayerSetPosition(ps.mPlayerId, vBofPosition);
				}
			}
			else if (bofType == BallOutFieldType.THROW_IN)
			{
				Vector2 bofPosition = bofs.mBallPos;
				List<GameObject> lstGo = Get2MateToMakeThrowIn(bofPosition);
				if (lstGo.Count != 2) {
					return false;
				}
				bofs.mGoPlayerPass = lstGo[0];
				bofs.mGoPlayerReceive = lstGo[1];
				PlayerScript ps1 = bofs.mGoPlayerPass.GetComponent<PlayerScript>();
				PlayerScript ps2 = bofs.mGoPlayerReceive.GetComponent<PlayerScript>();
				FieldPlayerAI pai1 = bofs.mGoPlayerPass.GetComponent<FieldPlayerAI>();
				FieldPlayerAI pai2 = bofs.mGoPlayerReceive.GetComponent<FieldPlayerAI>();
				
				if (pai1.mOnPerformAbility && pai1.mAbility != null) {
					pai1.mAbility.ForceDone();
				}
				if (pai2.mOnPerformAbility && pai2.mAbility != null) {
					pai2.mAbility.ForceDone();
				}
				
				lstExcludeLayout.Add(ps1.mPlayerId);
				lstExcludeLayout.Add(ps2.mPlayerId);
				
				// The thrower stands 1.3 units and the receiver 2.6 units from the ball on
				// opposite y sides, each with its own random x offset within ±2. The signs flip
				// for a negative ball y. A ball at y 30 puts the thrower at y 31.3 and the
				// receiver at y 27.4.
				float yOffsetMakeThrowIn = 1.3f;
				if (bofPosition.y < 0) {
					yOffsetMakeThrowIn *= -1.0f;
				}
				float xBallOffsetRandom = Random.Range(-2.0f, 2.0f);
				Vector2 vMakeThrowIn_1 = bofPosition + new Vector2(xBallOffsetRandom, yOffsetMakeThrowIn);
				ps1.SetPlayerPosition(vMakeThrowIn_1);
				pai1.StayStill(vMakeThrowIn_1);
				//	---------------
				float yOffsetContinueReceive = -2.6f;
				if (bofPosition.y < 0) {
					yOffsetContinueReceive *= -1.0f;
				}
				float xBallOffsetRandom2 = Random.Range(-2.0f, 2.0f);
				Vector2 vMakeThrowIn_2 = bofPosition + new Vector2(xBallOffsetRandom2, yOffsetContinueReceive);
				ps2.SetPlayerPosition(vMakeThrowIn_2);
				pai2.StayStill(vMakeThrowIn_2);

				if (mnp != null) {
					mnp.PlayerSetPosition(ps1.mPlayerId, vMakeThrowIn_1);
					mnp.PlayerSetPosition(ps2.mPlayerId, vMakeThrowIn_2);
				}

			}
			else if (bofType == BallOutFieldType.GOAL_CHEERING)
			{
				Debug.Log("-------- Set team player for bof goal cheering");
				List<GameObject> lstGoCheer = GetMateToMakeGoalCheer();
				BasePlayerScript lastTouchBall = MatchSceneScript.Instance.mPlayerLastTouchBall;
				foreach (GameObject go in lstGoCheer) {
					PlayerScript ps = go.GetComponent<PlayerScript>();
					FieldPlayerAI fpai = go.GetComponent<FieldPlayerAI>();

					lstExcludeLayout.Add(ps.mPlayerId);
					
					// The last toucher, if it is in the group, gets CrazyCheer at its own
					// position. The others call Cheer with that position, or with Vector2.zero
					// when there is no last toucher.
					if (lastTouchBall == null) {
						fpai.Cheer(Vector2.zero, true);
					}
					else {
						Vector2 posLastTouch = lastTouchBall.GetCurrentPosition();
						if (lastTouchBall.mPlayerId == ps.mPlayerId) {
							fpai.CrazyCheer(posLastTouch);
						} else {
							fpai.Cheer(posLastTouch, true);
						}
					}
				}
			}
			else if (bofType == BallOutFieldType.END_MATCH) 
			{
				Debug.Log("-------- Set team player for bof end match");
				MatchScore ms = MatchSceneScript.Instance.mMatchScore;
				// A draw leaves teamNameWin empty. A team counts as winning only if its mTeamName
				// equals the winning name in MatchScore; on a draw all mates wait, the winner
				// cheers in place and the loser cries.
				string teamNameWin = string.Empty;
				bool isDraw = false;
				if (ms.mGoal1 > ms.mGoal2) {
					teamNameWin = ms.mTeamName1;
				} else if (ms.mGoal2 > ms.mGoal1) {
					teamNameWin = ms.mTeamName2;
				}else {
					isDraw = true;
				}
				bool isTeamWin = teamNameWin.Equals(mTeamName);
				foreach (PlayerWrapper pw in lst) {
					PlayerScript ps = pw.mPs;
					FieldPlayerAI fpai = pw.mAi;
					
					if (isDraw) {
						fpai.Wait();
					} else {
						Vector2 vPlayer = ps.GetCurrentPosition();
						if (isTeamWin) {
							fpai.Cheer(vPlayer, false);
						} else {
							fpai.Cry();
						}
					}
				}
			}
			else if (bofType == BallOutFieldType.HALF_TIME) 
			{
			}
		}

		// General layout pass. For cheering, half time and end of match the check breaks out at
		// once so those poses stay. Players already given a restart role are skipped. Types
		// without their own layout getter use the non-taking kick-off position.
		foreach (PlayerWrapper pw in lst) {
			if (bofType == BallOutFieldType.GOAL_CHEERING || bofType == BallOutFieldType.HALF_TIME ||
			    bofType == BallOutFieldType.END_MATCH) {
				break;
			}
			PlayerScript ps = pw.mPs;
			int playerId = ps.mPlayerId;
			if (lstExcludeLayout.Contains(playerId)) {
				continue;
			}
			FieldPlayerAI fpai = pw.mAi;
			Vector2 vLayout = Vector2.zero; 
			if (bofType == BallOutFieldType.KICK_OFF)
			{
				vLayout = fpai.GetPositionForKickOff(bofs.mSide == mSide);
			}
			else if (bofType == BallOutFieldType.GOAL_KICK)
			{
				vLayout = fpai.GetPostionForGoalKick();
			}
			else if (bofType == BallOutFieldType.CORNER_KICK)
			{
				vLayout = fpai.GetPostionForCornerKick();
			}
			else if (bofType == BallOutFieldType.THROW_IN)
			{
				vLayout = fpai.GetPositionForThrowIn();
			}
			else
			{
				vLayout = fpai.GetPositionForKickOff(false);
			}
			bool isCorrection = false;
			// Mates are teleported to their layout point only for a kick-off once mIsFirstGoalKick
			// is false. In every other case they just get a Wait target.
			if (bofType == BallOutFieldType.KICK_OFF && MatchSceneScript.Instance.mIsFirstGoalKick == false) {
				isCorrection = true;
			}
			if (isCorrection) {
				ps.SetPlayerPosition(vLayout);
				if (mnp != null) {
					mnp.PlayerSetPosition(ps.mPlayerId, vLayout);
				}
			}
			fpai.Wait(vLayout);
		}

		// In multiplayer the first-kick-off flag is cleared after this layout, so later kick-offs
		// teleport.
		if (bofType == BallOutFieldType.KICK_OFF && StaticData.mMultiPlayer) {
			MatchSceneScript.Instance.mIsFirstGoalKick = false;
		}

		if (mUnderControl && bofs.mType == BallOutFieldType.KICK_OFF) {
			if (bofs.mSide == mSide) {
				// bofs.mGoPlayerPass is set at this point because a failed kick-off layout has
				// already returned false above.
				PlayerScript psSendPass = bofs.mGoPlayerPass.GetComponent<PlayerScript>();
				FocusControlToPlayer(psSendPass.mPlayerId);
			} else {
				List<GameObject> lstGoMake = Get2MateToMakeKickOff();
				if (lstGoMake.Count > 0) {
					PlayerScript psReceive = lstGoMake[0].GetComponent<PlayerScript>();
					FocusControlToPlayer(psReceive.mPlayerId);
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Starts the restart laid out earlier, using the roles LayoutTeamBof stored on bofs. It
	/// returns false when a goal kick cannot start yet (no keeper, or the keeper is busy in an
	/// action) or for an unhandled type, and UpdateStateTeamWaitBof then retries. Cheering and end
	/// of match succeed at once with no action. Half time sends every mate on WalkOut.
	/// </summary>
	private bool ProcessBof(BallOutFieldStatus bofs)
	{
		if (bofs.mType == BallOutFieldType.GOAL_KICK) {
			GkWrapper gkDef = GetWrapperGkMate();
			if (gkDef == null) {
				return false;
			}
			GoalKeeperAI gkAi = gkDef.mAi;
			if (gkAi.IsOnActionState() == false) {
				gkAi.MakeBofGoalKick(bofs);
				return true;
			}
		}
		else if (bofs.mType == BallOutFieldType.KICK_OFF)
		{
			PlayerScript psSendPass = bofs.mGoPlayerPass.GetComponent<PlayerScript>();
			PlayerScript psReceive = bofs.mGoPlayerReceive.GetComponent<PlayerScript>();
			
			FieldPlayerAI aiSendPass = bofs.mGoPlayerPass.GetComponent<FieldPlayerAI>();
			FieldPlayerAI aiReceive = bofs.mGoPlayerReceive.GetComponent<FieldPlayerAI>();
			
			Debug.Log("-------- MAKE KICK OFF PASS + RECEIVE");
			aiSendPass.MakeBofKickOffPass();
			aiReceive.MakeBofKickOffReceive();

			return true;
		}
		else if (bofs.mType == BallOutFieldType.CORNER_KICK)
		{
			PlayerScript psCornerKickSend = bofs.mGoPlayerPass.GetComponent<PlayerScript>();
			
			FieldPlayerAI aiCornerKickSend = bofs.mGoPlayerPass.GetComponent<FieldPlayerAI>();
			
			aiCornerKickSend.MakeBofCornerKick();
			return true;
		}
		else if (bofs.mType == BallOutFieldType.THROW_IN)
		{
			PlayerScript psThrowInSend = bofs.mGoPlayerPass.GetComponent<PlayerScript>();
			PlayerScript psThrowInReceive = bofs.mGoPlayerReceive.GetComponent<PlayerScript>();
			
			FieldPlayerAI aiThrowInSend = bofs.mGoPlayerPass.GetComponent<FieldPlayerAI>();
			FieldPlayerAI aiThrowInReceive = bofs.mGoPlayerReceive.GetComponent<FieldPlayerAI>();
			
			aiThrowInSend.MakeBofThrowInPass();
			aiThrowInReceive.MakeBofThrowInReceive();
			
			return true;
		}
		else if (bofs.mType == BallOutFieldType.GOAL_CHEERING ||
		         bofs.mType == BallOutFieldType.END_MATCH) {
			return true;
		}
		else if (bofs.mType == BallOutFieldType.HALF_TIME) {
			List<PlayerWrapper> lst = GetListWrapperPlayerMate();
			foreach (PlayerWrapper pw in lst) {
				FieldPlayerAI fpai = pw.mAi;
				fpai.WalkOut();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// While the ball is loose, makes sure someone chases it. With the opponent on the ball, an
	/// AI-driven team runs tackle selection on every call and marking every
	/// TIME_INTERVAL_CHECK_MARKING seconds. A controlled team does neither. deltaTime is the
	/// accumulated team-state interval.
	/// </summary>
	private void UpdateStateTeamDefense(float deltaTime)
	{
		bool isOpponentControl = IsOpponentControlBall();
		if (isOpponentControl == false) {
			GameObject goPlayerAiFilter = GetPlayerByAIState(FieldPlayerAI.STATE_CHASE_BALL);
			if (goPlayerAiFilter == null) {
				CheckForChasingBall(deltaTime);
			}
		}

		if (isOpponentControl && mUnderControl == false) {
			CheckTeamTackle(deltaTime);
		}

		if (mUnderControl == false) {
			mCountTimeManMaking += deltaTime;
			if (mCountTimeManMaking > TIME_INTERVAL_CHECK_MARKING) {
				mCountTimeManMaking = 0.0f;
				if (isOpponentControl) {
					CheckTeamMarking(deltaTime);
				}
			}
		}
	}

	/// <summary>
	/// Sends up to two mates at the opponent ball carrier; keepers holding the ball are ignored.
	/// The check repeats at once when the carrier changes and otherwise at most every
	/// TIME_INTERVAL_CHECK_TACKLE seconds. The ball's landing point replaces its position in
	/// flight. One tackler is the mate nearest the ball among those at a higher x than the ball for
	/// side A (lower for B). The other is chosen below from mates on the opposite side.
	/// </summary>
	private void CheckTeamTackle(float deltaTime)
	{
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		GameObject goOpponentPlayer = GetOpponentPlayerControlBall();
		if (goOpponentPlayer == null) {
			return;
		}
		if (goOpponentPlayer.tag == "FbGoalKeeper") {
			return;
		}
		bool isCheckWithoutDelay = false;
		BasePlayerScript psOpponent = goOpponentPlayer.GetComponent<BasePlayerScript>();
		Vector2 vOpponent = psOpponent.GetCurrentPosition();

		if (mOpponentPlayerIdCheckTackle != psOpponent.mPlayerId) {
			isCheckWithoutDelay = true;
			mCountCheckTackle = 0.0f;
			mOpponentPlayerIdCheckTackle = psOpponent.mPlayerId;
		} else {
			mCountCheckTackle += deltaTime;
			if (mCountCheckTackle > TIME_INTERVAL_CHECK_TACKLE) {
				isCheckWithoutDelay = true;
				mCountCheckTackle = 0.0f;
			}
		}
		if (isCheckWithoutDelay == false) {
			return;
		}

		Vector2 vCheck = bs.GetBallPosition();
		if (bs.onAir) {
			vCheck = bs.mPointTo;
		}

		List<PlayerWrapper> lstMate = GetListWrapperPlayerMate();
		float minRBehind = 9999.0f;
		GameObject goNearestBehindPlayer = null;
		foreach (PlayerWrapper pw in lstMate) {
			PlayerScript psMate = pw.mPs;
			Vector2 vMate = psMate.GetCurrentPosition();
			bool isOpponentBehind = false;
			if ((mSide == GameSide.A && vMate.x < vCheck.x) ||
			    (mSide == GameSide.B && vMate.x > vCheck.x)) {
				isOpponentBehind = true;
			}
			float dist = Vector2.Distance(vMate, vCheck);
			if (minRBehind > dist && isOpponentBehind == false) {
				minRBehind = dist;
				goNearestBehindPlayer = pw.mGoPlayer;
			}
		}

		GameObject goFinal = null;
		GameObject goFinalNotSafeY = null;
		float minRProjectX = 999.0f;
		float minRProjectXNotSafeY = 9999.0f;
		foreach (PlayerWrapper pw in lstMate) {
			PlayerScript psMate = pw.mPs;
			Vector2 vMate = psMate.GetCurrentPosition();
			bool isOpponentBehind = false;
			if ((mSide == GameSide.A && vMate.x < vCheck.x) ||
			    (mSide == GameSide.B && vMate.x > vCheck.x)) {
				isOpponentBehind = true;
			}
			if (isOpponentBehind == false) {
				continue;
			}

			// Each mate is projected onto the horizontal line through the carrier, keeping its own
			// x and taking the carrier's y. It qualifies when its y gap is no larger than the
			// carrier's x gap, or when it is within 5.2 units of the carrier. Its score is the
			// distance to the carrier, plus the y gap when that gap is not larger. Example:
			// carrier (10,0), mate (4,3): distance 6.71, y gap 3, x gap 6, score 9.71.
			float rProjectMateToBallOpponentLine = Vector2.Distance(vOpponent, vMate);	//	distance opponnet player to player
			float yProjectMateToFootballRoute = vOpponent.y;
			float xProjectMateToFootballRoute = vMate.x;
			Vector2 vProjectMateToFootballRoute = new Vector2(xProjectMateToFootballRoute, yProjectMateToFootballRoute);
			float rDistProjectToBallOpponentLine = Vector2.Distance(vMate, vProjectMateToFootballRoute);	//	distance projection point to player
			float rOpponentBallToProject = Vector2.Distance(vOpponent, vProjectMateToFootballRoute);
			// The nearest mate on this side by plain distance is kept as a fallback in case no
			// mate passes the test.
			if (minRProjectXNotSafeY > rProjectMateToBallOpponentLine) {
				minRProjectXNotSafeY = rProjectMateToBallOpponentLine;
				goFinalNotSafeY = pw.mGoPlayer;
			}
			bool isTooCloseMate = rProjectMateToBallOpponentLine < 5.2f;
			if (rDistProjectToBallOpponentLine > rOpponentBallToProject && isTooCloseMate == false) {
				continue;
			}
			float projectX = 0.0f;
			if (rDistProjectToBallOpponentLine > rOpponentBallToProject) {
				projectX = rProjectMateToBallOpponentLine;
			} else {
				projectX = rProjectMateToBallOpponentLine + rDistProjectToBallOpponentLine;
			}
			if (projectX < minRProjectX) {
				goFinal = pw.mGoPlayer;
				minRProjectX = projectX;
			}
		}
		if (goFinal == null) {
			goFinal = goFinalNotSafeY;
		}
		int idTackler = -1;
		int idMarker = -1;
		if (goFinal != null) {
			goFinal.GetComponent<FieldPlayerAI>().TackleOpponent();
			idTackler = goFinal.GetComponent<PlayerScript>().mPlayerId;
			mHasMateTackleAHead = true;
		} else {
			mHasMateTackleAHead = false;
		}
		if (goNearestBehindPlayer != null) {
			goNearestBehindPlayer.GetComponent<FieldPlayerAI>().TackleOpponent();
			idMarker = goNearestBehindPlayer.GetComponent<PlayerScript>().mPlayerId;
		}
		//	at most 2 players chase for tackle, others wait
		int countTackling = 0;
		List<GameObject> lstTackling = new List<GameObject>();
		foreach (PlayerWrapper pw in lstMate) {
			FieldPlayerAI fpai = pw.mAi;
			if (fpai.mState == FieldPlayerAI.STATE_TACKLE_OPPONENT) {
				countTackling++;
				lstTackling.Add(pw.mGoPlayer);
			}
		}
		// Surplus tacklers left from earlier checks are sent to Wait. The two chosen this time
		// keep going.
		if (countTackling > 2) {
			foreach (PlayerWrapper pw in lstMate) {
				FieldPlayerAI fpai = pw.mAi;
				if (fpai.mState == FieldPlayerAI.STATE_TACKLE_OPPONENT) {
					if (fpai.mPs.mPlayerId == idTackler || fpai.mPs.mPlayerId == idMarker) {
						continue;
					}
					fpai.Wait();
				}
			}
		}
		// When exactly two mates are tackling from the same x side of the ball, the farther one
		// waits, so a pair only pursues from opposite sides. At distances 3 and 5, the one at 5
		// waits.
		if (countTackling == 2) {
			GameObject go1 = lstTackling[0];
			GameObject go2 = lstTackling[1];
			PlayerScript psGo1 = go1.GetComponent<PlayerScript>();
			PlayerScript psGo2 = go2.GetComponent<PlayerScript>();
			Vector2 vPosGo1 = psGo1.GetCurrentPosition();
			Vector2 vPosGo2 = psGo2.GetCurrentPosition();
			if ((vPosGo1.x > vCheck.x && vPosGo2.x > vCheck.x) ||
			    (vPosGo1.x < vCheck.x && vPosGo2.x < vCheck.x)) {
				float dist1 = Vector2.Distance(vPosGo1, vCheck);
				float dist2 = Vector2.Distance(vPosGo2, vCheck);
				if (dist1 > dist2) {
					go1.GetComponent<FieldPlayerAI>().Wait();
				} else {
					go2.GetComponent<FieldPlayerAI>().Wait();
				}
			}
		}
	}

	//	set different player manmark opponent
	private void CheckTeamMarking(float deltaTime)
	{
		// Assigns man-marking from scratch. FIELD_DEFENDER mates currently marking are put
		// straight into STATE_IDLE. Each opponent CF without the ball that stands in this team's
		// FIELD_DEFENDER range, or between the DMF range's backward and one-third lines, and has
		// the DIRECT_SHOT in-box method, gets the nearest idle or waiting defender. Nothing
		// happens in StaticData.mAiStupidMode.
		if (StaticData.mAiStupidMode) {
			return;
		}

		List<GameObject> lstOther = GetListMateByRangePosition(FieldRange.FIELD_DEFENDER);
		foreach (GameObject go in lstOther) {
			FieldPlayerAI fpai = go.GetComponent<FieldPlayerAI>();
			if (fpai.mState == FieldPlayerAI.STATE_MAN_MARKING) {
				fpai.mState = FieldPlayerAI.STATE_IDLE;
			}
		}

		List<PlayerWrapper> lstOpponentAttack = GetListOpponentByFieldPosition(FieldPosition.CF);
		FieldRange frDmf = mTeamFieldRange.mFieldDefenseMf;
		float minX = frDmf.GetXLineRangeBackward();
		float maxX = frDmf.GetXOneThirdFieldRange();
		foreach (PlayerWrapper pw in lstOpponentAttack) {
			PlayerScript ps = pw.mPs;
			if (ps.IsHasBall()) {
				continue;
			}
			Vector2 vPos = ps.GetCurrentPosition();
			FieldRange fr = mTeamFieldRange.GetFieldRangeFromXPos(vPos.x);
			bool inRangeDM = TeamFieldRange.IsInRange(vPos.x, maxX, minX);
			if (fr.mFieldType != FieldRange.FIELD_DEFENDER && inRangeDM == false) {
				continue;
			}
			InBoxAttack ibAttackMethod = Utils.CalculateInBoxAttackMethod(ps);

			if (ibAttackMethod == InBoxAttack.DIRECT_SHOT) {

			   FieldPlayerAI minPlayerAI = null;
			   PlayerScript minPlayerPs = null;
				float minDist = 999.0f;
				foreach (GameObject go in lstOther) {
					PlayerScript ps1 = go.GetComponent<PlayerScript>();
					FieldPlayerAI fpai = go.GetComponent<FieldPlayerAI>();
					if (fpai.mState != FieldPlayerAI.STATE_IDLE && fpai.mState != FieldPlayerAI.STATE_WAIT) {
						continue;
					}
					float distMarking = Vector2.Distance(ps1.GetCurrentPosition(), ps.GetCurrentPosition());
					if (minDist > distMarking) {
						minDist = distMarking;
						minPlayerAI = fpai;
						minPlayerPs = ps1;
					}
				}
				if (minPlayerAI != null) {
					minPlayerAI.ManMarking(ps.mPlayerId);
				}
			}
		}
	}

	/// <summary>
	/// Chases a loose ball when no mate is already chasing. A pending tactic change is applied only
	/// while the ball is in this team's FIELD_DEFENDER range, so the request can wait through
	/// several ticks until the ball returns there.
	/// </summary>
	private void UpdateStateTeamAttack(float deltaTime)
	{
		bool isMateControl = IsMateControllBall();
		if (isMateControl == false) {
			GameObject goPlayerAiFilter = GetPlayerByAIState(FieldPlayerAI.STATE_CHASE_BALL);
			if (goPlayerAiFilter == null) {
				CheckForChasingBall(deltaTime);
			}
		}

		//	check team
		if (mMarkChangeTactic) {
			BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
			Vector2 vPosBall = bs.GetBallPosition();
			FieldRange fr = mTeamFieldRange.GetFieldRangeFromXPos(vPosBall.x);
			if (fr.mFieldType == FieldRange.FIELD_DEFENDER) {
				ChooseAttackTactic();
			}
		}
	}

	private void CheckPostionOfLowestOpponentPlayer()
	{
	}

	/// <summary>
	/// While the ball is out of field the team is forced into the wait state, and the sub-state is
	/// reset only on entry. Otherwise possession decides: mate ball means attack, opponent ball
	/// means defense.
	/// </summary>
	private void CheckTeamState()
	{
		MatchSceneScript mss = MatchSceneScript.Instance;
		if (mss.mIsBallOutField) {
			if (mTeamState != STATE_WAIT_BALL_OUT_FIELD) {
				ChangeStateWaitBallOutField();
			}
		} else {
			if (IsMateControllBall()) {
				mTeamState = STATE_ATTACK;
			} else if (IsOpponentControlBall()) {
					mTeamState = STATE_DEFENSE;
			} else {
				BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
				Waypoints wp = MatchSceneScript.Instance.mGameStats.mWayPoint;
				Vector2 vBall = bs.GetBallPosition();
				if (bs.onAir) {
					vBall = bs.mPointTo;
				}
				// For a loose ball, the x distance from pointFieldTopLeft (side A) or
				// pointFieldTopRight (side B) to the ball or its landing point decides. With a
				// field length of 90: under 30 defend, over 60 attack, and in between the side
				// with the nearest player attacks.
				float xBallFrFieldBegin = 0.0f;
				if (mSide == GameSide.A) {
					xBallFrFieldBegin = Mathf.Abs(vBall.x - wp.pointFieldTopLeft.x);
				} else {
					xBallFrFieldBegin = Mathf.Abs(vBall.x - wp.pointFieldTopRight.x);
				}
				if (xBallFrFieldBegin < wp.mFieldLength / 3.0f) {
					mTeamState = STATE_DEFENSE;
				} else if (xBallFrFieldBegin > wp.mFieldLength * 0.6666667f) {
					mTeamState = STATE_ATTACK;
				} else {
					GameSide gsNearestBall = GetSideNearestBall();
					if (mSide == gsNearestBall) {
						mTeamState = STATE_ATTACK;
					} else {
						mTeamState = STATE_DEFENSE;
					}
				}
			}
		}
	}

	/// <summary>
	/// Side of the nearest entry in mLstWrapperAllPlayer to the ball, or to its landing point in
	/// flight. Ties go to the earlier entry, and an empty list returns A.
	/// </summary>
	private GameSide GetSideNearestBall()
	{
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		Vector2 vBall = bs.GetBallPosition();
		if (bs.onAir) {
			vBall = bs.mPointTo;
		}
		List<PlayerWrapper> lst = MatchSceneScript.Instance.mGameStats.mLstWrapperAllPlayer;
		GameSide gsNear = GameSide.A;
		float minDist = 9999.0f;
		foreach (PlayerWrapper pw in lst) {
			PlayerScript ps = pw.mPs;
			Vector2 vPlayer = ps.GetCurrentPosition();
			float dist = Vector2.Distance(vPlayer, vBall);
			if (minDist > dist) {
				minDist = dist;
				gsNear = ps.mSide;
			}
		}
		return gsNear;
	}

	/// <summary>
	/// Outfield mates are checked first; the goalkeeper is checked only if none of them holds the
	/// ball.
	/// </summary>
	public bool IsMateControllBall()
	{
		bool isFound = false;
		List<PlayerWrapper> lstMate = GetListWrapperPlayerMate();
		foreach (PlayerWrapper pw in lstMate) {
			PlayerScript ps = pw.mPs;
			if (ps.IsHasBall()) {
				isFound = true;
				break;
			}
		}
		if (isFound == false) {
			GkWrapper gkw = GetWrapperGkMate();
			if (gkw != null) {
				isFound = gkw.mGs.IsHasBall();
			}
		}
		return isFound;
	}

	/// <summary>
	/// Same order as IsMateControllBall, but returns the holder's GameObject or null.
	/// </summary>
	public GameObject GetMatePlayerControlBall()
	{
		List<PlayerWrapper> lstMate = GetListWrapperPlayerMate();
		foreach (PlayerWrapper pw in lstMate) {
			PlayerScript ps = pw.mPs;
			if (ps.IsHasBall()) {
				return pw.mGoPlayer;
			}
		}
		GkWrapper gkw = GetWrapperGkMate();
		if (gkw != null && gkw.mGs.IsHasBall()) {
			return gkw.mGoGk;
		}
		return null;
	}

	/// <summary>
	/// The opponent keeper is checked before the opponent outfield players, the reverse of the mate
	/// lookups.
	/// </summary>
	public GameObject GetOpponentPlayerControlBall()
	{
		GkWrapper gkwAtt = GetWrapperGkOpponent();
		if (gkwAtt != null) {
			if (gkwAtt.mGs.IsHasBall()) {
				return gkwAtt.mGoGk;
			}
		}
		List<PlayerWrapper> lstOpp = GetListWrapperPlayerOpponent();
		foreach (PlayerWrapper pw in lstOpp) {
			if (pw.mPs.IsHasBall()) {
				return pw.mGoPlayer;
			}
		}
		return null;
	}

	public bool IsOpponentControlBall()
	{
		GkWrapper gkwAtt = GetWrapperGkOpponent();
		if (gkwAtt != null) {
			if (gkwAtt.mGs.IsHasBall()) {
				return true;
			}
		}
		List<PlayerWrapper> lstOpp = GetListWrapperPlayerOpponent();
		foreach (PlayerWrapper pw in lstOpp) {
			if (pw.mPs.IsHasBall()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Nearest mate to the ball, or to its landing point in flight, among those not in an action
	/// animation or action state. Returns null when all are busy.
	/// </summary>
	public GameObject GetPlayerMateNearestBall()
	{
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		Vector2 vBall = bs.GetBallPosition();
		if (bs.onAir) {
			vBall = bs.mPointTo;
		}
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		List<PlayerWrapper> lstMate = GetListWrapperPlayerMate();
		float minDist = 9999.0f;
		GameObject goMateNearestBall = null;
		foreach (PlayerWrapper pw in lstMate) {
			PlayerScript ps = pw.mPs;
			FieldPlayerAI playerAi = pw.mAi;
			if (ps.IsOnActionAnimation() || playerAi.IsOnActionState()) {
				continue;
			}
			Vector2 vPlayer = ps.GetCurrentPosition();
			float dist = Vector2.Distance(vPlayer, vBall);
			if (minDist > dist) {
				minDist = dist;
				goMateNearestBall = pw.mGoPlayer;
			}
		}
		return goMateNearestBall;
	}

	/// <summary>
	/// First mate in list order whose FieldPlayerAI is in aiState, or null.
	/// </summary>
	private GameObject GetPlayerByAIState(int aiState)
	{
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		List<PlayerWrapper> lst = GetListWrapperPlayerMate();
		List<GameObject> listDistanceMinBall = new List<GameObject>();
		foreach (PlayerWrapper pw in lst) {
			FieldPlayerAI pai = pw.mAi;

			if (pai.mState == aiState) {
				return pw.mGoPlayer;
			}
		}
		return null;
	}

	/// <summary>
	/// True if a mate other than ps is strictly closer than distanceMin to pointCheck.
	/// </summary>
	public bool IsNearAnyMate(PlayerScript ps, Vector2 pointCheck, float distanceMin)
	{
		List<PlayerWrapper> lst = GetListWrapperPlayerMate();
		foreach (PlayerWrapper pw in lst) {
			PlayerScript psMate = pw.mPs;
			if (ps.mPlayerId == psMate.mPlayerId) {
				continue;
			}
			float dist = Vector2.Distance(pointCheck, psMate.GetCurrentPosition());
			if (dist < distanceMin) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A new list of this side's players whose AI is in STATE_RUN_12.
	/// </summary>
	public List<PlayerWrapper> GetListWrapperPlayerRun12()
	{
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		List<PlayerWrapper> lstWrapper;
		if (mSide == GameSide.A) {
			lstWrapper = gs.mLstWrapperPlayerA;
		} else {
			lstWrapper = gs.mLstWrapperPlayerB;
		}
		List<PlayerWrapper> lstFilter = new List<PlayerWrapper>();
		foreach (PlayerWrapper pw in lstWrapper) {
			FieldPlayerAI fpai = pw.mAi;
			if (fpai.mState == FieldPlayerAI.STATE_RUN_12) {
				lstFilter.Add(pw);
			}
		}
		return lstFilter;
	}


	/// <summary>
	/// With a negative id it returns the GameStats side list itself, so any change a caller makes
	/// alters the shared list. With an id of 0 or more it returns a new list without that player.
	/// </summary>
	private List<PlayerWrapper> GetListWrapperPlayerMate(int excludePlayerId = -1)
	{
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		List<PlayerWrapper> lstWrapper;
		if (mSide == GameSide.A) {
			lstWrapper = gs.mLstWrapperPlayerA;
		} else {
			lstWrapper = gs.mLstWrapperPlayerB;
		}
		if (excludePlayerId < 0) {
			return lstWrapper;
		}
		List<PlayerWrapper> lstFilter = new List<PlayerWrapper>();
		foreach (PlayerWrapper pw in lstWrapper) {
			if (pw.mPs.mPlayerId != excludePlayerId) {
				lstFilter.Add(pw);
			}
		}
		return lstFilter;
	}

	/// <summary>
	/// Returns the other side's GameStats list itself, not a copy.
	/// </summary>
	public List<PlayerWrapper> GetListWrapperPlayerOpponent()
	{
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		if (mSide == GameSide.A) {
			return gs.mLstWrapperPlayerB;
		} else {
			return gs.mLstWrapperPlayerA;
		}
	}

	public GkWrapper GetWrapperGkOpponent()
	{
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		if (mSide == GameSide.A) {
			return gs.mWrapperGkB;
		} else {
			return gs.mWrapperGkA;
		}
	}

	public GkWrapper GetWrapperGkMate()
	{
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		if (mSide == GameSide.A) {
			return gs.mWrapperGkA;
		} else {
			return gs.mWrapperGkB;
		}
	}

	public GameObject GetPlayer(int playerId)
	{
		GameStats gs = MatchSceneScript.Instance.mGameStats;
		return gs.GetPlayer(playerId);
	}

	/// <summary>
	/// Refreshed on every team-state tick from the ball position, or the landing point while the
	/// ball is airborne.
	/// </summary>
	private void CheckTeamNeedSupportInBox()
	{
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		Vector2 vBall = bs.GetBallPosition();
		if (bs.onAir) {
			vBall = bs.mPointTo;
		}
		FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(vBall.x);
		bool isNeedSupportInBox = false;
		GameObject goController = GetMatePlayerControlBall();
		// The team needs support in the box only when the ball, or its landing point, is in range
		// FIELD_FORWARD and the team has it or is nearest to it.
		if (frBall.mFieldType == FieldRange.FIELD_FORWARD) {
			//	check control ball
			if (goController != null) {
				isNeedSupportInBox = true;
			} else {
				// A loose ball, or one held by the opponent, falls back to whichever side's player
				// is nearest.
				GameSide gs = GetSideNearestBall();
				if (gs == mSide) {
					isNeedSupportInBox = true;
				} else {
					isNeedSupportInBox = false;
				}
			}
		}
		mTeamNeedSupportInBox = isNeedSupportInBox;
	}

	/// <summary>
	/// Finds the opponent whose x is closest to the x of GetPointMidGoal for the reversed side; y
	/// is ignored. If no opponent is within 999 units in x, Utils.VECTOR2_NULL is stored.
	/// </summary>
	public void CheckLowestOpponentPlayerPosition()
	{
		Waypoints wp = MatchSceneScript.Instance.mGameStats.mWayPoint;
		Vector2 pointGoalAtt = wp.GetPointMidGoal(Utils.ReverseGameSide(mSide));
		List<PlayerWrapper> lstOpp = GetListWrapperPlayerOpponent();
		Vector2 vPosMin = Utils.VECTOR2_NULL;
		float minDist = 999.0f;
		bool found = false;
		foreach (PlayerWrapper pw in lstOpp) {
			PlayerScript ps = pw.mPs;
			Vector2 vPlayer = ps.GetCurrentPosition();
			float dist = Mathf.Abs(pointGoalAtt.x - vPlayer.x);
			if (dist < minDist) {
				minDist = dist;
				vPosMin = vPlayer;
				found = true;
			}
		}
		mPosLowestOpponent = vPosMin;
	}

	/// <summary>
	/// Periods in seconds for BigUpdate's analyzer, team-state and controller timers, followed by
	/// their accumulators.
	/// </summary>
	private float INTERVAL_ANALYZER = 0.05f;
	private float INTERVAL_CHECK_TEAM_STATE = 0.1f;
	private float INTERVAL_CHECK_CONTROLLER = 0.1f;
	private float mCountAnalyzer = 0.0f;
	private float mCountTeamState = 0.0f;
	private float mCountCheckController = 0.0f;

	/// <summary>
	/// Air-ball flags written by CheckControllerActionForAirBall for other code to read.
	/// </summary>
	public bool mAvailableToSwitchOnActionAirBall;
	public bool mMakeActionForAirBall;

	/// <summary>
	/// Marking is reassigned at most once per this many seconds of accumulated defense time.
	/// </summary>
	private float TIME_INTERVAL_CHECK_MARKING = 1.0f;
	private float mCountTimeManMaking = 0.0f;

	public PlayerMatchInfo GetPlayerMatchInfo(int playerId)
	{
		return mMatchAnalyzer.GetPlayerMatchInfo(playerId);
	}

	/// <summary>
	/// Classifies each mate by formation position (mFieldPosition) through mTeamFieldRange, not by
	/// where it currently stands. GetListMateInFieldRange uses the current x instead.
	/// </summary>
	public List<GameObject> GetListMateByRangePosition(int fieldRangeType)
	{
		List<GameObject> lst = new List<GameObject>();
		List<PlayerWrapper> lstWp = GetListWrapperPlayerMate();
		foreach (PlayerWrapper pw in lstWp) {
			PlayerScript ps = pw.mPs;
			FieldRange fr = mTeamFieldRange.GetFieldRangeFromFieldPostion(ps.mFieldPosition);
			if (fr.mFieldType == fieldRangeType) {
				lst.Add(pw.mGoPlayer);
			}
		}
		return lst;
	}

	/// <summary>
	/// Mates whose formation position equals fieldPostion, in side-list order. Callers take element
	/// 0 as the one to use.
	/// </summary>
	public List<GameObject> GetListMateByFieldPosition(FieldPosition fieldPostion)
	{
		List<GameObject> lst = new List<GameObject>();
		List<PlayerWrapper> lstWp = GetListWrapperPlayerMate();
		foreach (PlayerWrapper pw in lstWp) {
			PlayerScript ps = pw.mPs;
			if (ps.mFieldPosition == fieldPostion) {
				lst.Add(pw.mGoPlayer);
			}
		}
		return lst;
	}
	
	public List<PlayerWrapper> GetListOpponentByFieldPosition(FieldPosition fieldPostion)
	{
		List<PlayerWrapper> lst = new List<PlayerWrapper>();
		List<PlayerWrapper> lstWp = GetListWrapperPlayerOpponent();
		foreach (PlayerWrapper pw in lstWp) {
			PlayerScript ps = pw.mPs;
			if (ps.mFieldPosition == fieldPostion) {
				lst.Add(pw);
			}
		}
		return lst;
	}

	/// <summary>
	/// Mates whose current x falls in the given range, skipping the player with excludePlayerId.
	/// </summary>
	public List<GameObject> GetListMateInFieldRange(int fieldRangeType, int excludePlayerId = -1)
	{
		List<GameObject> lst = new List<GameObject>();
		List<PlayerWrapper> lstWp = GetListWrapperPlayerMate();
		foreach (PlayerWrapper pw in lstWp) {
			PlayerScript ps = pw.mPs;
			if (ps.mPlayerId == excludePlayerId) {
				continue;
			}
			Vector2 vPlayer = ps.GetCurrentPosition();
			FieldRange fr = mTeamFieldRange.GetFieldRangeFromXPos(vPlayer.x);
			if (fr.mFieldType == fieldRangeType) {
				lst.Add(pw.mGoPlayer);
			}
		}
		return lst;
	}

	/// <summary>
	/// Among mates in the range whose Utils.CalculateInBoxAttackMethod is DIRECT_SHOT, returns the
	/// one with the greatest x for side A or the least x for side B. The search starts from -1000
	/// or 1000. Returns null when no mate qualifies.
	/// </summary>
	public GameObject GetPlayerNearestOpponentGoalInFieldRange(int fieldRangeType, int excludePlayerId = -1)
	{
		List<GameObject> lst = GetListMateInFieldRange(fieldRangeType, excludePlayerId);
		if (lst.Count == 0) {
			return null;
		}
		float x = 0.0f;
		if (mSide == GameSide.A) {
			x = -1000.0f;
		} else {
			x = 1000.0f;
		}
		GameObject goFinal = null;
		foreach (GameObject go in lst) {
			PlayerScript ps = go.GetComponent<PlayerScript>();
			FieldPlayerAI fpai = go.GetComponent<FieldPlayerAI>();
			Vector2 vPos = ps.GetCurrentPosition();
			InBoxAttack ibam = Utils.CalculateInBoxAttackMethod(ps);
			if (ibam != InBoxAttack.DIRECT_SHOT) {
				continue;
			}
			if (mSide == GameSide.A) {
				if (vPos.x > x) {
					goFinal = go;
					x = vPos.x;
				}
			} else {
				if (vPos.x < x) {
					goFinal = go;
					x = vPos.x;
				}
			}
		}
		return goFinal;
	}

}
