/*
 * Runs one outfield player as a state machine. The entry methods (Wait, ChaseBall, ControlBall,
 * MakeBallContact, the MakeBof* restarts and the celebrations) set mState and their own timers,
 * sub-states and one-shot flags. Update gathers elapsed time into BigUpdate, which then calls the
 * Update* method for the current state. A ball holder uses a ControllerAction and an InBoxAction
 * to choose between running on, dribbling, dashing, passing and shooting, scoring mates with data
 * from TeamAI and PlayerMatchInfo. A player without the ball moves its wait point by comparing the
 * ball's zone with its role zone, using field distances that InitAi scales, so InitAi must run
 * before positioning means anything. While an ability in mAbility runs it owns the player, and
 * many moves and transitions are sent to a MatchNetworkProcessor when one exists.
 */
using UnityEngine;
using System.Collections.Generic;
using weldarel;

public class FieldPlayerAI : MonoBehaviour
{
    /// <summary>
    /// State ids kept in mState and matched by value in BigUpdate's switch. Other players' AIs also
    /// read mState; SmartTackleBall and the tackle methods compare an opponent's state with
    /// STATE_CONTROLLING. The values 81 to 83 and 141 are variants grouped with related states;
    /// each id only has to be distinct from the others.
    /// </summary>
    public const int STATE_IDLE = 1;
    public const int STATE_WAIT = 2;
    public const int STATE_CONTROLLING = 3;
    public const int STATE_CHASE_BALL = 4;
    public const int STATE_RUN_FOR_ATTACK = 5;
    public const int STATE_TACKLE_OPPONENT = 6;
    public const int STATE_MAKE_BALL_CONTACT = 7;
    public const int STATE_STAY_STILL = 8;
    public const int STATE_RUN_FORWARD = 81;
    public const int STATE_MAN_MARKING = 82;

    /// <summary>
    /// Used while the player runs forward after a 1-2 pass; set by SetRunFor12Pass and left on
    /// timeout, on loss of possession, or near the opponent goal.
    /// </summary>
    public const int STATE_RUN_12 = 83;


    /// <summary>
    /// Restart and celebration states. Each one tracks its progress in mSubStateBof using the
    /// sub-state constant groups declared further down, and those groups only mean something
    /// together with the matching state.
    /// </summary>
    public const int STATE_KICK_OFF_PASS = 9;
    public const int STATE_KICK_OFF_RECEIVE = 10;
    public const int STATE_CORNER_KICK_PASS = 11;
    public const int STATE_THROW_IN_PASS = 12;
    public const int STATE_THROW_IN_RECEIVE = 13;
    public const int STATE_CRAZY_CHEERING = 14;
    public const int STATE_CHEERING = 141;
    public const int STATE_CRYING = 15;
    public const int STATE_WALK_OUT = 16;


    // TEST PARAM
    private const int PlayerIdDebug = 99;
    /// <summary>
    /// Other players read this player's mImmuneSlide before sliding or shoulder-pushing, so this
    /// value is the protected window after every gain of possession that goes through ControlBall,
    /// including pickups in CheckCatchLowStopBall and at restarts.
    /// </summary>
    private const float TIME_IMMUNE_SLIDE = 0.5f;
    /// <summary>
    /// In view the threshold is so small that BigUpdate effectively runs every frame; out of view
    /// it runs at most about five times a second.
    /// </summary>
    private const float INTERVAL_BIG_UPDATE = 0.001f;
    /// <summary>
    /// Also reused as the resend interval for network position updates and as the upper bound of
    /// the randomised position-check intervals.
    /// </summary>
    private const float INTERVAL_BIG_UPDATE_OUT_VIEW = 0.2f;
    /// <summary>
    /// Wing y lines set 1.5 units inside the top and bottom field edges by InitAi. Only
    /// FindPositionAttackForAMF reads them, to send the player named by the team tactic out wide.
    /// </summary>
    private float yTopWing;
    private float yBottomWing;
    /// <summary>
    /// The current ball contact plan stored by MakeBallContact. UpdateMakeBallContact moves its
    /// playerSubState forward, and BigUpdate copies that sub-state into subContactState every tick.
    /// Nothing clears the field when the state changes, so subContactState keeps showing the last
    /// plan's value.
    /// </summary>
    private CatchBallInfo mCatchBallInfo;
    private BallOutFieldStatus mBallOutFieldStt;

    /// <summary>
    /// Set in Start from the same GameObject. Almost every method dereferences it, so the public
    /// entry points need Start to have run first.
    /// </summary>
    [HideInInspector]
    public PlayerScript mPs;
    /// <summary>
    /// Assigned by InitAi. BigUpdate returns early while it is null, so the AI does nothing between
    /// Start and InitAi apart from the state Start sets.
    /// </summary>
    public TeamAI mTeamAi;

    public TeamFieldRange mTeamFieldRange;

    /// <summary>
    /// The running ability, if any. While its mDone is false BigUpdate hands it the whole tick and
    /// skips state updates. Only the four status effects (burn, injury, creep, stun) refuse to
    /// replace a running ability. Slides, the dribble abilities, the jump dodge and the shoulder
    /// push overwrite whatever is there.
    /// </summary>
    public BaseAbility mAbility;
    // State control
    private ControllerAction mControllerAction = new ControllerAction();
    /// <summary>
    /// The plan for the final attacking third. FindInBoxAttackWay chooses it and ProcessInBoxAction
    /// carries it out. ControlBall resets it together with mControllerAction, so each new
    /// possession starts without a plan.
    /// </summary>
    private InBoxAction mInBoxAction = new InBoxAction();    

    /// <summary>
    /// A copy of mInBoxAction.mAction, refreshed every BigUpdate, or -1 when there is no
    /// InBoxAction. Like teamState, teamBofState and subContactState it is written here and not
    /// read by this class.
    /// </summary>
    public int inboxActionId = -1;

    /// <summary>
    /// Current state id. Other scripts read it and the entry methods write it. Assigning it
    /// directly skips the setup those methods do, such as resetting timers and sub-states and
    /// sending network messages.
    /// </summary>
    public int mState = STATE_IDLE;

    // Slide
    private bool mImmuneSlide = true;
    private float mCountTimeImmuneSlide;

    private string mObjName = string.Empty;

    /// <summary>
    /// Home position from SetInitPoint. Most positioning methods take their y from it, so players
    /// move mainly along x and keep to their home line.
    /// </summary>
    [HideInInspector]
    public Vector2 mPointInit = Vector2.zero;
    [HideInInspector]
    public Vector2 mPointTactic = Vector2.zero;
    [HideInInspector]
    public bool mTacklePressing = false;
    /// <summary>
    /// When true, Update returns at once and Start sets no initial state, so something outside this
    /// AI has to drive the player.
    /// </summary>
    public bool mDisableAiForMultiPlayer;

    /// <summary>
    /// These distances are placeholders until InitAi rescales them from the field size; calling the
    /// search methods before InitAi uses these defaults.
    /// </summary>
    private float DISTANCE_WAIT_ALLOW = 1f;
    private float DISTANCE_OPTIMAL_SUPPORT = 1f;
    private float DISTANCE_OPTIMAL_SUPPORT_IN_OPPONENT_BOX = 0.5f;
    private float DISTANCE_OPTIMAL_LONG_PASS = 1f;
    private float DISTANCE_OPTIMAL_TEAM_LINE = 1f;
    private float DISTANCE_TOO_CLOSE_FOR_PASS = 1f;
    private float DISTANCE_TOO_FAR_FOR_PASS = 1f;
    private float DISTANCE_TOO_FAR_FOR_PASS_12 = 1f;
    /// <summary>
    /// Ball distance threshold read by CheckIdleAndWait. Both of that method's attack branches call
    /// the same routine, so the threshold does not change the result there.
    /// </summary>
    private float DISTANCE_NEED_SUPPORT = 1f;
    private float DISTANCE_NEED_DEFENSE = 1f;
    private float DISTANCE_Y_TOO_FAR_FOR_PASS = 1f;
    private float RANGE_NEED_SUPPORT = 1f;
    private float DISTANCE_SMALL = 0.5f;
    /// <summary>
    /// Support points whose y is more than this far from mPointTactic lose 2 in
    /// FindPositionSupport, which keeps supporters near their tactical lane.
    /// </summary>
    private float DISTANCE_Y_OFF_MAX = 2f;
    private float DISTANCE_MIN_TO_MATE = 2f;
    private float DISTANCE_MIN_TO_MATE_IN_OPPONENT_BOX = 1f;

    /// <summary>
    /// InitAi does not rescale this distance, unlike those above. It limits both starting a
    /// shoulder push in the two tackle methods and playing the pushed reaction in BeShoulderPush.
    /// </summary>
    private float DISTANCE_ALLOW_PUSHED_SHOULDER = 0.845f;

    private Vector2 mPointStayStill = Vector2.zero;
    private Vector2 mPointWait = Vector2.zero;
    /// <summary>
    /// The point UpdateWait actually walks to. Wait derives it from mPointWait, either clamped for
    /// offside or chosen at random near it, and then shifts it by vOffsetAvoidBlink.
    /// </summary>
    private Vector2 mPointWalkOnWait = Vector2.zero;
    private Vector2 mPointMarking = Vector2.zero;
    private Vector2 mPointCrazy = Vector2.zero;
    private Vector2 mPointCheer = Vector2.zero;
    
    private Vector2 mPointRunForAttack = Vector2.zero;

    /// <summary>
    /// Idle length set by Idle. UpdateIdle calls Wait() once mCountIdleTime passes it.
    /// </summary>
    private float mTimeIdle = 0.1f;

    private float mCountIdleTime = 0f;

    // Shoulder push control
    private bool mShoulderPushAvailable = false;
    /// <summary>
    /// mShoulderPushAvailable starts false and mCountShoulderPush starts at 0. A player therefore
    /// cannot shoulder-push until 2 s of BigUpdate time have passed, and again only 2 s after each
    /// push, because ShoulderPush restarts the count.
    /// </summary>
    private float TIME_SHOULDER_PUSH_COOL_DOWN = 2f;
    private float mCountShoulderPush;

    /// <summary>
    /// Replaced in Start by a random value of 0.05 to 0.1 with a sign that depends on the side; the
    /// value here is only the default before Start.
    /// </summary>
    private float offsetAvoidBlink = 0.05f;
    
    // Attack tactic
    [HideInInspector]
    public Vector2 vOffsetAvoidBlink = Vector2.zero;
    /// <summary>
    /// True while BigUpdate is running an ability. IsOnActionState reads it, and so do the tackle
    /// methods, which will not shoulder-push a player while it is set.
    /// </summary>
    public bool mOnPerformAbility;
    /// <summary>
    /// STAY_STILL_ALWAYS makes BigUpdate return before any processing. STAY_STILL_CONTROLLING_BALL
    /// makes a ball holder only check that it still has the ball, and makes every shoulder push
    /// against it succeed in BeShoulderPush.
    /// </summary>
    public AiStyle mAiStyle;
    public int mOpponentMarking = -1;
    public int mAbilityState = -1;
    public int teamState = -1;
    public int teamBofState = -1;
    public int subContactState = -1;
    private int lastPrintState = -1;
    /// <summary>
    /// The last ball target judged by CheckShootBall, compared with Vector2 equality. A new kick to
    /// the same target is not judged again until the target changes.
    /// </summary>
    private Vector2 mLastPointCheckShootBall = Vector2.zero;
    private Vector2 mLastPointToAirBall = Vector2.zero;
    
    // Delay
    private float mCountTimeCheckPossitionAttack = 10f;
    /// <summary>
    /// The counter above starts at 10, so the first attack position check runs on the first call.
    /// After each check this interval is drawn again at random between 0.1 and 0.2 s. The defense
    /// pair below works the same way.
    /// </summary>
    private float INTERVAL_CHECK_POSITION_ATTACK = 0.2f;
    private float mCountTimeCheckPossitionDefense = 10f;
    private float INTERVAL_CHECK_POSITION_DEFENSE = 0.1f;
    private float mCountTimeRun12;

    private float mCountTimeSendManMarking;

    /// <summary>
    /// Starting at -99 makes Time.time minus this value exceed 2 s straight away, so the first
    /// man-marking send happens at once. mLastTimeSendRunFwd uses the same start.
    /// </summary>
    private float mLastTimeSendManMarking = -99f;

    /// <summary>
    /// Counts time toward the 0.1 s recheck of whether this player is still the team's nearest to
    /// the ball. The single-player and multiplayer chase updates share it.
    /// </summary>
    private float mCountCheckChaseBall;
    private float mIntervalCheckChaseBall = 0.1f;
    private float mCountTimeSendChaseBall;
    /// <summary>
    /// Starts at 0, so at match start more than 2 s have seldom passed; ChaseBall sets
    /// mCountTimeSendChaseBall to 99 instead, which makes the first multiplayer send happen at
    /// once.
    /// </summary>
    private float mLastTimeSendChaseBall;
    /// <summary>
    /// One-shot flag: the run target of a contact plan is sent on the plan's first update, and
    /// MakeBallContact clears the flag for every new plan.
    /// </summary>
    private bool mSendMakeBallContactRunTo = false;

    private float mCountTimeSendUnderControl;
    private float mLastSendAngleController;
    private float mLastTimeSendRunByController;

    // Cancel ability
    private bool mMarkCancelAbility = false;
    /// <summary>
    /// Set by MarkCancelAbility. When the delayed cancel fires, true makes the player fall backward
    /// and false forces the idle animation.
    /// </summary>
    private bool mFallAfterAbility = false;
    private float mCountDelayCancelAbiltiy = 0f;

    private float mTimeDelayCancelAbility = 1f;

    private float mLastTimeSendRunFwd = -99f;
    private float mCountTimeSendRunFwd;
    /// <summary>
    /// Refreshed from the team at most every 0.5 s by CheckListMateRunFor12Pass while this player
    /// has the ball. It stays null until the first refresh, and ProcessPassToRun12Player and
    /// FindAttackTacticInRangeAMF both check for that.
    /// </summary>
    private List<PlayerWrapper> mLstMateRun12;
    private float mCountCheckMateRun12;

    private float mCountTimeSendRunForAttack;
    private float mLastTimeSendRunForAttack;
    /// <summary>
    /// Sub-state for the restart and celebration states. What a value means depends on mState,
    /// because the constant groups overlap: 1 is KICK_OFF_PASS_RUN_TO_BALL,
    /// THROW_IN_PASS_RUN_TO_BALL, CORNER_KICK_WAIT_START, CRAZY_RUN_TO_POS and CHEERING_RUN_TO_POS.
    /// The value 99 matches no case and stops the routine.
    /// </summary>
    private int mSubStateBof = -1;

    private float mCountTimeBof;
    /// <summary>
    /// Last ball target checked for an interception in CheckCatchLowStopBall. A short flight from
    /// an opponent is judged once per target.
    /// </summary>
    private Vector2 mLastBallPointToCheckInterupt = Vector2.zero;
    private Vector2 mPointCrazyLeft;
    private Vector2 mPointCrazyRight;
    private bool mSendRunToCheering = false;    
    private float mCountTimeKickOffRunBack;
    /// <summary>
    /// Sub-states of STATE_CRAZY_CHEERING. After the first arrival UpdateCrazyCheering moves
    /// between LEFT and RIGHT and never goes back to RUN_TO_POS.
    /// </summary>
    public const int CRAZY_RUN_TO_POS = 1;
    public const int CRAZY_RUN_LEFT = 2;
    public const int CRAZY_RUN_RIGHT = 3;

    public const int CHEERING_RUN_TO_POS = 1;
    public const int CHEERING_HAPPY = 2;

    public const int KICK_OFF_PASS_RUN_TO_BALL = 1;
    public const int KICK_OFF_PASS_WAIT_TO_KICK = 2;
    public const int KICK_OFF_RECEIVE_RUN_TO_POS = 3;
    public const int KICK_OFF_RECEIVE_WAIT = 4;
    public const int KICK_OFF_RECEIVE_RUN_BACK = 5;

    public const int THROW_IN_PASS_RUN_TO_BALL = 1;
    public const int THROW_IN_PASS_WAIT_TO_KICK = 2;
    public const int THROW_IN_RECEIVE_WAIT_1 = 3;
    public const int THROW_IN_RECEIVE_WAIT_2 = 4;

    public const int CORNER_KICK_WAIT_START = 1;
    public const int CORNER_KICK_RUN_TO_BALL = 2;
    public const int CORNER_KICK_WAIT_TO_KICK = 3;
    public const int CORNER_KICK_WAIT_TO_CONTROLLER = 4;

    /// <summary>
    /// One-shot flags so each restart phase sends its network message only once. The MakeBof* entry
    /// methods clear the flag that their restart uses.
    /// </summary>
    private bool mSendKickOffPassTryCatchBall = false;
    private bool mSendRunKickOffReceive = false;
    private bool mSendThrowInPassTryCatchBall = false;
    private bool mSendCornerMakePassTryCatchBall = false;
    /// <summary>
    /// Size of the walk-point cache, copied in every BigUpdate; not read by this class.
    /// </summary>
    public int mNumWaitDataCache;

    void Start()
    {
        // Cached once; nothing in this class reads mObjName afterwards.
        mObjName = gameObject.name;
        // Start expects a PlayerScript on the same GameObject, and nearly every method depends on
        // it.
        mPs = GetComponent<PlayerScript>();
        // Side A gets a positive offset and side B a negative one, so players of the two teams
        // chasing the same point do not end up on exactly the same spot.
        if (mPs.mSide == GameSide.A)
        {
            offsetAvoidBlink = Random.Range(0.05f, 0.1f);
        }
        else
        {
            offsetAvoidBlink = Random.Range(-0.1f, -0.05f);
        }
		// Both components get the same value, so the offset shifts target points diagonally by
		// 0.05 to 0.1 units on each axis, toward +x,+y for side A and toward -x,-y for side B.
		vOffsetAvoidBlink = new Vector2(offsetAvoidBlink, offsetAvoidBlink);
        if (!mDisableAiForMultiPlayer)
        {
            // Default State
            MatchSceneScript ms = MatchSceneScript.Instance;
            // A missing scene instance falls through to the else branch, so without a scene the
            // player is sent to Wait as in any normal mode.
            if (ms != null && ms.mGameMode == GameMode.MODE_TUTORIAL)
            {
                StayStill(transform.localPosition);
            }
            else
			{
                // Outside training every player starts by waiting at its spawn point; in training
                // it holds position.
                Wait(transform.localPosition);
            }
        }
    }

	/// <summary>
	/// Resets the home, tactic and wait points together. A later Wait() without arguments therefore
	/// sends the player back to this home point.
	/// </summary>
	public void SetInitPoint(Vector2 pointInit)
	{
        mPointInit = pointInit;
        mPointTactic = mPointInit;
        mPointWait = mPointInit;
    }
	
	public void InitAi(Waypoints wp, TeamAI teamAi)
	{
        mTeamAi = teamAi;
        mTeamFieldRange = mTeamAi.mTeamFieldRange;
        yTopWing = wp.pointFieldTopLeft.y - 1.5f;
        yBottomWing = wp.pointFieldBottomLeft.y + 1.5f;
        this.DISTANCE_WAIT_ALLOW = wp.mFieldWidth / 10f;
        this.DISTANCE_OPTIMAL_SUPPORT = wp.mFieldWidth / 4f;
        // Two thirds of the normal support distance, so supporters stand closer inside the
        // opponent box. Example: field width 12 gives 3 normally and 2 in the box.
        this.DISTANCE_OPTIMAL_SUPPORT_IN_OPPONENT_BOX = DISTANCE_OPTIMAL_SUPPORT / 3f * 2f;
        this.DISTANCE_OPTIMAL_LONG_PASS = wp.mFieldWidth / 2f;
        this.DISTANCE_TOO_CLOSE_FOR_PASS = wp.mFieldWidth / 8f;
        this.RANGE_NEED_SUPPORT = wp.mFieldLength / 3f;
        this.DISTANCE_OPTIMAL_TEAM_LINE = wp.mFieldLength / 6f;
        this.DISTANCE_NEED_SUPPORT = wp.mFieldWidth / 5f;
        // Zero, so any comparison against DISTANCE_NEED_DEFENSE never reports a need to defend.
        this.DISTANCE_NEED_DEFENSE = 0;

        this.DISTANCE_SMALL = wp.mFieldWidth / 11f;
		PlayerControllerScript ctrScript = GetComponent<PlayerControllerScript>();
        // Shared with the controller script so both components use the same "close enough to walk"
        // radius.
        ctrScript.DISTANCE_SMALL = this.DISTANCE_SMALL;
        // Continuing the width-12 example: Y off max 3, min to mate 4 (about 2.67 in the opponent
        // box), too far for pass 8, too far for a 1-2 pass 6 and Y too far 6.
        this.DISTANCE_Y_OFF_MAX = wp.mFieldWidth / 4f;
        this.DISTANCE_MIN_TO_MATE = wp.mFieldWidth / 3f;
        this.DISTANCE_MIN_TO_MATE_IN_OPPONENT_BOX = DISTANCE_MIN_TO_MATE / 3f * 2f;
        this.DISTANCE_TOO_FAR_FOR_PASS = wp.mFieldWidth / 3f * 2f;
        this.DISTANCE_TOO_FAR_FOR_PASS_12 = wp.mFieldWidth / 2f;
        this.DISTANCE_Y_TOO_FAR_FOR_PASS = wp.mFieldWidth / 2f;
    }	

	/// <summary>
	/// True while an ability runs or a contact plan is active. Many decision methods return early
	/// when it is true, and both pass searches score a mate in this state at -9999 so it is not
	/// chosen.
	/// </summary>
	public bool IsOnActionState()
	{
        if (mOnPerformAbility)
        {
            return true;
        }
        return mState == STATE_MAKE_BALL_CONTACT;
    }

	/// <summary>
	/// Switches to STATE_IDLE for duration seconds, after which UpdateIdle calls Wait(). Unlike
	/// Wait, it starts the idle animation at once and sends a PlayerIdle message with the current
	/// position.
	/// </summary>
	public void Idle(float duration)
	{
        mState = STATE_IDLE;
        
        mPs.AniIdle();
        this.mTimeIdle = duration;
        mCountIdleTime = 0f;

        // Both the scene singleton and its network processor are checked, so the call also works
        // with no scene and with no network.
        if (MatchSceneScript.Instance != null)
        {
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.PlayerIdle(mPs.mPlayerId, mPs.GetCurrentPosition());
            }
        }
    }

    /// <summary>
    /// Works out the marking point once, from the opponent's position at the time of the call.
    /// UpdateManMarking runs to this fixed point and does not follow the opponent later. Example:
    /// side A and a roll of 1.0 give an x offset of -1.3; a ball below the opponent gives a y
    /// offset of -1.3.
    /// </summary>
    public void ManMarking(int oppId)
    {
        mState = STATE_MAN_MARKING;
        this.mOpponentMarking = oppId;
        GameObject goOpp = mTeamAi.GetPlayer(mOpponentMarking);
        PlayerScript psOpp = goOpp.GetComponent<PlayerScript>();
        Vector2 posOpp = psOpp.GetCurrentPosition();
        // Marking offset is about 1.04 to 1.43 units, randomised so markers do not line up. Side A
        // stands on the negative-x side of the opponent.
        float xDistance = 1.3f * Random.Range(0.8f, 1.1f);
        if (mPs.mSide == GameSide.A)
        {
            xDistance *= -1;
        }
        float yDistance = 1.3f * Random.Range(0.8f, 1.1f);
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        // Stay on the ball's side of the opponent vertically.
        if (bs.GetBallPosition().y < posOpp.y)
        {
            yDistance *= -1;
        }
        this.mPointMarking = posOpp + new Vector2(xDistance, yDistance);        
    }

    /// <summary>
    /// Only sets the state. UpdateRunForward keeps the player running forward and drops it to Idle
    /// when no mate has the ball or the controller's pass gauge is off.
    /// </summary>
    public void SetRunForward()
    {
        mState = STATE_RUN_FORWARD;
    }

    /// <summary>
    /// Restarts the 5 s limit that UpdateRun12 checks; the run can also end sooner for the other
    /// reasons listed there.
    /// </summary>
    public void SetRunFor12Pass()
    {
        mState = STATE_RUN_12;
        mCountTimeRun12 = 0f;
    }

    /// <summary>
    /// Holds the current position; the point is sent as an ordinary run-to-position message.
    /// </summary>
    public void StayStill()
    {
        mState = STATE_STAY_STILL;
        this.mPointStayStill = mPs.GetCurrentPosition();
        if (MatchSceneScript.Instance != null)
        {
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.PlayerRunToPosition(mPs.mPlayerId, mPointStayStill);
            }            
        }
    }
	
	/// <summary>
	/// Same as StayStill() but with an explicit point; Start uses it in tutorial mode with the
	/// spawn position.
	/// </summary>
	public void StayStill(Vector2 point)
	{
        mState = STATE_STAY_STILL;
        this.mPointStayStill = point;
        if (MatchSceneScript.Instance != null)
        {
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.PlayerRunToPosition(mPs.mPlayerId, mPointStayStill);
            }
        }
    }

	/// <summary>
	/// The only way into STATE_WAIT, and the one that every Find* positioning method and most
	/// give-up paths use. It stores the new wait point, works out the walk point and sends it.
	/// </summary>
	public void Wait(Vector2 waitPoint)
	{
		mState = STATE_WAIT;
        this.mPointWait = waitPoint;
        MatchNetworkProcessor mnp = null;
        if (MatchSceneScript.Instance != null)
        {
            mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
        }
        // Out-of-view players walk straight to the wait point, clamped to the lowest opponent's x
        // so they never wait offside; in-view players pick a varied walk point instead.
        if (mPs.mIsOutView)
        {
            bool isOffSide = IsPointOffside(waitPoint);
            if (isOffSide)
            {
                waitPoint = new Vector2(mTeamAi.mPosLowestOpponent.x, waitPoint.y);
            }
            mPointWalkOnWait = waitPoint;
            if (mnp != null)
            {
                mnp.PlayerWaitRunToPosition(mPs.mPlayerId, mPointWalkOnWait);
            }
        }
        else
        {            
            // FindRandomWaitWalkPoint reads mPointWait, which was set a few lines above, so the
            // walk point is picked around the new wait point and not the old one.
            mPointWalkOnWait = FindRandomWaitWalkPoint();
            if (mnp != null)
            {
                mnp.PlayerWaitRunToPosition(mPs.mPlayerId, mPointWalkOnWait);
            }
        }
		// The offset is added after the network message, so the sent point and the locally walked
		// point differ by vOffsetAvoidBlink.
		mPointWalkOnWait += vOffsetAvoidBlink;
    }

	/// <summary>
	/// Makes the player fall with FallStyle.NONE and returns the style that PlayerScript chose.
	/// CheckShootBall uses the result to pick which fall animation to send to the network.
	/// </summary>
	public FallStyle ForceFall()
	{        
        return mPs.FallOff(FallStyle.NONE);
    }

    /// <summary>
    /// Goes back into waiting at the last wait point. The walk point is worked out again on each
    /// call; for in-view players it usually comes from the cache.
    /// </summary>
    public void Wait()
    {
        Wait(mPointWait);
    }

    /// <summary>
    /// Calling again while already chasing changes nothing, so the running reaction delay and send
    /// timer carry on.
    /// </summary>
    public void ChaseBall()
    {
        if (mState != STATE_CHASE_BALL)
        {
            mState = STATE_CHASE_BALL;
            // Large start value forces the first network send on the next tick.
            mCountTimeSendChaseBall = 99;
            BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();            
            BasePlayerScript playerLastTouch = MatchSceneScript.Instance.mPlayerLastTouchBall;
            // No reaction delay when chasing our own pass, when this team is human-controlled, or
            // when the ball is on the ground.
            if (playerLastTouch == null || playerLastTouch.mSide == mPs.mSide || mTeamAi.mUnderControl || !bs.onAir)
            {
                mDurationDelayChaseBall = 0f;
            }
            else
            {
                float minDelay = 0f;
                float maxDelay = 0.6f;
                // High passes and high shots use half the delay range, 0 to 0.3 s instead of 0 to
                // 0.6 s.
                if (bs.mTypePass == BallScript.TYPE_PASS_HIGH || bs.mTypePass == BallScript.TYPE_HIGH_SHOOT)
                {
                    minDelay = 0f;
                    maxDelay = 0.3f;
                }
                // Delay scales inversely with the overall rating. Example: rating 0.5 and max 0.6
                // gives 0.3 s; a rating of 1 gives no delay. A rating above 1 would make it
                // negative, which means no delay.
                mDurationDelayChaseBall = minDelay + (1 - mPs.mStatsPointOverall) * (maxDelay - minDelay);
            }
            // UpdateChaseBall counts this up; the multiplayer chase update ignores the delay
            // altogether.
            mCountDelayChaseBall = 0f;
        }
    }

    /// <summary>
    /// Reaction delay set in ChaseBall and its counter. They are declared here, next to the method
    /// that sets them, and read only by UpdateChaseBall.
    /// </summary>
    private float mDurationDelayChaseBall;
    private float mCountDelayChaseBall;

	/// <summary>
	/// Entering is idempotent. Each tick UpdateTackleOpponent chooses between the ahead and behind
	/// approach.
	/// </summary>
	public void TackleOpponent()
	{
		if (mState != STATE_TACKLE_OPPONENT)
		{
            mState = STATE_TACKLE_OPPONENT;
        }
    }

    /// <summary>
    /// Throw-in taker: first runs onto the ball using TryHoldTheBall, then waits 3 s and throws to
    /// the receiver named in the restart status.
    /// </summary>
    public void MakeBofThrowInPass()
    {
        mState = STATE_THROW_IN_PASS;
        mSubStateBof = THROW_IN_PASS_RUN_TO_BALL;
        mCountTimeBof = 0f;
        mSendThrowInPassTryCatchBall = false;
    }

    /// <summary>
    /// Throw-in receiver: waits until the taker holds the ball, then until the taker releases it,
    /// then runs to collect it.
    /// </summary>
    public void MakeBofThrowInReceive()
    {
        mState = STATE_THROW_IN_RECEIVE;
        mSubStateBof = THROW_IN_RECEIVE_WAIT_1;
        mCountTimeBof = 0f;        
    }

    /// <summary>
    /// Kick-off taker: runs to the ball, waits 2 s, then passes to the receiver named in the
    /// restart status.
    /// </summary>
    public void MakeBofKickOffPass()
    {
        mState = STATE_KICK_OFF_PASS;
        mSubStateBof = KICK_OFF_PASS_RUN_TO_BALL;
        mCountTimeBof = 0f;
        mSendKickOffPassTryCatchBall = false;
    }

    /// <summary>
    /// Kick-off receiver: stands 2 units below the ball, then collects the kicker's pass.
    /// </summary>
    public void MakeBofKickOffReceive()
    {
        mState = STATE_KICK_OFF_RECEIVE;
        mSubStateBof = KICK_OFF_RECEIVE_RUN_TO_POS;
        mCountTimeBof = 0f;
        mSendRunKickOffReceive = false;
    }

    public void MakeBofCornerKick()
    {
        mState = STATE_CORNER_KICK_PASS;
        // Corner kicks use CORNER_KICK_* sub-states, but this starts at KICK_OFF_PASS_RUN_TO_BALL.
        // Both constants equal 1, so the first update runs CORNER_KICK_WAIT_START.
        mSubStateBof = KICK_OFF_PASS_RUN_TO_BALL;
        mCountTimeBof = 0f;
        mSendCornerMakePassTryCatchBall = false;
    }

    /// <summary>
    /// Starts a left-right run that never ends; nothing in UpdateCrazyCheering leaves the state.
    /// </summary>
    public void CrazyCheer(Vector2 pointCheer)
    {
        mState = STATE_CRAZY_CHEERING;
        mPointCrazy = pointCheer;
        mCountTimeBof = 0f;
        mSubStateBof = CRAZY_RUN_TO_POS;
    }

    /// <summary>
    /// With rndOffset the point is moved by Utils.GetRandomVector(3f, 2f), so players cheering at
    /// the same point end up apart.
    /// </summary>
    public void Cheer(Vector2 pointCheer, bool rndOffset = false)
    {
        mState = STATE_CHEERING;
        if (rndOffset)
        {
            mPointCheer = pointCheer + Utils.GetRandomVector(3f, 2f);
        }
        else
        {
            mPointCheer = pointCheer;
        }
        mCountTimeBof = 0f;
        mSubStateBof = CHEERING_RUN_TO_POS;
        mSendRunToCheering = false;
    }

    /// <summary>
    /// Changes only the state and the animation. BigUpdate has no case for STATE_CRYING, so the
    /// player does nothing else until another state is set.
    /// </summary>
    public void Cry()
    {
        mState = STATE_CRYING;
        if (mPs != null)
        {
            mPs.AniCry();
        }
    }

    /// <summary>
    /// UpdateWalkOut then walks the player toward -y with no end point.
    /// </summary>
    public void WalkOut()
    {
        mState = STATE_WALK_OUT;
    }

	/// <summary>
	/// Takes over a plan built by BallScript's Calculate* helpers or by the chase updates. The
	/// plan's playerSubState drives UpdateMakeBallContact, and the plan is dropped as soon as the
	/// ball is played to a new target.
	/// </summary>
	public void MakeBallContact(CatchBallInfo catchBallInfo)
	{
        mState = STATE_MAKE_BALL_CONTACT;
        this.mCatchBallInfo = catchBallInfo;
        this.mSendMakeBallContactRunTo = false;        
    }
    
	/// <summary>
	/// Used whenever this player gains the ball. Clearing both actions means DecideRunForward is
	/// chosen on the next UpdateControllingBall, and FindInBoxAttackWay decides again in the
	/// forward zone.
	/// </summary>
	public void ControlBall()
	{
        mState = STATE_CONTROLLING;
        mControllerAction.Reset();        
        mInBoxAction.Reset();
        mImmuneSlide = true;
        // A fresh ball holder cannot be slide-tackled or shoulder-pushed for TIME_IMMUNE_SLIDE
        // seconds; UpdateControllingBall counts this down.
        mCountTimeImmuneSlide = 0;
    }

    /// <summary>
    /// Passers call this on a mate after a through ball, giving it the through-ball point. It uses
    /// the same offside clamp as Wait, so the run target never lies past the last defender.
    /// </summary>
    public void RunForAttack(Vector2 pointAttack)
    {
        Vector2 posOpp = mTeamAi.mPosLowestOpponent;
        // An attacking run target past the last defender is pulled back to that defender's x.
        bool isOffsideSuper = IsPointOffside(pointAttack);
        if (isOffsideSuper)
        {
            pointAttack.x = posOpp.x;
        }
        mPointRunForAttack = pointAttack;
        mState = STATE_RUN_FOR_ATTACK;
    }
    

    private float countBigTime = 0;
	
	/// <summary>
	/// Example: in view, a frame's deltaTime is almost always above 0.001, so BigUpdate runs once
	/// per frame with that frame's time. Out of view at 60 fps, about 13 frames build up (just over
	/// 0.2 s) before one BigUpdate call.
	/// </summary>
	void Update()
	{
        if (mDisableAiForMultiPlayer)
        {
            return;
        }

        // Time is accumulated and handed to BigUpdate as one delta, so timers inside stay correct
        // whatever the update rate.
        countBigTime += Time.deltaTime;

        if (mPs.mIsOutView)
        {
            if (countBigTime > INTERVAL_BIG_UPDATE_OUT_VIEW)
            {
                BigUpdate(countBigTime);
                countBigTime = 0;
            }
        }
        else
        {
            if (countBigTime > INTERVAL_BIG_UPDATE)
		    {
                BigUpdate(countBigTime);
                countBigTime = 0;
            }            
        }
       	
	}

    /// <summary>
    /// The order matters. An ability comes first because it owns the player. Then come the air-ball
    /// checks, which may start a contact plan, and then the state update, which already sees a plan
    /// made in this tick.
    /// </summary>
    private void BigUpdate(float deltaTime)
    {
        if (mCatchBallInfo != null)
        {
            subContactState = mCatchBallInfo.playerSubState;
        }
        // Until InitAi assigns the team AI, the tick ends here after copying the contact
        // sub-state.
        if (mTeamAi == null)
            return;
        teamState = mTeamAi.mTeamState;
        teamBofState = mTeamAi.mSubStateProcessBof;        
        // Reads the cache size even before any walk point has been stored; the cacher is created
        // with the component.
        mNumWaitDataCache = mWaitPointCacher.GetCacheSize();

        inboxActionId = -1;
        if (mInBoxAction != null)
        {
            inboxActionId = mInBoxAction.mAction;
        }
        if (mTeamAi == null)
        {
            return;
        }

        // This style freezes the AI completely, including the shoulder push cooldown and ability
        // processing.
        if (mAiStyle == AiStyle.STAY_STILL_ALWAYS)
        {
            return;
        }
        
        if (!mShoulderPushAvailable)
        {
            mCountShoulderPush += deltaTime;
            if (mCountShoulderPush > TIME_SHOULDER_PUSH_COOL_DOWN)
            {
                mShoulderPushAvailable = true;
            }
        }
        
        if (lastPrintState != mState && mPs.mPlayerId == PlayerIdDebug)
        {
            lastPrintState = mState;
        }

		// While an ability is running it owns the player. State updates are skipped, and a marked
		// cancel ends the ability after its delay, optionally with a fall.
		if (mAbility != null && !mAbility.mDone)
		{
            mOnPerformAbility = true;
            mAbility.PerformAbility(deltaTime);
            if (mMarkCancelAbility)
            {
                mCountDelayCancelAbiltiy += deltaTime;
                if (mCountDelayCancelAbiltiy > mTimeDelayCancelAbility)
                {
                    mAbility.Done();
                    if (mFallAfterAbility)
                    {
                        mPs.FallOff(FallStyle.FALL_BACK, true);
                    }
                    else
                    {
                        // Forced, so that a clip the ability began in the last frames gives way.
                        mPs.PlayAnimation(PlayerScript.ANIMATION_IDLE);
                    }
                }
            }
            return;
		}
        // Cleared only after the ability has finished, so a cancel marked while no ability runs is
        // dropped here on the next tick.
        mMarkCancelAbility = false;
        mOnPerformAbility = false;

        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        // Air-ball reactions are worked out once per new ball target, tracked by
        // mLastPointToAirBall.
        if (bs.onAir && this.mLastPointToAirBall != bs.mPointTo)
        {
            CheckAirBall();
            this.mLastPointToAirBall = bs.mPointTo;
        }
        // CheckShootBall records the target only on paths where it reached a verdict. A busy
        // player, or a ball that is still more than 1 unit away or too high, is checked again on
        // later ticks until it is close.
        if (bs.onAir && this.mLastPointCheckShootBall != bs.mPointTo)
        {
            CheckShootBall();
        }
        // Read once per tick, so every state that gives the human focus back to AI while the ball
        // is out sees the same value.
        bool isBallOutField = MatchSceneScript.Instance.mIsBallOutField;

        switch (mState)
        {
            case STATE_RUN_12:
                UpdateRun12(deltaTime);
                break;
            case STATE_RUN_FORWARD:
                UpdateRunForward(deltaTime);
                break;
            case STATE_WALK_OUT:
                UpdateWalkOut(deltaTime);
                break;
            case STATE_STAY_STILL:
                UpdateStayStill(deltaTime);
                break;
            case STATE_MAN_MARKING:
                UpdateManMarking(deltaTime);
                break;
            case STATE_CHEERING:
                UpdateCheering(deltaTime);
                break;
            case STATE_CRAZY_CHEERING:
                UpdateCrazyCheering(deltaTime);
                break;
            case STATE_IDLE:
                // A human-focused player is driven by the controller, except while the ball is out
                // of play.
                if (!mPs.mOnFocus || isBallOutField)
                {
                    UpdateIdle(deltaTime);
                }
                else
                {
                    UpdateUnderControl(deltaTime);
                }                
                break;
            case STATE_WAIT:
                if (!mPs.mOnFocus || isBallOutField)
                {
                    UpdateWait(deltaTime);
                }
                else
                {
                    UpdateUnderControl(deltaTime);
                }
                break;
            case STATE_CHASE_BALL:
                bool isOppCtrlBall = mTeamAi.IsOpponentControlBall();
                // The focused player is steered by input only while the opponent has the ball;
                // otherwise chasing stays automatic.
                if (!mPs.mOnFocus || !isOppCtrlBall)
                {
                    // Multiplayer chasing has no reaction delay and does not register as a catch
                    // contender, and it sends its run target at most every 0.2 s.
                    if (StaticData.mMultiPlayer)
                    {
                        UpdateChaseBallMultiPlayer(deltaTime);
                    }
                    else
                    {
                        UpdateChaseBall(deltaTime);
                    }
                    
                }
                else
                {
                    UpdateUnderControl(deltaTime);
                }                
                break;
            case STATE_CONTROLLING:
                UpdateControllingBall(deltaTime);
                break;
            case STATE_RUN_FOR_ATTACK:
                UpdateRunForAttack(deltaTime);
                break;
            case STATE_TACKLE_OPPONENT:
                UpdateTackleOpponent(deltaTime);
                break;
            case STATE_MAKE_BALL_CONTACT:
                UpdateMakeBallContact(deltaTime);
                break;
            case STATE_KICK_OFF_PASS:
                UpdateMakeKickOffPass(deltaTime);
                break;
            case STATE_KICK_OFF_RECEIVE:
                UpdateMakeKickOffReceive(deltaTime);
                break;
            case STATE_CORNER_KICK_PASS:
                UpdateMakeCornerKickPass(deltaTime);
                break;
            case STATE_THROW_IN_PASS:
                UpdateMakeThrowInPass(deltaTime);
                break;
            case STATE_THROW_IN_RECEIVE:
                UpdateMakeThrowInReceive(deltaTime);
                break;
        }
        // Runs every tick whatever the state, so the knob angle stays current; abilities return
        // early above, so it is skipped while an ability runs.
        CheckControllerFocus(deltaTime);        
    }

    /// <summary>
    /// Blocks an opponent shot passing by this player. It only acts when the ball crosses this
    /// player's x, has flown at least 3.9 units, is within 1 unit and is low enough. It then knocks
    /// the ball away and falls, by chance.
    /// </summary>
    private void CheckShootBall()
    {
        if (mPs.IsOnActionAnimation() || IsOnActionState())
        {
            return;
        }
        BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
        if (!ballScript.onAir)
        {
            return;
        }
        Vector2 pointTo = ballScript.mPointTo;
        // Each ball target is judged once; every early exit below records the target so it is not
        // rechecked.
        if (pointTo == mLastPointCheckShootBall)
            return;
        BasePlayerScript playerTouchLastBall = MatchSceneScript.Instance.mPlayerLastTouchBall;
        if (playerTouchLastBall != null && playerTouchLastBall.mSide == mPs.mSide)
        {
            mLastPointCheckShootBall = pointTo;
            return;
        }
        if (ballScript.mDistanceFly < 3.9f)
        {
            mLastPointCheckShootBall = pointTo;
            return;
        }
        Vector2 curPoint = mPs.GetCurrentPosition();
        // pointFromDir and pointToDir say on which side of this player the ball starts and ends,
        // named by the direction it must travel. A ball starting at a smaller x than the player is
        // heading Right.
        GameDirection matchDir = ballScript.bezierEquation.GetDirection();
        GameDirection pointFromDir;
        if (ballScript.mPointFrom.x < curPoint.x)
        {
            pointFromDir = GameDirection.Right;
        }
        else
        {
            pointFromDir = GameDirection.Left;
        }
        GameDirection pointToDir;
        if (ballScript.mPointTo.x < curPoint.x)
        {
            pointToDir = GameDirection.Right;
        }
        else
        {
            pointToDir = GameDirection.Left;
        }
        // The ball must travel in its curve direction from one side of the player to the other; a
        // ball staying on one side cannot be blocked.
        if (pointFromDir != matchDir)
        {
            mLastPointCheckShootBall = pointTo;
            return;
        }
        if (pointFromDir == pointToDir)
        {
            mLastPointCheckShootBall = pointTo;
            return;
        }
        Vector2 posBall = ballScript.GetBallPosition();
        float distCurrBallPos = Vector2.Distance(mPs.GetCurrentPosition(), posBall);
        float distBallToGround = ballScript.mDistBallToGround;
        // Only balls lower than 1.17 units above the ground can be blocked; higher shots go over
        // the player.
        float maxHightToPass = 1.17f;
        bool isOkHeight = distBallToGround < maxHightToPass;
        if (distCurrBallPos < 1f && isOkHeight)
        {
            mLastPointCheckShootBall = pointTo;
            // With no goalkeeper mate nothing is blocked, but the target has already been
            // recorded, so the ball is not checked again.
            GkWrapper gkWrap = mTeamAi.GetWrapperGkMate();
            if (gkWrap == null)
            {
                return;
            }
            GoalKeeperAI gkAi = gkWrap.mAi;
            // The block is only considered when the pass line crosses our goal-keeper line between
            // its endpoints, or lands within 3.9 units of that crossing.
            LineEquation lineGoal = new LineEquation(gkAi.mPointGoalKeeperTop, gkAi.mPointGoalKeeperBottom);
            LineEquation linePass = ballScript.linePass;
            // The pass line is intersected with the line between the goalkeeper's top and bottom
            // points, which tells whether the shot is aimed across our goal.
            Vector2 intersectionPoint = lineGoal.GetIntersectionPoint(linePass);
            bool isPointInGoalRange = Utils.IsPointBettween2PointOfLine(intersectionPoint, ballScript.mPointFrom, ballScript.mPointTo);
            float distIntersectBallToShootBall = Vector2.Distance(intersectionPoint, ballScript.mPointTo);
            bool isBallKickedNearGoalKeeper = distIntersectBallToShootBall < 3.9f;
            if (isPointInGoalRange || isBallKickedNearGoalKeeper)
            {
                // Block chance is 20% for an effect shot and 40% otherwise; the initial 10 is
                // always overwritten.
                int percent = 10;
                if (ballScript.mOnEffect)
                {
                    percent = 20;
                }
                else
                {
                    percent = 40;
                }
                bool ok = Utils.GetAChance(percent);
                if (ok)
                {
                    FallStyle fs = ForceFall();
					MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        // The network message carries the fall animation, chosen by how the
                        // player fell.
                        int aniId = PlayerScript.ANIMATION_FALL_BACK;
                        if (fs == FallStyle.FALL_DOWN)
                        {
                            aniId = PlayerScript.ANIMATION_FALL_DOWN;
                        }
                        mnp.PlayerMakeAnimation(mPs.mPlayerId, aniId, mPs.GetCurrentPosition());
                    }                    
                    ballScript.StopFlying();
                    // Bounce force is 1.3 times 4 to 6, that is 5.2 to 7.8.
                    float force = 1.3f * Random.Range(4f, 6f);
                    GameDirection dir;
                    if (mPs.mSide == GameSide.A)
                    {
                        dir = GameDirection.Right;
                    }
                    else
                    {
                        dir = GameDirection.Left;
                    }
                    // The ball bounces toward the opponent's half: right for side A, left for side
                    // B.
                    ballScript.BallBounceByForce(gameObject, force, dir, 2f);
				}
            }
        }
    }

    /// <summary>
    /// Lets this player try a header or bicycle kick on a long air ball that stays within the
    /// forward zone or within the defensive zone, falling back to a slide shot. The team AI must
    /// accept the registration.
    /// </summary>
    private void CheckAirBall()
    {
        if (mPs.IsOnActionAnimation() || IsOnActionState())
        {
            return;
        }
        // Restart takers and receivers never contest air balls, so a long restart pass is not
        // taken over by a header plan.
        if (mState == STATE_THROW_IN_PASS ||
            mState == STATE_THROW_IN_RECEIVE ||
            mState == STATE_KICK_OFF_PASS ||
            mState == STATE_KICK_OFF_RECEIVE)
        {
            return;
        }
        BasePlayerScript playerTouchLastBall = MatchSceneScript.Instance.mPlayerLastTouchBall;
        if (playerTouchLastBall != null && playerTouchLastBall.mPlayerId == mPs.mPlayerId)
        {
            // Ignore if this player is touch the ball already
            return;
        }
        BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
        if (ballScript.mDistanceFly < 5.2f)
        {
            // Ignore if the ball is not fly from a certain distance
            return;
        }
        Vector2 pointTo = ballScript.mPointTo;
        Vector2 pointFrom = ballScript.mPointFrom;
        FieldRange fieldTo = mTeamFieldRange.GetFieldRangeFromXPos(pointTo.x);
        FieldRange fieldFrom = mTeamFieldRange.GetFieldRangeFromXPos(pointFrom.x);
        int fromFieldType = fieldFrom.mFieldType;
        int toFieldType = fieldTo.mFieldType;
        if (playerTouchLastBall != null && playerTouchLastBall.mSide == mPs.mSide)
        {
            // Never contests our own long ball landing in our defensive zone.
            if (toFieldType == FieldRange.FIELD_DEFENDER)
            {
                return;
            }
        }
        bool isFwToFw = fromFieldType == FieldRange.FIELD_FORWARD && toFieldType == FieldRange.FIELD_FORWARD;
        bool isBackToBack = fromFieldType == FieldRange.FIELD_DEFENDER && toFieldType == FieldRange.FIELD_DEFENDER;

        if (isFwToFw || isBackToBack)
        {
            CatchBallInfo catchBallInfo;
            GameDirection dirHead;
            if (mPs.mSide == GameSide.A)
            {
                dirHead = GameDirection.Right;
            }
            else
            {
                dirHead = GameDirection.Left;
            }
            // Every accepted option is added here and one of them is chosen at random below. A
            // slide shot is only tried when neither the header nor the bicycle kick was accepted.
            List<CatchBallInfo> lstInfo = new List<CatchBallInfo>();
            catchBallInfo = ballScript.CalculateHeaderInfo(mPs, dirHead, AirBallCheckType.FROM_BEGINNING);
            if (catchBallInfo != null)
            {                
                // Registering with TeamAI decides whether this player may take the air ball, and a
                // refusal drops the option. Accepted plans clear mAffectByAirCompete, so
                // UpdateMakeBallContact skips the ball's catch arbitration for them.
                bool ok = mTeamAi.RegisterForProcessAirBall(catchBallInfo);
                if (ok)
                {
                    catchBallInfo.mAffectByAirCompete = false;
                    lstInfo.Add(catchBallInfo);
                }
            }
            // Bicycle kicks are not offered for balls landing in the defensive zone.
            if (toFieldType != FieldRange.FIELD_DEFENDER)
            {
                GameDirection dirBicycle;
                if (mPs.mSide == GameSide.A)
                {
                    dirBicycle = GameDirection.Right;
                }
                else
                {
                    dirBicycle = GameDirection.Left;
                }
                catchBallInfo = ballScript.CalculateBicycleKickInfo(mPs, dirBicycle, AirBallCheckType.FROM_BEGINNING);
                if (catchBallInfo != null)
                {                                      
                    bool ok = mTeamAi.RegisterForProcessAirBall(catchBallInfo);
                    if (ok)
                    {
                        catchBallInfo.mAffectByAirCompete = false;
                        lstInfo.Add(catchBallInfo);
                    }
                }
            }
            
            if (lstInfo.Count == 0)
            {
                GameDirection dirSide;
                if (mPs.mSide == GameSide.A)
                {
                    dirSide = GameDirection.Right;
                }
                else
                {
                    dirSide = GameDirection.Left;
                }
                catchBallInfo = ballScript.CalculateSlideShotInfo(mPs, dirSide);
                if (catchBallInfo != null)
                {
                    Debug.Log("-- Find slide shot for player:" + mPs.mPlayerId);
                    bool ok = mTeamAi.RegisterForProcessAirBall(catchBallInfo);
                    if (ok)
                    {
                        catchBallInfo.mAffectByAirCompete = false;
                        MakeBallContact(catchBallInfo);
                    }
                }
            }
            else
            {
                int size = lstInfo.Count;
                // GetRandomInt is called with an upper bound of Count - 1, so it is treated as
                // inclusive here.
                int ind = Utils.GetRandomInt(0, size - 1);
                MakeBallContact(lstInfo[ind]);
            }            
        }        
    }

    /// <summary>
    /// Tick for the human-focused player. It takes over as ball holder if it already has the ball;
    /// otherwise it moves by auto-chase or by joystick, then tries to pick up a loose ball and to
    /// shoulder-push an opponent who holds it.
    /// </summary>
    private void UpdateUnderControl(float deltaTime)
    {
        if (mPs.IsOnActionAnimation() || IsOnActionState())
        {
            return;
        }
        if (mPs.IsHasBall())
        {
            ControlBall();
            return;
        }
        // Auto-chase runs at the opponent holding the ball, except a goalkeeper, and sends no
        // network message, unlike joystick movement.
        if (mPs.mAutoChase)
        {
            GameObject goOpponent = mTeamAi.GetOpponentPlayerControlBall();
            if (goOpponent != null && goOpponent.tag != "FbGoalKeeper")
            {
                PlayerScript ps = goOpponent.GetComponent<PlayerScript>();
                mPs.RunToPoint(ps.GetCurrentPosition(), deltaTime);
            }
        }
        else
        {
            mPs.RunByController(deltaTime);
            CheckSendDataRunByController(deltaTime);
        }

        SmartPossesBall();
        SmartTackleBall();
    }

    /// <summary>
    /// Picks up a loose ball when the keep-ball point is within 0.6 units and neither team controls
    /// it.
    /// </summary>
    private void SmartPossesBall()
    {
        BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();

        // A ball on a special shot cannot be picked up this way.
        if (ballScript.mOnSpecialShot)
        {
            return;
        }
        Vector2 relativePointKeepBall = mPs.GetLocalPointKeepBall();
        Vector2 posBallKeep = mPs.GetCurrentPosition() + relativePointKeepBall;
        float dist = Vector2.Distance(posBallKeep, ballScript.GetBallPosition());
        // The team AI is fetched through GetComponent on this same object, so it is the same as
        // mTeamAi.
        bool isOppHasControl = GetComponent<FieldPlayerAI>().mTeamAi.IsOpponentControlBall();
        bool isMateHasControl = GetComponent<FieldPlayerAI>().mTeamAi.IsMateControllBall();
        // Both teams must be without control and the ball must be keepable. Example: a keep point
        // 0.5 units from a free rolling ball is picked up; at 0.6 it is not.
        if (dist < 0.6f && ballScript.mIsKeepable && !isOppHasControl && !isMateHasControl)
        {
            ballScript.StopFlying();
            mPs.PossesBall();
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.BallBePossessed(mPs.mPlayerId);
            }
        }
    }

    /// <summary>
    /// Shoulder push made by the controlled player on a field opponent who holds the ball.
    /// Goalkeepers, identified by their tag, are never pushed.
    /// </summary>
    private void SmartTackleBall()
    {
        GameObject goOpp = mTeamAi.GetOpponentPlayerControlBall();
        if (goOpp == null)
        {
            return;
        }
        if (goOpp.tag == "FbGoalKeeper")
        {
            return;
        }
        PlayerScript ps = goOpp.GetComponent<PlayerScript>();
        FieldPlayerAI fpAiOpp = goOpp.GetComponent<FieldPlayerAI>();
        bool wantToFall = false;
        // An opponent holding the ball while dashing is never pushed; wantToFall only blocks the
        // push.
        if (fpAiOpp.mState == FieldPlayerAI.STATE_CONTROLLING)
        {
            if (fpAiOpp.mControllerAction.mAction == ControllerAction.ACTION_DASH)
            {
                wantToFall = true;
            }
        }
        bool isCorrectFacing = false;
        float xOpp = ps.GetCurrentPosition().x;
        float xMe = mPs.GetCurrentPosition().x;
        if (mPs.mSide == GameSide.A)
        {
            if (xMe < xOpp)
            {
                isCorrectFacing = true;
            }
        }
        else
        {
            if (xMe > xOpp)
            {
                isCorrectFacing = true;
            }
        }
		// The facing check above is overridden, so pushes are allowed from any side.
		isCorrectFacing = true;
		
        float disToCheckTackle = Vector2.Distance(ps.GetCurrentPosition(), mPs.GetCurrentPosition());
        // The push needs all of these: within 0.65 units; the opponent holds the ball, is not
        // dashing and has no slide immunity; and this player's cooldown is ready.
        if (disToCheckTackle < 0.65f && ps.IsHasBall() && !wantToFall && isCorrectFacing && !fpAiOpp.mImmuneSlide && mShoulderPushAvailable)
        {
            Debug.Log("----------- PUSH SHOULDER UNDER CONTROLL");
            ShoulderPush(goOpp);
        }
    }

	/// <summary>
	/// Faces the ball every tick while idle and, once the idle time has run out, goes back to
	/// waiting.
	/// </summary>
	public void UpdateIdle(float deltaTime)
	{
		if (!mPs.IsOnActionAnimation())
		{
			mPs.AniIdle();
		}
		mCountIdleTime += deltaTime;

        // Face to the ball
        BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();        
        Vector2 posBall = ballScript.GetBallPosition();
		bool isBallLeft = Utils.IsAtLeftSide(posBall, mPs.GetCurrentPosition());
		if (isBallLeft)
		{
			mPs.FaceLeft();
		}
		else
		{
			mPs.FaceRight();
		}

        // Example: Idle(0.1f) calls Wait() on the first tick after 0.1 s of BigUpdate time has
        // built up.
        if (mCountIdleTime > mTimeIdle)
        {
            Wait();
        }
        // Runs even after Wait() switches the state this tick, so the position search can replace
        // the wait point at once.
        CheckIdleAndWait(deltaTime);
    }


    /// <summary>
    /// Picks the positioning routine for the team's current phase, using the ball's landing point
    /// while it is in the air. A ball outside the field leaves the wait point as it is.
    /// </summary>
    private void CheckIdleAndWait(float deltaTime)
    {
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        if (!Utils.IsPointInGameField(pos))
        {
            return;
        }

        // Both attack branches do the same thing.
        if (mTeamAi.mTeamState == TeamAI.STATE_ATTACK)
        {
            float dist = Vector2.Distance(pos, mPs.GetCurrentPosition());
            FieldRange fr = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);
            FieldRange mfr = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
            // diffField is the difference between the zone-type values of the player's role zone
            // and the ball's zone, so 0 means the ball is in the player's own zone.
            float diffField = mfr.mFieldType - fr.mFieldType;
            if (dist < DISTANCE_NEED_SUPPORT && Mathf.Abs(diffField) <= 1)
            {
                FindPositionForAttack(deltaTime);
            }
            else
            {
                FindPositionForAttack(deltaTime);
            }
        }
        else if (mTeamAi.mTeamState == TeamAI.STATE_DEFENSE)
        {
            FindPositionForDefense(deltaTime);
        }
        else if (mTeamAi.mTeamState == TeamAI.STATE_WAIT_BALL_OUT_FIELD)
        {
            FindPositionForWaitBallOutField();
        }
    }

    private void FindPositionForWaitBallOutField()
    {
    }

    /// <summary>
    /// Scores every shared support point and waits at a random point among the best. It is only
    /// re-run when the current wait point falls outside 0.8 to 1.2 times the optimal support
    /// distance from the ball.
    /// </summary>
    private void FindPositionSupport(float deltaTime)
    {
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        FieldRange fr = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);

        FieldRange mfr = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        float diffField = mfr.mFieldType - fr.mFieldType;

        // Only a player whose role zone matches the ball's zone searches support points; every
        // other player falls back to the role-based attack search.
        if (diffField == 0)
        {
            bool isSupportOk = IsSupportPointOk(mPointWait, pos);
            if (!isSupportOk)
            {
                // Find new support position
                bool isNeedUpTop = this.mPointTactic.y > pos.y;
                // Example scores: a point at the optimal distance (+1), in the player's zone (+1),
                // ahead of the ball (+1), within the y limit and with no mate near it scores 3.
                // The same point on the wrong side of the ball in y scores 2.5, and with a mate
                // nearby it scores 1.5.
                float scoreNearBall = 1f;
                float scoreFarBall = -0.5f;
                float scoreSameZone = 1f;
                float scoreBestForward = 1f;
                float scoreAlongRange = -2f;
                float scoreGotMate = -1f;
                // Starting at 0 means points that score below zero never raise the threshold, so
                // the random pick uses at least 0.
                float maxScore = 0f;

                SupportPointMng supPMng = SupportPointMng.Instance;
                // Scores are written into the shared SupportPointMng list, so this must not
                // interleave with another player's scoring.
                foreach (SupportPoint sp in supPMng.mLstPoint)
                {
                    sp.mScore = 0;
                    float optDis;
                    FieldRange frSP = mTeamFieldRange.GetFieldRangeFromXPos(sp.mPoint.x);
                    if (frSP.mFieldType == FieldRange.FIELD_FORWARD)
                    {
                        optDis = DISTANCE_OPTIMAL_SUPPORT_IN_OPPONENT_BOX;
                    }
                    else
                    {
                        optDis = DISTANCE_OPTIMAL_SUPPORT;
                    }
                    float disBall = Vector2.Distance(sp.mPoint, pos);
                    if (Utils.IsValueAproximateInRange(disBall, optDis, 0.8f, 1.2f))
                    {
                        sp.mScore += scoreNearBall;
                    }

                    if (isNeedUpTop)
                    {
                        if (sp.mPoint.y < pos.y)
                        {
                            sp.mScore += scoreFarBall;
                        }
                    }
                    else
                    {
                        if (sp.mPoint.y > pos.y)
                        {
                            sp.mScore += scoreFarBall;
                        }
                    }

                    FieldRange mateFr = mTeamFieldRange.GetFieldRangeFromXPos(sp.mPoint.x);
                    if (mateFr.mFieldType == mfr.mFieldType)
                    {
                        sp.mScore += scoreSameZone;
                    }

                    bool isBestIfForward = Utils.IsPointInFrontOfPoint(mPs.mSide, sp.mPoint, pos);
                    if (isBestIfForward)
                    {
                        sp.mScore += scoreBestForward;
                    }

                    float yDif = Mathf.Abs(sp.mPoint.y - mPointTactic.y);
                    if (yDif > DISTANCE_Y_OFF_MAX)
                    {
                        sp.mScore += scoreAlongRange;
                    }

                    if (mTeamAi.IsNearAnyMate(mPs, sp.mPoint, DISTANCE_MIN_TO_MATE))
                    {
                        sp.mScore += scoreGotMate;
                    }
                    if (sp.mScore > maxScore)
                    {
                        maxScore = sp.mScore;
                    }
                }
                bool printLog = false;
                if (mPs.mPlayerId == PlayerIdDebug)
                {
                    printLog = true;
                }
                SupportPoint rndPoint = supPMng.GetRandomPoint(maxScore, printLog);
                if(rndPoint == null) {
                    Debug.Log("------ CAN FIND SUPPORT POINT WALK FOR PLAYER DIFF 0: " + mPs.mPlayerId + " :" + mPointWait.x + "," + mPointWait.y);
                    // With no candidate the player waits at the world origin.
                    Wait(Vector2.zero);
                    return;
                }
                Wait(rndPoint.mPoint);
            }
        }
        else
        {
            FindPositionForAttack(deltaTime);
        }
    }

    /// <summary>
    /// Returns true when the point is within 0.8 to 1.2 times the optimal support distance of its
    /// zone from the ball. Example: an optimal distance of 3 accepts about 2.4 to 3.6.
    /// </summary>
    private bool IsSupportPointOk(Vector2 supportPoint, Vector2 ballCheckPoint)
    {
        float dist = Vector2.Distance(supportPoint, ballCheckPoint);
        bool result = false;
        // Filter first
        float optDis = 0f;
        // Check distance
        FieldRange frSP = mTeamFieldRange.GetFieldRangeFromXPos(supportPoint.x);
        if (frSP.mFieldType == FieldRange.FIELD_FORWARD)
        {
            optDis = DISTANCE_OPTIMAL_SUPPORT_IN_OPPONENT_BOX;
        }
        else
        {
            optDis = DISTANCE_OPTIMAL_SUPPORT;
        }

        if (Utils.IsValueAproximateInRange(dist, optDis, 0.8f, 1.2f))
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Throttled dispatcher. It picks the routine by the player's role zone, not by where the
    /// player stands at the moment.
    /// </summary>
    private void FindPositionForAttack(float deltaTime)
    {
        mCountTimeCheckPossitionAttack += deltaTime;
        if (mCountTimeCheckPossitionAttack < INTERVAL_CHECK_POSITION_ATTACK)
        {
            return;
        }
        mCountTimeCheckPossitionAttack = 0;
        // The next check interval is re-randomised between 0.1 and 0.2 s so players do not
        // reposition on the same frame.
        INTERVAL_CHECK_POSITION_ATTACK = Random.Range(0.1f, INTERVAL_BIG_UPDATE_OUT_VIEW);
        FieldRange mfr = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        switch (mfr.mFieldType)
        {
            case FieldRange.FIELD_DEFENDER:
                FindPositionAttackForDefender();
                break;
            case FieldRange.FIELD_DEFENSE_MF:
                FindPositionAttackForDMF();
                break;
            case FieldRange.FIELD_ATTACK_MF:
                FindPositionAttackForAMF();
                break;
            case FieldRange.FIELD_FORWARD:
                FindPositionAttackForFW();
                break;
        }
    }

    /// <summary>
    /// A defender only steps up while the ball is in its zone or behind it. It follows the ball by
    /// half a zone length, never passes the defensive midfield third line, and moves only when the
    /// shift is over a quarter zone.
    /// </summary>
    private void FindPositionAttackForDefender()
    {
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);
        FieldRange frPs = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        float diffField = frPs.mFieldType - frBall.mFieldType;

        // The one-third line of the defensive midfield zone is as far forward as a defender will
        // wait.
        float xLineDefMf = mTeamFieldRange.mFieldDefenseMf.GetXOneThirdFieldRange();
        if (diffField <= 0)
        {
            // Run to range center
            float rangeLen = frPs.GetRangeLength();

            
            // Positive toward the opponent for side A, negative for side B; the same sign
            // convention is used for every x shift below.
            float disMvmnCenter = (mPs.mSide == GameSide.A ? 1 : -1) * (rangeLen / 2);
            float xPoint = pos.x + disMvmnCenter;
            if (mPs.mSide == GameSide.A)
            {
                if (xPoint > xLineDefMf)
                {
                    xPoint = xLineDefMf;
                }
            }
            else
            {
                if (xPoint < xLineDefMf)
                {
                    xPoint = xLineDefMf;
                }
            }
            float yPoint = mPointInit.y;
            // Example: a zone 8 long gives a 4-unit lead and a 2-unit dead band. The wait point
            // only changes when the new x differs from the current one by more than 2.
            float minDistToMoveWait = rangeLen / 4;
            if (Mathf.Abs(xPoint - mPointWait.x) > minDistToMoveWait)
            {
                Wait(new Vector2(xPoint, yPoint));
            }
        }
    }

    /// <summary>
    /// A defensive midfielder follows the ball half a zone ahead, clamped between the middle of the
    /// defensive midfield zone and the first third of the attacking midfield zone.
    /// </summary>
    private void FindPositionAttackForDMF()
    {
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);
        FieldRange frPs = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        float diffField = frPs.mFieldType - frBall.mFieldType;
        
        float xLineAttackMf = mTeamFieldRange.mFieldAttackMf.GetXOneThirdFieldRange();
        float xLineDefMf = mTeamFieldRange.mFieldDefenseMf.GetXHalfFieldRange();
        float rangeLen = frPs.GetRangeLength();
        float disMvmnCenter = (mPs.mSide == GameSide.A ? 1 : -1) * (rangeLen / 2);
        float xPoint = pos.x + disMvmnCenter;
        // For side B the comparisons are reversed, since forward means a smaller x. The
        // attacking-midfield one-third line is the forward limit and the defensive-midfield half
        // line the rear limit.
        if (mPs.mSide == GameSide.A)
        {
            if (xPoint > xLineAttackMf)
            {
                xPoint = xLineAttackMf;
            }
            if (xPoint < xLineDefMf)
            {
                xPoint = xLineDefMf;
            }
        }
        else
        {
            if (xPoint < xLineAttackMf)
            {
                xPoint = xLineAttackMf;
            }
            if (xPoint > xLineDefMf)
            {
                xPoint = xLineDefMf;
            }
        }        
        float yPoint = mPointInit.y;
        float minDistToMoveWait = rangeLen / 4;
        if (Mathf.Abs(xPoint - mPointWait.x) > minDistToMoveWait)
        {
            Wait(new Vector2(xPoint, yPoint));
        }
    }

    /// <summary>
    /// An attacking midfielder moves to a wing when the team tactic names this player and the ball
    /// is level or one zone back. With support needed in the box it makes a forward run; otherwise
    /// it waits at a clamped line.
    /// </summary>
    private void FindPositionAttackForAMF()
    {
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);
        FieldRange frPs = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        float diffField = frPs.mFieldType - frBall.mFieldType;

        // Calculate position Y tactic
        float yPoint = 0;
        // diffField is the zone index difference between the player's role zone and the ball's
        // zone; positive means the ball is behind the player's zone.
        if (diffField > 1)
        {
            yPoint = mPointInit.y;
        }
        else if (diffField == 1)
        {
            if (mTeamAi.mAttackTactic == AttackTactic.TopWingPass
                    && mTeamAi.mPlayerIdTactic == mPs.mPlayerId)
            {
                yPoint = yTopWing;
            }
            else if (mTeamAi.mAttackTactic == AttackTactic.BottomWingPass
                    && mTeamAi.mPlayerIdTactic == mPs.mPlayerId)
            {
                yPoint = yBottomWing;
            }
            else
            {
                yPoint = mPointInit.y;
            }
        }
        else if (diffField == 0)
        {
            if (mTeamAi.mAttackTactic == AttackTactic.TopWingPass
                    && mTeamAi.mPlayerIdTactic == mPs.mPlayerId)
            {
                yPoint = yTopWing;
            }
            else if (mTeamAi.mAttackTactic == AttackTactic.BottomWingPass
                    && mTeamAi.mPlayerIdTactic == mPs.mPlayerId)
            {
                yPoint = yBottomWing;
            }
            else
            {
                yPoint = mPointInit.y;
            }
        }
        else if (diffField < 0)
        {
            yPoint = mPointInit.y;
        }
        // Calculate position X tactic
        float rangeLen = frPs.GetRangeLength();
        float disMvmnCenter = (mPs.mSide == GameSide.A ? 1 : -1) * (rangeLen / 2);
        float xPoint = pos.x + disMvmnCenter;
        // Type A
        float xLineFw = 0f;
        bool isNeedSupportInBox = mTeamAi.mTeamNeedSupportInBox;
        // When the team needs support in the box, the x line is the upward edge of the attacking
        // midfield zone, whatever the ball does. Otherwise it follows the ball half a zone ahead,
        // held between the zone's backward edge and its half or one-third line.
        if (isNeedSupportInBox)
        {
            xLineFw = mTeamFieldRange.mFieldAttackMf.GetXLineRangeUpward();
        }
        else
        {
            // Type B
            float xLineAttackMf = 0;
            if (diffField > 0)
            {
                xLineAttackMf = mTeamFieldRange.mFieldAttackMf.GetXHalfFieldRange();
            }
            else
            {
                xLineAttackMf = mTeamFieldRange.mFieldAttackMf.GetXOneThirdFieldRange();
            }
            float xLineBackAmf = mTeamFieldRange.mFieldAttackMf.GetXLineRangeBackward();

            xLineFw = xPoint;
            if (mPs.mSide == GameSide.A)
            {
                if (xLineFw > xLineAttackMf)
                {
                    xLineFw = xLineAttackMf;
                }
                if (xLineFw < xLineBackAmf)
                {
                    xLineFw = xLineBackAmf;
                }
            }
            else
            {
                if (xLineFw < xLineAttackMf)
                {
                    xLineFw = xLineAttackMf;
                }
                if (xLineFw > xLineBackAmf)
                {
                    xLineFw = xLineBackAmf;
                }
            }
        }        
        // A quarter zone of dead band stops the wait point jittering as the ball moves slightly.
        float minDistToMoveWait = rangeLen / 4;
        // RunForAttack does not change mPointWait, so the dead band is always measured from the
        // last wait point and not from a run target.
        if (Mathf.Abs(xLineFw - mPointWait.x) > minDistToMoveWait)
        {
            if (isNeedSupportInBox)
            {
                RunForAttack(new Vector2(xLineFw, yPoint));
            }
            else
            {
                Wait(new Vector2(xLineFw, yPoint));
            }
        }
    }

    private void FindPositionAttackForFW()
    {
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);
        FieldRange frPs = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        float rangeLen = frPs.GetRangeLength();
        float diffField = frPs.mFieldType - frBall.mFieldType;
        float yPoint = mPointInit.y;
        // Type A
        float xLineFw = 0f;
        bool isNeedSupportInBox = mTeamAi.mTeamNeedSupportInBox;
        if (isNeedSupportInBox)
        {
            xLineFw = mTeamFieldRange.mFieldForward.GetXTwoThirdFieldRange();
        }
        else
        {
            // Type B
            float xLineFwFw = 0;
            if (diffField == 0)
            {
                xLineFwFw = mTeamFieldRange.mFieldForward.GetXHalfFieldRange();
            }
            else
            {
                xLineFwFw = mTeamFieldRange.mFieldForward.GetXOneThirdFieldRange();
            }
            // Forwards never wait behind the middle of the attacking midfield zone, and never
            // ahead of the forward zone's half or one-third line.
            float xLineBackAmf = mTeamFieldRange.mFieldAttackMf.GetXHalfFieldRange();

            // Forwards lead the ball by a full zone length, where midfielders lead by half.
            float disMvmnCenter = (mPs.mSide == GameSide.A ? 1 : -1) * rangeLen;
            float xPoint = pos.x + disMvmnCenter;
            xLineFw = xPoint;
            if (mPs.mSide == GameSide.A)
            {
                if (xLineFw > xLineFwFw)
                {
                    xLineFw = xLineFwFw;
                }
                if (xLineFw < xLineBackAmf)
                {
                    xLineFw = xLineBackAmf;
                }
            }
            else
            {
                if (xLineFw < xLineFwFw)
                {
                    xLineFw = xLineFwFw;
                }
                if (xLineFw > xLineBackAmf)
                {
                    xLineFw = xLineBackAmf;
                }
            }
        }
        float minDistToMoveWait = rangeLen / 4;
        if (Mathf.Abs(xLineFw - mPointWait.x) > minDistToMoveWait)
        {
            if (isNeedSupportInBox)
            {
                RunForAttack(new Vector2(xLineFw, yPoint));
            }
            else
            {
                Wait(new Vector2(xLineFw, yPoint));
            }
        }
    }

    /// <summary>
    /// Same throttling as the attack search, with its own counter and interval. Attacking
    /// midfielders and forwards both use the default routine.
    /// </summary>
    private void FindPositionForDefense(float deltaTime)
    {
        mCountTimeCheckPossitionDefense += deltaTime;
        if (mCountTimeCheckPossitionDefense < INTERVAL_CHECK_POSITION_DEFENSE)
        {
            return;
        }
        mCountTimeCheckPossitionDefense = 0;
        INTERVAL_CHECK_POSITION_DEFENSE = Random.Range(0.1f, INTERVAL_BIG_UPDATE_OUT_VIEW);
        FieldRange mfr = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        switch (mfr.mFieldType)
        {
            case FieldRange.FIELD_DEFENDER:
                FindPositionDefenseForDefender();
                break;
            case FieldRange.FIELD_DEFENSE_MF:
                FindPositionDefenseForDMF();
                break;
            default:
                FindPositionDefenseDefault();
                break;
        }
    }

    private void FindPositionDefenseDefault()
    {
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);
        FieldRange frPs = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        float rangeLen = frPs.GetRangeLength();
        float diffField = frPs.mFieldType - frBall.mFieldType;        
        float yPoint = mPointInit.y;
        float xPoint = 0;
        if (diffField > 0)
        {
            // Ball further back: fall back to the rear line of this player's zone.
            xPoint = frPs.GetXLineRangeBackward();
        }
        else if (diffField < 0)
        {
            // support
            float toMove = rangeLen / 2;
            if (mPs.mSide == GameSide.B)
            {
                toMove *= -1;
            }
            // This is the centre of the zone: its backward line plus half its length, toward the
            // opponent for either side.
            xPoint = frPs.GetXLineRangeBackward() + toMove;
        }
        else
        {
            // Level with the ball, the line is half a zone back from the upward edge, which is
            // again the zone centre. The player follows the ball's x but stays on its own goal's
            // side of that centre.
            float toMove = rangeLen / 2;
            if (mPs.mSide == GameSide.A)
            {
                toMove *= -1;
            }
            float xPointLn = frPs.GetXLineRangeUpward() + toMove;
            if (mPs.mSide == GameSide.A)
            {
                // Track the ball's x but never move past the shifted line toward our own goal. The
                // min/max choice depends on which way the side attacks.
                xPoint = pos.x < xPointLn ? pos.x : xPointLn;
            }
            else
            {
                xPoint = pos.x > xPointLn ? pos.x : xPointLn;
            }
        }
        // Defensive moves use a tighter fifth-of-zone dead band than the quarter used in attack.
        float minDistToMoveWait = rangeLen / 5;
        if (Mathf.Abs(xPoint - mPointWait.x) > minDistToMoveWait)
        {
            Wait(new Vector2(xPoint, yPoint));
        }
    }

    private void FindPositionDefenseForDefender()
    {
        // A ball in a zone of lower type sends the defender to its zone's upward edge. Otherwise
        // the defender follows the ball, capped at the zone centre, and moves in toward the goal
        // centre in y.
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);
        FieldRange frPs = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        float rangeLen = frPs.GetRangeLength();
        float diffField = frPs.mFieldType - frBall.mFieldType;
        float yPoint = mPointInit.y;
        float xPoint = 0f;
        if (diffField < 0)
        {
            xPoint = frPs.GetXLineRangeUpward();
        }
        else
        {
            Waypoints wp = MatchSceneScript.Instance.mGameStats.mWayPoint;
            Vector2 posGateCenter = wp.GetPointMidGoal(mPs.mSide);
            // When the ball is level or ahead, defenders narrow toward goal. DF shifts by width/11
            // and others by width/7, with the sign flipped for players starting above the goal
            // centre.
            float yNear = wp.mFieldWidth2 / 11;
            float yFar = wp.mFieldWidth2 / 7;
            // Example: mFieldWidth2 of 22 gives yNear 2 and yFar about 3.14. A player whose home
            // is above the goal centre gets -2 or -3.14 instead, so it moves down toward the
            // centre.
            if (mPointInit.y > posGateCenter.y)
            {
                yNear *= -1;
                yFar *= -1;
            }
            float toMove = rangeLen / 2;
            if (mPs.mSide == GameSide.A)
            {
                toMove *= -1;
            }
            float xPointLn = frPs.GetXLineRangeUpward() + toMove;
            if (mPs.mFieldPosition == FieldPosition.CB)
            {
                yPoint = mPointInit.y + yNear;
            }
            else
            {
                yPoint = mPointInit.y + yFar;
            }
            if (mPs.mSide == GameSide.A)
            {
                xPoint =  pos.x < xPointLn ? pos.x : xPointLn;
            }
            else
            {
                xPoint = pos.x > xPointLn ? pos.x : xPointLn;
            }
        }
        float minDistToMoveWait = rangeLen / 5;
        if (Mathf.Abs(xPoint - mPointWait.x) > minDistToMoveWait)
        {
            Wait(new Vector2(xPoint, yPoint));
        }
    }

    private void FindPositionDefenseForDMF()
    {
        BallScript ballScr = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pos = ballScr.GetBallPosition();

        if (ballScr.onAir)
        {
            pos = ballScr.mPointTo;
        }

        FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(pos.x);
        FieldRange frPs = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);
        float rangeLen = frPs.GetRangeLength();
        float diffField = frPs.mFieldType - frBall.mFieldType;
        float yPoint = mPointInit.y;
        float xPoint = 0f;
        if (diffField > 0)
        {
            // The two-thirds line of the defender zone; the DMF drops back there when the ball is
            // in a zone of lower type.
            xPoint = mTeamFieldRange.mFieldDefender.GetXTwoThirdFieldRange();
        }
        else if (diffField < 0)
        {
            xPoint = frPs.GetXTwoThirdFieldRange();
        }
        else
        {
            float xPointLn = frPs.GetXOneThirdFieldRange();

            if (mPs.mSide == GameSide.A)
            {
                xPoint = pos.x < xPointLn ? pos.x : xPointLn;
            }
            else
            {
                xPoint = pos.x > xPointLn ? pos.x : xPointLn;
            }
        }
        float minDistToMoveWait = rangeLen / 5;
        if (Mathf.Abs(xPoint - mPointWait.x) > minDistToMoveWait)
        {
            Wait(new Vector2(xPoint, yPoint));
        }
    }

    /// <summary>
    /// Keeps running to the point and plays idle once there. The state never changes by itself, so
    /// the player holds the spot until another entry method is called.
    /// </summary>
    public void UpdateStayStill(float deltaTime)
    {
        bool reach = mPs.RunToPoint(mPointStayStill, deltaTime, true);
        if (reach)
        {
            mPs.AniIdle();
        }
    }

	public void UpdateManMarking(float deltaTime)
	{
        if (mTeamAi.mTeamState == TeamAI.STATE_ATTACK
            || mTeamAi.mTeamState == TeamAI.STATE_WAIT_BALL_OUT_FIELD)
        {
            // Marking stops once the team attacks or the ball is out.
            Idle(INTERVAL_BIG_UPDATE_OUT_VIEW);
        }
        else
        {
            // The marking point was fixed when ManMarking was called and is only sent again on the
            // timer below.
            mPs.RunToPoint(mPointMarking, deltaTime, true);
            // After more than 2 s without a send, the counter is forced high so the next send
            // happens at once; the same pattern is used by the other Send timers.
            if (Time.time - mLastTimeSendManMarking > 2f)
            {
                mCountTimeSendManMarking = 99;
            }
            mCountTimeSendManMarking += deltaTime;
            if (mCountTimeSendManMarking > INTERVAL_BIG_UPDATE_OUT_VIEW)
            {
                mCountTimeSendManMarking = 0;
                MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                if (mnp != null)
                {
                    mnp.PlayerRunToPosition(mPs.mPlayerId, mPointMarking);
                }
                mLastTimeSendManMarking = Time.time;
            }
        }        
    }

    /// <summary>
    /// A wait ends with a random idle, 1 to 2 s out of view and 0.5 to 1 s in view. UpdateIdle then
    /// calls Wait() again, so in-view players choose a new random walk point near the same wait
    /// point.
    /// </summary>
    public void UpdateWait(float deltaTime)
	{
		// A waiting player that finds the ball at its feet takes control at once.
		if (mPs.IsHasBall())
		{
			ControlBall();
			return;
		}        

		float dist = Vector2.Distance(mPs.GetCurrentPosition(), mPointWalkOnWait);
        bool isReach = false;
        // Run when far from the walk point and walk the last DISTANCE_SMALL.
        if (dist > DISTANCE_SMALL)
        {
            isReach = mPs.RunToPoint(mPointWalkOnWait, deltaTime);
        }
        else
        {
            isReach = mPs.WalkToPoint(mPointWalkOnWait, deltaTime);
        }
        if (isReach)
        {
			if (mPs.mIsOutView)
            {
				Idle(Random.Range(1f, 2f));
			}
            else
			{
				Idle(Random.Range(0.5f, 1f));
			}
        }
        // Runs after the move, so a change of phase can replace the wait point in the same tick.
        CheckIdleAndWait(deltaTime);
    }
    
    public void UpdateChaseBall(float deltaTime)
	{
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        if (bs.mOnSpecialShot)
        {
            return;
        }
        // Example: a reaction delay of 0.3 s keeps the player on its current heading for about 0.3
        // s of ticks before it turns toward the ball.
        mCountDelayChaseBall += deltaTime;
        if (mCountDelayChaseBall < mDurationDelayChaseBall)
        {
            // While the reaction delay runs, the player keeps its current heading, but it can
            // still collect a low ball.
            mPs.RunByAngle(mPs.mMovingAngle, deltaTime);
            if (bs.mTypePass == BallScript.TYPE_PASS_LOW)
            {
                CheckCatchLowStopBall();
            }
            return;
        }
        if (mPs.IsOnActionAnimation())
        {
            return;
        }
        // Another player has locked the ball, so back off.
        if (bs.mLocked && bs.mPlayerIdLock != mPs.mPlayerId)
        {
            Wait();
            return;
        }
        mCountCheckChaseBall += deltaTime;
        if (mCountCheckChaseBall > mIntervalCheckChaseBall)
        {
            mCountCheckChaseBall = 0f;
            // Re-checked every 0.1 s; only the team's nearest player to the ball keeps chasing.
            GameObject goMateNearestBall = mTeamAi.GetPlayerMateNearestBall();
            PlayerScript psMateNearestBall = goMateNearestBall.GetComponent<PlayerScript>();
            if (psMateNearestBall.mPlayerId != mPs.mPlayerId)
            {
                Wait();
                return;
            }
        }

        // Default before the branch below picks the landing point or the ball's current position.
        Vector2 posBall = Vector2.zero;

        // Chase the landing point of a ball that cannot yet be kept, else the ball itself.
        if (bs.onAir && !bs.mIsKeepable)
        {
            posBall = bs.mPointTo;
        }
        else
        {
            posBall = bs.GetBallPosition();
        }
        Vector2 relativePointKeepBall = mPs.GetLocalPointKeepBall();
        // Target the spot where the player's keep-ball point lands on the ball.
        Vector2 posCalculateRun = posBall - relativePointKeepBall + vOffsetAvoidBlink;
        
        bool isReach = mPs.RunToPoint(posCalculateRun, deltaTime, true);       
        
        if (bs.mTypePass == BallScript.TYPE_PASS_LOW)
        {
            CheckCatchLowStopBall();
        }

        // Reaching the target turns the chase into a contact plan. The plan is picked at random
        // from the stops that BallScript allows here.
        if (isReach)
        {
            GameDirection dirHighStop = GameDirection.Left;
            if (mPs.mSide == GameSide.A)
            {
                dirHighStop = GameDirection.Right;
            }
            CatchBallInfo ciChestStop = bs.CalculateChestStopBall(mPs, dirHighStop);
            CatchBallInfo ciHighStop = bs.CalculateHighStopBall(mPs, dirHighStop);
            // The low-stop plan is built here with a wait time of 0.10 and the Left direction.
            // UpdateMakeBallContact never changes facing for low stops, so the direction has no
            // effect.
            CatchBallInfo ciLow = new CatchBallInfo(CatchBallInfo.ACTION_LOW_STOP, posCalculateRun, bs.mPointTo, 0.10f, GameDirection.Left);
            FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(posBall.x);

            List<CatchBallInfo> lst = new List<CatchBallInfo>();
            // In the defensive zone only a low stop is offered; elsewhere a high or chest stop may
            // be chosen at random.
            if (frBall.mFieldType == FieldRange.FIELD_DEFENDER)
            {
                lst.Add(ciLow);
            }
            else
            {
                if (ciHighStop != null)
                {
                    lst.Add(ciHighStop);
                }
                if (ciChestStop != null)
                {
                    lst.Add(ciChestStop);
                }

                lst.Add(ciLow);
            }

            // Every option has the same chance. Example: outside the defensive zone, with both the
            // high and chest stops possible, each of the three has a one-in-three chance.
            int ind = Utils.GetRandomInt(0, lst.Count - 1);
            CatchBallInfo ci = lst[ind];
            MakeBallContact(ci);
            PlayerCatchBallInfo playerCatchInfo = new PlayerCatchBallInfo(mPs.mPlayerId, -1);
            // Registers this player as a contender; the multiplayer path does not register.
            bs.RegisterPlayerCatchBall(playerCatchInfo);
        }

        // Ends the chase with a 0.1 s idle whenever either team controls the ball, even if a
        // contact plan was made earlier in this tick.
        CheckChaseBall();
    }

    /// <summary>
    /// Same as UpdateChaseBall but without the reaction delay or the catch registration, and with
    /// the run target sent at most every 0.2 s, or at once after a 2 s gap.
    /// </summary>
    public void UpdateChaseBallMultiPlayer(float deltaTime)
    {
        if (mPs.IsOnActionAnimation())
        {
            return;
        }
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        if (bs.mOnSpecialShot)
        {
            return;
        }
        mCountCheckChaseBall += deltaTime;
        if (mCountCheckChaseBall > mIntervalCheckChaseBall)
        {
            mCountCheckChaseBall = 0f;
            GameObject goMateNearestBall = mTeamAi.GetPlayerMateNearestBall();
            PlayerScript psMateNearestBall = goMateNearestBall.GetComponent<PlayerScript>();
            if (psMateNearestBall.mPlayerId != mPs.mPlayerId)
            {
                Wait();
                return;
            }
        }

        Vector2 posBall = Vector2.zero;

        if (bs.onAir && !bs.mIsKeepable)
        {
            posBall = bs.mPointTo;
        }
        else
        {
            posBall = bs.GetBallPosition();
        }
        Vector2 relativePointKeepBall = mPs.GetLocalPointKeepBall();
        Vector2 posCalculateRun = posBall - relativePointKeepBall + vOffsetAvoidBlink;

        bool isReach = mPs.RunToPoint(posCalculateRun, deltaTime, true);

        if (Time.time - mLastTimeSendChaseBall > 2f)
        {
            mCountTimeSendChaseBall = 99;
        }
        mCountTimeSendChaseBall += deltaTime;
        if (mCountTimeSendChaseBall > INTERVAL_BIG_UPDATE_OUT_VIEW)
        {
            mCountTimeSendChaseBall = 0;
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.PlayerRunToPosition(mPs.mPlayerId, posCalculateRun);
            }
            mLastTimeSendChaseBall = Time.time;
        }
        if (bs.mTypePass == BallScript.TYPE_PASS_LOW)
        {
            CheckCatchLowStopBall();
        }

        if (isReach)
        {
            GameDirection dirHighStop = GameDirection.Left;
            if (mPs.mSide == GameSide.A)
            {
                dirHighStop = GameDirection.Right;
            }
            CatchBallInfo ciChestStop = bs.CalculateChestStopBall(mPs, dirHighStop);
            CatchBallInfo ciHighStop = bs.CalculateHighStopBall(mPs, dirHighStop);
            CatchBallInfo ciLow = new CatchBallInfo(CatchBallInfo.ACTION_LOW_STOP, posCalculateRun, bs.mPointTo, 0.10f, GameDirection.Left);
            FieldRange frBall = mTeamFieldRange.GetFieldRangeFromXPos(posBall.x);

            List<CatchBallInfo> lstInto = new List<CatchBallInfo>();
            if (frBall.mFieldType == FieldRange.FIELD_DEFENDER)
            {
                lstInto.Add(ciLow);
            }
            else
            {
                if (ciHighStop != null)
                {
                    lstInto.Add(ciHighStop);
                }
                if (ciChestStop != null)
                {
                    lstInto.Add(ciChestStop);
                }
                lstInto.Add(ciLow);
            }

            int ind = Utils.GetRandomInt(0, lstInto.Count - 1);
            CatchBallInfo ci = lstInto[ind];
            MakeBallContact(ci);
        }

        CheckChaseBall();
    }

	/// <summary>
	/// Both checks can fire in one call; a second Idle just restarts the same 0.1 s idle.
	/// </summary>
	private void CheckChaseBall()
	{
        if (mTeamAi.IsOpponentControlBall())
        {
			Idle(0.1f);
		}
        if (mTeamAi.IsMateControllBall())
        {
			Idle(0.1f);
		}
	}

    public void UpdateMakeBallContact(float deltaTime)
    {
        // Without a plan the player simply waits.
        if (mCatchBallInfo == null)
        {
            Wait();
            return;
        }
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        // The plan is dropped if the ball has been played to a new target since it was made.
        if (bs.mPointTo != mCatchBallInfo.mBallPointTo)
        {
            Wait();
            return;
        }
        MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
        int action = mCatchBallInfo.mActionType;
        int subState = mCatchBallInfo.playerSubState;
        // Sub-states go in order: run to the action point, wait for the plan's time, start the
        // action animation, try to touch the ball every tick, then return to Wait once the
        // action's availability flag is false.
        switch (subState)
        {
            case CatchBallInfo.PLAYER_RUN_TO_ACTION_POINT:
                bool reached = mPs.RunToPoint(mCatchBallInfo.mPointRunTo, deltaTime);
                // The run target is sent once per contact plan, on its first update.
                if (!mSendMakeBallContactRunTo)
                {
                    mSendMakeBallContactRunTo = true;
                    if (mnp != null)
                    {
                        mnp.PlayerRunToPosition(mPs.mPlayerId, mCatchBallInfo.mPointRunTo);
                    }
                }
                if (reached)
                {
                    mCatchBallInfo.mCountTimeWait = 0;
                    mCatchBallInfo.playerSubState = CatchBallInfo.PLAYER_WAIT_FOR_ACTION;
                    // A bicycle kick faces away from the action direction; other air actions face
                    // toward it. Low stops keep their facing.
                    if (action == CatchBallInfo.ACTION_BICYCLE_KICK)
                    {
                        if (mCatchBallInfo.mDirection == GameDirection.Left)
                        {
                            mPs.FaceRight();
                        }
                        else
                        {
                            mPs.FaceLeft();
                        }
                    }
                    else if (action != CatchBallInfo.ACTION_LOW_STOP)
                    {
                        if (mCatchBallInfo.mDirection == GameDirection.Left)
                        {
                            mPs.FaceLeft();
                            if (mnp != null)
                            {
                                mnp.PlayerSetFacing(mPs.mPlayerId, GameDirection.Left);
                            }
                        }
                        else
                        {
                            mPs.FaceRight();
                            if (mnp != null)
                            {
                                mnp.PlayerSetFacing(mPs.mPlayerId, GameDirection.Right);
                            }
                        }
                        mPs.AniIdle();
                    }
                }
                if (action == CatchBallInfo.ACTION_LOW_STOP)
                {
                    CheckCatchLowStopBall();
                }
                break;
            case CatchBallInfo.PLAYER_WAIT_FOR_ACTION:
                // Low stops never animate. They keep trying to collect the ball until
                // CheckCatchLowStopBall succeeds and switches the player to controlling.
                if (action == CatchBallInfo.ACTION_LOW_STOP)
                {
                    CheckCatchLowStopBall();
                    return;
                }
                mCatchBallInfo.mCountTimeWait += deltaTime;
                if (mCatchBallInfo.mCountTimeWait >= mCatchBallInfo.mTimeWait)
                {
                    mCatchBallInfo.playerSubState = CatchBallInfo.PLAYER_ON_ACTION_ANIMATION;

                    Vector2 posPlayer = mPs.GetCurrentPosition();

                    switch (action)
                    {
                        case CatchBallInfo.ACTION_HEADER:
                            // Headers, bicycle kicks and slide shots need the team's
                            // mMakeActionForAirBall flag, and without it the player gives up and
                            // waits. High and chest stops always animate.
                            if (mTeamAi.mMakeActionForAirBall)
                            {
                                mPs.AniHeader();
                                if (mnp != null)
                                {
                                    // The animation ids are protocol values shared with the
                                    // network peer.
                                    mnp.PlayerMakeAnimation(mPs.mPlayerId, PlayerScript.ANIMATION_HEADER, posPlayer);
                                }
                            }
                            else
                            {
                                Wait();
                            }
                            break;
                        case CatchBallInfo.ACTION_BICYCLE_KICK:
                            if (mTeamAi.mMakeActionForAirBall)
                            {
                                // The bicycle kick sends no network animation message here, unlike
                                // the header, the stops and the slide shot.
                                mPs.AniBicycleKick();
                            }
                            else
                            {
                                Wait();
                            }
                            break;
                        case CatchBallInfo.ACTION_HIGH_STOP:
                            mPs.AniHighStopBall();
                            if (mnp != null)
                            {
                                mnp.PlayerMakeAnimation(mPs.mPlayerId, PlayerScript.ANIMATION_HIGH_CATCH, posPlayer);
                            }
                            break;
                        case CatchBallInfo.ACTION_CHEST_STOP:
                            mPs.AniChestStopBall();
                            if (mnp != null)
                            {
                                mnp.PlayerMakeAnimation(mPs.mPlayerId, PlayerScript.ANIMATION_CHESTER, posPlayer);
                            }
                            break;
                        case CatchBallInfo.ACTION_SLIDE_BALL:
                            if (mTeamAi.mMakeActionForAirBall)
                            {
                                mPs.AniSlideShot();
                                if (mnp != null)
                                {
                                    mnp.PlayerMakeAnimation(mPs.mPlayerId, PlayerScript.ANIMATION_SLIDE_SHOT, posPlayer);
                                }
                            }
                            else
                            {
                                Wait();
                            }                            
                            break;
                    }
                }
                break;
            case CatchBallInfo.PLAYER_ON_ACTION_ANIMATION:
                bool winAirCompetition = true;
                // Only contested plans consult the ball's catch arbitration; plans registered
                // through CheckAirBall clear this flag.
                if (mCatchBallInfo.mAffectByAirCompete)
                {
                    winAirCompetition = bs.CanPlayerCatchTheBall(mPs.mPlayerId);
                }
                
                bool isAvailAbility = false;
                switch (action)
                {
                    case CatchBallInfo.ACTION_HEADER:
                        isAvailAbility = mPs.mHeaderAvailable;
                        break;
                    case CatchBallInfo.ACTION_BICYCLE_KICK:
                        isAvailAbility = mPs.mBicycleAvaiable;
                        break;
                    case CatchBallInfo.ACTION_HIGH_STOP:
                        isAvailAbility = mPs.mHighStopAvailable;
                        break;
                    case CatchBallInfo.ACTION_CHEST_STOP:
                        isAvailAbility = mPs.mChestStopAvailable;
                        break;
                    case CatchBallInfo.ACTION_SLIDE_BALL:
                        isAvailAbility = mPs.mSlideShotAvailable;
                        break;
                }
                // The contact is retried every update while the ability animation is available,
                // until the ball comes within reach.
                if (isAvailAbility && winAirCompetition)
                {
                    bool isContactSuccess = ProcessContactBall(action, mCatchBallInfo.mDirection);
                    if (isContactSuccess)
                    {
                        mCatchBallInfo.playerSubState = CatchBallInfo.PLAYER_ACTION_DONE;
                    }
                }
                break;
            case CatchBallInfo.PLAYER_ACTION_DONE:
                // Once the action's availability flag is false the player goes back to Wait; the
                // default case does so at once for any other action.
                switch (action)
                {
                    case CatchBallInfo.ACTION_BICYCLE_KICK:
                        if (!mPs.mBicycleAvaiable)
                        {
                            Wait();
                        }
                        break;
                    case CatchBallInfo.ACTION_HEADER:
                        if (!mPs.mHeaderAvailable)
                        {
                            Wait();
                        }
                        break;
                    case CatchBallInfo.ACTION_HIGH_STOP:
                        if (!mPs.mHighStopAvailable)
                        {
                            Wait();
                        }
                        break;
                    case CatchBallInfo.ACTION_CHEST_STOP:
                        if (!mPs.mChestStopAvailable)
                        {
                            Wait();
                        }
                        break;
                    case CatchBallInfo.ACTION_SLIDE_BALL:
                        if (!mPs.mSlideShotAvailable)
                        {
                            Wait();
                        }
                        break;
                    default:
                        Wait();
                        break;
                }
                break;
        }
    }

	/// <summary>
	/// Collects the ball when this player wins the catch arbitration and the keep point is close.
	/// The reach is 0.325 on the ground or for short flights and 0.65 otherwise.
	/// </summary>
	private void CheckCatchLowStopBall()
	{
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 relativePointKeepBall = mPs.GetLocalPointKeepBall();
        Vector2 posBallKeep = mPs.GetCurrentPosition() + relativePointKeepBall;
        float dist = Vector2.Distance(posBallKeep, bs.GetBallPosition());
        // Arbitration comes first, so a player that loses it never collects the ball however close
        // it is.
        bool winAirCompetition = bs.CanPlayerCatchTheBall(mPs.mPlayerId);        
        if (winAirCompetition)
        {
            float distEff = 1f;

            if (!bs.onAir || bs.mDistanceFly < 1.3f)
            {
                distEff = 0.325f;
            }
            else
            {
                distEff = 0.65f;
            }
            if (dist < distEff && bs.mIsKeepable)
            {
                // Losing contenders near this player fall over first.
                PushFallAllFailRegisterOpponent();
                BasePlayerScript bps = MatchSceneScript.Instance.mPlayerLastTouchBall;
                bool notTooClose = false;
                if (bs.onAir)
                {
                    // A flight counts as long when its bezier duration is over 1; a long flight is
                    // collected directly below even if an opponent kicked it.
                    notTooClose = bs.bezierEquation.mDuration > 1;
                }
                // Interceptions of an opponent's short, non-bouncing flight are judged once per
                // ball target, tracked by mLastBallPointToCheckInterupt.
                if (bps != null && bps.mSide != mPs.mSide && bs.onAir && !notTooClose && !bs.mOnBounce)
                {
                    if (bs.mPointTo != mLastBallPointToCheckInterupt)
                    {
                        mLastBallPointToCheckInterupt = bs.mPointTo;
                        // All three branches set ok to true, so the first check of a new target
                        // always takes possession. Later checks against the same target do
                        // nothing.
                        bool ok = true;
                        float disPass = Vector2.Distance(bs.mPointFrom, bs.mPointTo);
                        if (disPass < 2.6f)
                        {
                            ok = true;
                        }
                        else if (StaticData.mMultiPlayer)
                        {
                            ok = true;
                        }
                        else
                        {
                            ok = true;
                        } 
                        if (ok)
                        {
                            mPs.PossesBall();
                            bs.StopFlying();
                            ControlBall();
                            mPs.AniIdle();
                            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                            if (mnp != null)
                            {
                                mnp.BallBePossessed(mPs.mPlayerId);
                            }
                        }
                        else
                        {
                            Debug.Log("----------- IGNORE since point compair fail");
                        }
                    }
                }
                else
                {
                    // Balls from a mate, ground balls, and long or bouncing flights are collected
                    // directly.
                    mPs.PossesBall();
                    bs.StopFlying();
                    ControlBall();
                    mPs.AniIdle();
                    MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        mnp.BallBePossessed(mPs.mPlayerId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the action point is within 0.8 of the ball and the ball was played. Near
    /// the opponent goal it shoots; elsewhere it passes or knocks on. Stops push the ball slightly
    /// ahead and lock it to this player.
    /// </summary>
    private bool ProcessContactBall(int actionType, GameDirection actionDirection)
    {
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 relativePointAction = Vector2.zero;
        // Chooses the body point for the action; any other action keeps Vector2.zero, which
        // measures from the player's position.
        switch (actionType)
        {
            case CatchBallInfo.ACTION_BICYCLE_KICK:
                relativePointAction = mPs.GetLocalPointBicycle(actionDirection);
                break;
            case CatchBallInfo.ACTION_CHEST_STOP:
                relativePointAction = mPs.GetLocalPointChestStop(actionDirection);
                break;
            case CatchBallInfo.ACTION_HEADER:
                relativePointAction = mPs.GetLocalPointHeader(actionDirection);
                break;
            case CatchBallInfo.ACTION_HIGH_STOP:
                relativePointAction = mPs.GetLocalPointHighStop(actionDirection);
                break;
            case CatchBallInfo.ACTION_SLIDE_BALL:
                relativePointAction = mPs.GetLocalPointSlide(actionDirection);
                break;
        }
        Vector2 posPlayer = mPs.GetCurrentPosition() + relativePointAction;
        Vector2 posBall = bs.GetBallPosition();

        float dist = Vector2.Distance(posBall, posPlayer);
        // Every action uses the same reach of 0.8 units.
        float encDist = 0.8f;
        if (actionType == CatchBallInfo.ACTION_HEADER)
        {
            encDist = 0.8f;
        }        

        if (dist < encDist)
        {
            // Losing contenders near the player are knocked down before the ball is played.
            PushFallAllFailRegisterOpponent();
            if (actionType == CatchBallInfo.ACTION_HEADER 
                || actionType == CatchBallInfo.ACTION_SLIDE_BALL
                || actionType == CatchBallInfo.ACTION_BICYCLE_KICK)
            {
                Waypoints wp = MatchSceneScript.Instance.mGameStats.mWayPoint;
                GameSide sideGoal = Utils.ReverseGameSide(mPs.mSide);
                Vector2 posGoal = wp.GetPointMidGoal(sideGoal);
                float distContact2GoalContact = Vector2.Distance(posBall, posGoal);
                float fwRange = mTeamFieldRange.mFieldForward.GetRangeLength();
                // Within one forward-zone length of the opponent goal a header or volley becomes a
                // shot; headers shoot high and the others low.
                if (distContact2GoalContact < fwRange)
                {
                    weldarel.GGSoundManager.getInstance().playSFX("pass");
                    // Shoot ball to goal
                    float diffY = 0.4f;
				    Vector2 posShootTo = wp.GetPointMidGoal(Utils.ReverseGameSide(mPs.mSide));
                    ShootInfo si = Utils.CalculateShootInfo(mPs.GetStatsPointShoot(), diffY, mPs.GetCurrentPosition(), posShootTo);
                    if (actionType == CatchBallInfo.ACTION_HEADER)
                    {
                        bs.ShootHigh(mPs, posBall, si.mPointShootTo, si.mDuration);
                    }
                    else
                    {
                        bs.ShootLow(mPs, posBall, si.mPointShootTo, si.mDuration);
                    }
                }
                else
                {
                    FieldRange frb = mTeamFieldRange.GetFieldRangeFromXPos(posBall.x);

                    // A through ball is only allowed in the forward zone, or in the attacking
                    // midfield zone once the ball is past its half line.
                    bool canMakeSuperPass = frb.mFieldType == FieldRange.FIELD_FORWARD
                                            || (frb.HasPassedHalfFieldRange(posBall.x) && frb.mFieldType == FieldRange.FIELD_ATTACK_MF);

                    PlayerMatchInfo pmic = mTeamAi.GetPlayerMatchInfo(mPs.mPlayerId);
                    FindPassResult findPlayerRes = FindPlayerToPass();
                    ThroughBallInfo throughBallInfo = null;
                    if (pmic != null)
                    {
                        throughBallInfo = CalculateThroughBallSolution(pmic.lstMateAllAHead);
                    }
                    // Pass and through-ball targets farther than a quarter of the field width are
                    // discarded.
                    float maxDistToMate = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldWidth / 4;
                    if (findPlayerRes != null)
                    {
                        PlayerScript psPass = findPlayerRes.mGoPlayer.GetComponent<PlayerScript>();
                        float distMatePass = Vector2.Distance(psPass.GetCurrentPosition(), posBall);
                        if (distMatePass > maxDistToMate)
                        {
                            findPlayerRes = null;
                        }
                    }
                    if (throughBallInfo != null)
                    {
                        PlayerScript psThrough = throughBallInfo.mGoMate.GetComponent<PlayerScript>();
                        float distMateThrough = Vector2.Distance(psThrough.GetCurrentPosition(), posBall);
                        if (distMateThrough > maxDistToMate)
                        {
                            throughBallInfo = null;
                        }
                    }
                    if (throughBallInfo != null && canMakeSuperPass)
                    {
                        // Check if decide to make superpass
                        Vector2 bestPointRecommend = BallScript.EstimatePointPassToBounceToExpectedPoint(posBall, throughBallInfo.mPointThroughBall);
                        // The mate is sent to the recommended point, not to the through-ball
                        // point, so it runs to where this pass is aimed.
                        mTeamAi.TeamMakePass(mPs, bestPointRecommend, false);

                        FieldPlayerAI fpAiMate = throughBallInfo.mGoMate.GetComponent<FieldPlayerAI>();
                        fpAiMate.RunForAttack(bestPointRecommend);
                    }
                    else if (findPlayerRes != null)
                    {
                        PlayerScript ps = findPlayerRes.mGoPlayer.GetComponent<PlayerScript>();
                        Vector2 posTo = ps.GetCurrentPosition();
                        mTeamAi.TeamMakePass(mPs, posTo, false);
                    }
                    else
                    {
                        // With no target, the ball is knocked 3 to 5 units forward in the action
                        // direction and 1 to 2 units toward smaller y, with 1.4 times the normal
                        // pass time.
                        float xDir = Random.Range(3f, 5f);
                        float yDir = -Random.Range(1f, 2f);
                        if (actionDirection == GameDirection.Left)
                        {
                            xDir = xDir * -1;
                        }
                        Vector2 dPos = new Vector2(posBall.x + xDir, posBall.y + yDir);
                        float distKnock = Vector2.Distance(posBall, dPos);
						float AdjustRate = 1.4f;
                        float timeKnock = Utils.GetTimeToPass(distKnock).duration * AdjustRate;
                        mTeamAi.TeamMakePass(mPs, dPos, false, timeKnock);                        
                    }
                }
            }
            else if (actionType == CatchBallInfo.ACTION_CHEST_STOP || actionType == CatchBallInfo.ACTION_HIGH_STOP)
            {
                // A stop moves the ball 0.5 to 1.2 units in the action direction at the keep-ball
                // height over 0.4 s, then locks it. The lock makes other chasers in
                // UpdateChaseBall go back to waiting.
                float distMove = Random.Range(0.5f, 1.2f);
                float yBall = mPs.GetWorldSpacePointKeepBall().y;
                if (actionDirection == GameDirection.Left)
                {
                    distMove = distMove * -1;
                }
                Vector2 posMate = new Vector2(posBall.x + distMove, yBall);
                mTeamAi.TeamMakePass(mPs, posMate, false, 0.4f);
                bs.LockBall(mPs.mPlayerId);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Throttles joystick movement messages, which carry position, angle and stamina rate together.
    /// Example: with the knob unchanged a message goes out every 0.5 s; turning the knob sends one
    /// on the next tick.
    /// </summary>
    private void CheckSendDataRunByController(float deltaTime)
    {
        MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
        float angleCtrRad = mPs.mAngleControllerRad;
		// NaN never equals NaN, so a NaN angle is compared separately; otherwise an idle knob
		// would resend every frame.
		bool passSentAngle = mLastSendAngleController == angleCtrRad || (float.IsNaN(mLastSendAngleController) && float.IsNaN(angleCtrRad));
        if (Time.time - mLastTimeSendRunByController > 2f)
        {
            mCountTimeSendUnderControl = 99;
        }
        mCountTimeSendUnderControl += deltaTime;
        if (mnp != null)
        {
            // Input is sent at least every 0.5 s and at once when the knob angle changes.
            if (mCountTimeSendUnderControl > 0.5f || !passSentAngle)
            {
                mCountTimeSendUnderControl = 0;                
                float rateStamina = mPs.mRateStamina;
                mnp.PlayerRunByController(mPs.mPlayerId, mPs.GetCurrentPosition(), angleCtrRad, rateStamina);
                mLastSendAngleController = angleCtrRad;
                mLastTimeSendRunByController = Time.time;
            }
        }
    }

    /// <summary>
    /// The immunity timer is advanced before the animation check, so immunity ends on time even
    /// while an action animation plays.
    /// </summary>
    private void UpdateControllingBall(float deltaTime)
	{        
        if (mImmuneSlide)
        {
            mCountTimeImmuneSlide += deltaTime;
            if (mCountTimeImmuneSlide > TIME_IMMUNE_SLIDE)
            {
                mImmuneSlide = false;
                mCountTimeImmuneSlide = 0f;
            }
        }
        if (mPs.IsOnActionAnimation())
        {
            return;
        }
		if (!mPs.IsHasBall())
		{
			Idle(0.5f);
			return;
		}
        // Refreshes the list of mates on a 1-2 run, at most every 0.5 s.
        CheckListMateRunFor12Pass(deltaTime);

        if (mAiStyle == AiStyle.STAY_STILL_CONTROLLING_BALL)
        {
            CheckControllingBall(deltaTime);
            return;
        }
		// Run forward is the default action. MakeADribble, DashAway and DashByController switch to
		// dribble or dash, and both end back at run forward.
		if (!mControllerAction.HasTakeAction())
		{
			mControllerAction.DecideRunForward();
		}

		mControllerAction.CountActionTime(deltaTime);
        
		switch (mControllerAction.mAction)
		{
			case ControllerAction.ACTION_RUN_FORWARD:
                // The focused player runs by joystick while holding the ball. AI holders choose
                // passes, dribbles and shots by zone in ProcessRunForward.
                if (mPs.mOnFocus)
                {
                    mPs.RunByController(deltaTime);
                    CheckSendDataRunByController(deltaTime);
                }
                else
                {
                    ProcessRunForward(deltaTime);
                }                
				break;
			case ControllerAction.ACTION_DRIBBLE:
				bool reachDribble = mPs.RunToPoint(mControllerAction.mPointDribbleTo, deltaTime);
				if (reachDribble)
				{
					mControllerAction.DecideRunForward();
				}
				// Dribbles and dashes end early when stamina runs low.
				if (mPs.IsAlmostOutOfStamina())
				{
					mControllerAction.DecideRunForward();
				}
				break;
			case ControllerAction.ACTION_DASH:
				bool reachDash = mPs.DashToPoint(mControllerAction.mPointDashTo, deltaTime);
				if (reachDash)
				{
					mControllerAction.DecideRunForward();
				}
				if (mPs.IsAlmostOutOfStamina())
				{
					mControllerAction.DecideRunForward();
				}
				break;
		}
		// Runs after movement, so a ball lost during this tick idles the player for 0.3 s.
		CheckControllingBall(deltaTime);        
	}

	/// <summary>
	/// If the player faces away from the slider it is treated as 1.3 units further along its
	/// facing, which is the spot a slide must reach.
	/// </summary>
	public Vector2 GetPositionBeSlide(Vector2 posSlider)
	{
		// Example: a slider at a smaller x than a right-facing player at x 10 gives x 11.3,
		// because the player faces away from the slider.
		Vector2 posMine = mPs.GetCurrentPosition();
		bool needFwLeft = false;
		if (posSlider.x < posMine.x)
		{
			needFwLeft = true;
		}
		else
		{
			needFwLeft = false;
		}
		bool isFwLeft = mPs.mFacing == GameDirection.Left;
		bool isAlmostFw = isFwLeft == needFwLeft;
		if (isAlmostFw)
		{
			return posMine;
		}
		float dLen = 1.3f;
		if (isFwLeft)
		{
			dLen *= -1;
		}
		return posMine + new Vector2(dLen, 0);
	}

	/// <summary>
	/// Predicts where the holder will be after duration seconds at its pure speed, moving toward
	/// the current action's target. Example: speed 3 and duration 0.5 move 1.5 units toward the
	/// target.
	/// </summary>
	public Vector2 GetPositionNext(float duration)
	{
		float runSpeedPure = mPs.GetSpeedPure();
		float changeLen = duration * runSpeedPure;
		Vector2 posTarget = Vector2.zero;
		Vector2 posCurrent = mPs.GetCurrentPosition();
		switch (mControllerAction.mAction)
		{
			case ControllerAction.ACTION_RUN_FORWARD:
				// Run-forward targets a point 10 units ahead in x.
				float xTarget = mPs.mSide == GameSide.A ? 10f : -10f;
				posTarget = posCurrent + new Vector2(xTarget, 0);
				break;
			case ControllerAction.ACTION_DASH:
				posTarget = mControllerAction.mPointDashTo;
				break;
			case ControllerAction.ACTION_DRIBBLE:
				posTarget = mControllerAction.mPointDribbleTo;
				break;
		}
		// When no action matches, the target stays at the origin, so the prediction heads toward
		// the origin.
		Vector2 diff = posTarget - posCurrent;
		float distDiff = Vector2.Distance(posTarget, posCurrent);
		// Dividing by distDiff gives NaN if the target equals the current position.
		Vector2 ratio = new Vector2(diff.x / distDiff, diff.y / distDiff);
		return posCurrent + (ratio * changeLen);
	}
	
	private void CheckControllingBall(float deltaTime)
	{
        if (!mPs.IsHasBall())
        {
            Idle(0.3f);
            return;
        }
	}	
	
	/// <summary>
	/// Replaces any running ability without a check and leaves the state as it is.
	/// </summary>
	public void DodgeSlideByJump()
	{
        mAbility = new JumpAvoidAbility(gameObject, mPs.mFacing);
	}

	public void DashByController()
	{
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
		Vector2 posBall = bs.GetBallPosition();
		float angle = mPs.GetAngleController();
		
		// Dash length is 2.6 to 3.9 units along the controller angle, from the ball; it is dropped
		// if the target leaves the field.
		float len = 1.3f * Random.Range(2f, 3f);
		
		// The controller angle is used as radians. Example: angle 0 and length 3 put the target 3
		// units along +x from the ball.
		float angleRad = angle;
		float addX = Mathf.Cos(angleRad) * len;
		float addY = Mathf.Sin(angleRad) * len;
		Vector2 posTarget = posBall + new Vector2(addX, addY);
		if (Utils.IsPointInGameField(posTarget))
		{
			mControllerAction.DecideToDash(posTarget);
		}
	}
	
	public void DashAway(Vector2 posOpp)
	{
		Vector2 posCurrent = mPs.GetCurrentPosition();
		// Heads 45 degrees off straight-ahead, away from the opponent's side in y.
		float baseAngle = mPs.mSide == GameSide.A ? 0 : Mathf.PI;

		if (posOpp.y > posCurrent.y)
		{
			// Down
			float addAngle = mPs.mSide == GameSide.A ? -Mathf.PI / 4 : Mathf.PI / 4;
			baseAngle += addAngle;
		}
		else
		{
			// Up
			float addAngle = mPs.mSide == GameSide.A ? Mathf.PI / 4 : -Mathf.PI / 4;
			baseAngle += addAngle;
		}
		
		// Example: side A with the opponent above (larger y) heads at -45 degrees for 3.9 to 5.2
		// units.
		float randMoveRate = 1.3f * Random.Range(3f, 4f);
		
		float addX = Mathf.Cos(baseAngle) * randMoveRate;
		float addY = Mathf.Sin(baseAngle) * randMoveRate;
		Vector2 posTarget = posCurrent + new Vector2(addX, addY);
		
		if (Utils.IsPointInGameField(posTarget))
		{
			mControllerAction.DecideToDash(posTarget);
		}
	}
	
	/// <summary>
	/// Routes by the zone the holder is standing in, not by its role. The defensive zone, and
	/// anything that is not one of the other three, goes to the CB routine.
	/// </summary>
	private void ProcessRunForward(float deltaTime)
	{
		FieldRange frCurrent = mTeamFieldRange.GetFieldRangeFromXPos(mPs.GetCurrentPosition().x);
		if (frCurrent.mFieldType == FieldRange.FIELD_ATTACK_MF)
		{
			FindAttackTacticInRangeAMF(deltaTime);
		}
		else if (frCurrent.mFieldType == FieldRange.FIELD_FORWARD)
		{
            FindAttackTacticInRangeFW(deltaTime);
		}
		else if (frCurrent.mFieldType == FieldRange.FIELD_DEFENSE_MF)
		{
			FindAttackTacticInRangeDM(deltaTime);
		}
		else
		{
			FindAttackTacticInRangeCB(deltaTime);
		}
	}

	/// <summary>
	/// Asks BigUpdate to end the running ability once delayCancel seconds of further ability ticks
	/// have passed, falling backward if fallOff is true.
	/// </summary>
	public void MarkCancelAbility(bool fallOff, float delayCancel = 1f)
	{
        this.mMarkCancelAbility = true;
        this.mFallAfterAbility = fallOff;
        this.mCountDelayCancelAbiltiy = 0;
        this.mTimeDelayCancelAbility = delayCancel;
    }

	public void PerformBurnOut(float sleepDuration)
	{
		// A running ability is never replaced by these status effects.
		if (mAbility != null && !mAbility.mDone)
		{
			return;
		}
        // Sets Wait after starting the effect, so when the ability ends the player goes back to
        // waiting at its last wait point. The injury, creep and stun methods below work the same
        // way.
        this.mAbility = new FireBurnAbility(mPs.gameObject, sleepDuration);
        Wait();
    }

    public void PerformFallInjury(float injuryDuration)
    {
        if (mAbility != null && !mAbility.mDone)
        {
            return;
        }
        this.mAbility = new FallInjuryAbility(mPs.gameObject, injuryDuration);
        Wait();
    }

    public void PerformFallCreep(float creepDuration)
    {
        if (mAbility != null && !mAbility.mDone)
        {
            return;
        }
        this.mAbility = new FallCreepAbility(mPs.gameObject, creepDuration);
        Wait();
    }

    public void PerformFallStun(float stunDuration, GameDirection fallDirection)
    {
        if (mAbility != null && !mAbility.mDone)
        {
            return;
        }
        this.mAbility = new FallStunAbility(mPs.gameObject, stunDuration, fallDirection);
        Wait();
    }

	/// <summary>
	/// Unlike the status effects, the dribble abilities replace any running ability and leave
	/// mState unchanged.
	/// </summary>
	public void PerformBlinkDribbleAbility(GameObject goOpponent = null)
	{
        this.mAbility = new BlinkDribbleAbility(gameObject, goOpponent);
    }

	public void PerformDashDribbleAbility(GameObject goOpponent = null)
	{
		GGSoundManager.getInstance().playSFX("slide_wolf");
        this.mAbility = new DashDribbleAbility(gameObject, goOpponent);
    }

	/// <summary>
	/// Records the tackle style, starts the slide and sends the target and skill id; a normal slide
	/// sends -1 as its skill. Wait is set so the player waits once the slide ends.
	/// </summary>
	public void PerformSuperSlideAbility(GameObject goOpponent, int slideSkillId)
	{
        mPs.mLastTackleStyle = TackleStyle.SLIDE;
        this.mAbility = new SuperSlideAbility(gameObject, goOpponent, slideSkillId);

        // Send superslide socket
        MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
        if (mnp != null)
        {
            int oppId = goOpponent.GetComponent<PlayerScript>().mPlayerId;
            mnp.PlayerMakeSlide(mPs.mPlayerId, oppId, slideSkillId);
        }
        Wait();
    }

	public void PerformNormalSlideAbility(GameObject goOpponent)
	{
        mPs.mLastTackleStyle = TackleStyle.SLIDE;
        this.mAbility = new NormalSlideAbility(gameObject, goOpponent);
        // Send normal slide socket
        MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
        if (mnp != null)
        {
            int oppId = goOpponent.GetComponent<PlayerScript>().mPlayerId;
            mnp.PlayerMakeSlide(mPs.mPlayerId, oppId, -1);
        }
        Wait();
    }

    /// <summary>
    /// Slides along an angle with no target and uses the non-target network message.
    /// </summary>
    public void PerformNormalSlideAbility(float angleSlide)
    {
        mPs.mLastTackleStyle = TackleStyle.SLIDE;
        this.mAbility = new NormalSlideAbility(gameObject, angleSlide);

        // Send normal slide socket
        MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
        if (mnp != null)
        {
            mnp.PlayerMakeSlideNonTarget(mPs.mPlayerId, angleSlide, -1);
        }
        Wait();
    }

    private void MakeADribble(GameObject goOpponent)
	{
		if (mPs.IsOnActionAnimation() || !mPs.IsHasBall())
		{
			return;
		}
        // With no opponent given, nothing is done and the current controller action carries on.
        if (goOpponent == null)
        {
            return;
        }
        // The team-wide dribble skill gives a 50% chance, then a coin flip between blink and dash,
        // and is consumed on use.
        if (mTeamAi.mSkillDribbleAvaiable)
        {
            bool uSkill = Utils.GetAChance(50);
            if (uSkill)
            {
                bool isBlink = Utils.GetAChance(50);
                if (isBlink)
                {
                    PerformBlinkDribbleAbility(goOpponent);
                }
                else
                {
                    PerformDashDribbleAbility(goOpponent);
                }
                mTeamAi.mSkillDribbleAvaiable = false;
                return;
            } 
        }
		// Otherwise either a dash or a dribble sets a new target 45 degrees off straight ahead,
		// away from the opponent in y.
		PlayerScript opPs = goOpponent.GetComponent<PlayerScript>();
		Vector2 posOpp = opPs.GetCurrentPosition();
		Vector2 posCurrent = mPs.GetCurrentPosition();
		float dis = Vector2.Distance(posOpp, posCurrent);
		
		int dashPercent = 30;
		// Within 1.3 units the dash chance rises from 30% to 70%.
		if (dis < 2 * 0.65f)
		{
			dashPercent = 70;
		}
		bool doDash = Utils.GetAChance(dashPercent);
		if (doDash)
		{
			DashAway(posOpp);
		}
		else
		{
			float baseAngle = mPs.mSide == GameSide.A ? 0 : Mathf.PI;
			
			if (posOpp.y > posCurrent.y)
			{
				// Down
				float addAngle = mPs.mSide == GameSide.A ? -Mathf.PI / 4 : Mathf.PI / 4;
				baseAngle += addAngle;
			}
			else
			{
				// Up
				float addAngle = mPs.mSide == GameSide.A ? Mathf.PI / 4 : -Mathf.PI / 4;
				baseAngle += addAngle;
			}
			
			// The dribble target is 3.9 to 5.2 units away. If it falls outside the field the
			// holder keeps its current action.
			float randMoveRate = 1.3f * Random.Range(3f, 4f);
			
			float addX = Mathf.Cos(baseAngle) * randMoveRate;
			float addY = Mathf.Sin(baseAngle) * randMoveRate;
			Vector2 posTarget = posCurrent + new Vector2(addX, addY);
			
			if (Utils.IsPointInGameField(posTarget))
			{
				mControllerAction.DecideToDribble(posTarget);
			}
		}		
	}

    /// <summary>
    /// Scores mates for a 1-2 pass. Busy mates get -9999; too far or too close and a low pass
    /// blocked within 0.65 of its line get penalties; no close opponent ahead and a pass faster
    /// than the closest opponent's run get bonuses.
    /// </summary>
    private FindPassResult FindPlayerToPass12()
    {
        List<PassOption> lstMates = mTeamAi.GetListMatePassToInRightAngle(gameObject);

        
        // Scores: too far -999, too close -100, a low pass that can be blocked -100, +1 when no
        // opponent is close ahead of the passer and +1 when the pass beats the closest opponent's
        // run. Example: a mate at a good range with a clear line and a slower chaser scores 2, or
        // 1 if the passer has an opponent close ahead.
        float tooFarScore = -999f;
        float markAgressiveScore = -100;
        float markInMindScore = -100;
        float mateStandAloneScore = 1f;
        float mateChasedMorePiKickScore = 1f;
        
        float radiusCheckOpponent = 0.65f;
        // Check if in opp agressive group
        UnityEngine.Vector2 posMy = mPs.GetCurrentPosition();
        List<PlayerWrapper> lstPwOpp = mTeamAi.GetListWrapperPlayerOpponent();
		
        foreach (PassOption po in lstMates)
        {
            po.mScore = 0;
            PlayerScript psPass = po.mGoPlayer.GetComponent<PlayerScript>();
            FieldPlayerAI fpAi = po.mGoPlayer.GetComponent<FieldPlayerAI>();
            if (psPass.IsOnActionAnimation() || fpAi.IsOnActionState())
            {
                po.mScore = -9999f;
                continue;
            }
            Vector2 posPass = psPass.GetCurrentPosition();
            float distMatePass = Vector2.Distance(posPass, mPs.GetCurrentPosition());
			if (po.mDistToControllingPlayer > DISTANCE_TOO_FAR_FOR_PASS_12)
            {                
                po.mScore += tooFarScore;
                po.mStrScore += "\n - 12 Pass: Mate too far";
			}

            if (po.mDistToControllingPlayer < DISTANCE_TOO_CLOSE_FOR_PASS)
            {
                po.mScore += markInMindScore;
                po.mStrScore += "\n - 12 Pass: Mate too close";
			}
			
			bool isPassThroughOpp = false;
			foreach (PlayerWrapper pw in lstPwOpp)
			{
				Vector2 posOppCheck = pw.mPs.GetCurrentPosition();
				float distCheck = Utils.GetDistanceFromPointToLine(posOppCheck, posMy, posPass, true);
				if (distCheck < radiusCheckOpponent)
				{
					isPassThroughOpp = true;
                    break;
				}
			}
			
			// Pass time and type depend only on distance, so the blocking penalty applies only
			// when GetTimeToPass picks a low pass.
			PassTimeAndType pt = Utils.GetTimeToPass(distMatePass);
			if (isPassThroughOpp && pt.type == BallScript.TYPE_PASS_LOW)
			{
				po.mScore += markAgressiveScore;
                po.mStrScore += "\n - 12 Pass: Can be block";
			}

            
            // This info belongs to the passer, not the mate, so a missing entry or missing
            // opponent stops scoring for all remaining mates with their partial scores.
            PlayerMatchInfo pmic = mTeamAi.GetPlayerMatchInfo(mPs.mPlayerId);
			if (pmic == null)
            {
                break;
            }
            int numberOppSurround = pmic.lstOpponentCloseAHead.Count;
            if (numberOppSurround == 0)
            {
                po.mScore += mateStandAloneScore;
                po.mStrScore += "\n - 12 Pass: Stand Alone";
			}
            GameObject goOppClosest = pmic.GetClosestOpponent();
            if (goOppClosest == null)
            {
                break;
            }

            PlayerScript psOppClosest = goOppClosest.GetComponent<PlayerScript>();
            float distOppMate = Vector2.Distance(posPass, psOppClosest.GetCurrentPosition());

            float timePass = pt.duration;
            // Example: a chaser 4 units from the mate with speed 2 needs 2 s, so a 1.5 s pass
            // earns the bonus.
            float timeOppRun = distOppMate / psOppClosest.GetSpeedPure();
            bool noOppChase = timePass < timeOppRun;

            if (noOppChase)
            {
                po.mScore += mateChasedMorePiKickScore;
                po.mStrScore += "\n + 12 Pass: No opp can chase";
			}
        }		
		
		// numOkPass only feeds the log line below.
		float numOkPass = 0;
		foreach (PassOption po in lstMates)
		{
			if (po.mScore > -999f)
            {
				numOkPass += 1;
			}
			Debug.Log("------- Debug score pass: " + po.mGoPlayer.name + " : " + po.mScore + " : " + po.mStrScore);
		}
		Debug.Log("------------- Find result ok pass: " + numOkPass);
		
        PassOption poBest = Utils.GetPassOptionByScore(lstMates);

        if (poBest == null)
        {
            return null;
        }

        if (poBest != null)
        {
            int qual = FindPassResult.POSITION_QUALITY_GOOD;
            // Results below FLT_CHOICE_QUALITY are marked bad. FindAttackTacticInRangeDM and CB
            // pass to bad targets less often.
            if (poBest.mScore < FindPassResult.FLT_CHOICE_QUALITY)
            {
                qual = FindPassResult.POSITION_QUALITY_BAD;
            }
            return new FindPassResult(poBest.mGoPlayer, qual, poBest);
        }
        return null;
    }

    /// <summary>
    /// Same scoring as the 1-2 search, but it rewards mates ahead and puts mates behind at -1000.
    /// Any best score below -500 counts as no pass.
    /// </summary>
    private FindPassResult FindPlayerToPass()
    {
        List<PassOption> lstMates = mTeamAi.GetListMatePassToInRightAngle(gameObject);

        // Example: a mate ahead, at a good range, with a clear line and no faster chaser scores 2.
        // The same mate behind scores -999 and is rejected by the -500 cut below.
        float mateAheadScore = 1f;
        float tooFarScore = -1f;
        float mateBehindScore = -1000;
        float markAgressiveScore = -100;
        float markInMindScore = -100;
        float mateChasedMorePiKickScore = 1f; 
        
        float radiusCheckOpponent = 0.65f;
        // Check if in opp agressive group
        UnityEngine.Vector2 posMy = mPs.GetCurrentPosition();
        List<PlayerWrapper> lstPwOpp = mTeamAi.GetListWrapperPlayerOpponent();
		
        foreach (PassOption po in lstMates)
        {
            po.mScore = 0;
            PlayerScript psPass = po.mGoPlayer.GetComponent<PlayerScript>();
            FieldPlayerAI fpAi = po.mGoPlayer.GetComponent<FieldPlayerAI>();
            if (psPass.IsOnActionAnimation() || fpAi.IsOnActionState())
            {
                po.mScore = -9999f;
                continue;
            }
            
            Vector2 posPass = psPass.GetCurrentPosition();
            float distMatePass = Vector2.Distance(posPass, mPs.GetCurrentPosition());
			if (po.mDistToControllingPlayer > DISTANCE_TOO_FAR_FOR_PASS)
            {                
                po.mScore += tooFarScore;
                po.mStrScore += "\n - : Mate too far";
			}

            if (po.mDistToControllingPlayer < DISTANCE_TOO_CLOSE_FOR_PASS)
            {
                po.mScore += markInMindScore;
                po.mStrScore += "\n - : Mate too close";
			}
			
			bool isPassThroughOpp = false;
			foreach (PlayerWrapper pw in lstPwOpp)
			{
				Vector2 posOppCheck = pw.mPs.GetCurrentPosition();
				float distCheck = Utils.GetDistanceFromPointToLine(posOppCheck, posMy, posPass, true);
				if (distCheck < radiusCheckOpponent)
				{
					isPassThroughOpp = true;
                    break;
				}
			}
			
			PassTimeAndType pt = Utils.GetTimeToPass(distMatePass);
			if (isPassThroughOpp && pt.type == BallScript.TYPE_PASS_LOW)
			{
				po.mScore += markAgressiveScore;
                po.mStrScore += "\n - : Can be block";
			}

            bool isOkForward = false;

            if (mPs.mSide == GameSide.A)
            {
                if (posPass.x > posMy.x)
                {
                    isOkForward = true;
                }
            }
            else
            {
                if (posPass.x < posMy.x)
                {
                    isOkForward = true;
                }
            }
            if (isOkForward)
            {
                po.mScore += mateAheadScore;
                po.mStrScore += "\n + : Mate ahead";
			}
            else
            {
                po.mScore += mateBehindScore;
                po.mStrScore += "\n + : Mate behind";
			}

            // As in the 1-2 search, missing match info or a missing closest opponent stops scoring
            // early and leaves the remaining mates with partial scores.
            PlayerMatchInfo pmic = mTeamAi.GetPlayerMatchInfo(mPs.mPlayerId);

            if (pmic == null)
            {
                break;
            }
            GameObject goOppClosest = pmic.GetClosestOpponent();
            if (goOppClosest == null)
            {
                break;
            }

            PlayerScript psOppClosest = goOppClosest.GetComponent<PlayerScript>();
            float distOppMate = Vector2.Distance(posPass, psOppClosest.GetCurrentPosition());

            float timePass = pt.duration;
            float timeOppRun = distOppMate / psOppClosest.GetSpeedPure();
            bool noOppChase = timePass < timeOppRun;

            if (noOppChase)
            {
                po.mScore += mateChasedMorePiKickScore;
                po.mStrScore += "\n + : No opp can chase";
			}
        }
		float numOkPass = 0;
		foreach (PassOption po in lstMates)
		{
			if (po.mScore > -999f)
            {
				numOkPass += 1;
			}
			Debug.Log("------- Debug score pass: " + po.mGoPlayer.name + " : " + po.mScore + " : " + po.mStrScore);
		}
		Debug.Log("------------- Find result ok pass: " + numOkPass);
		
        PassOption poBest = Utils.GetPassOptionByScore(lstMates);

        if (poBest == null)
        {
            return null;
        }

        // Rejects any best choice pulled down by a behind, busy, too-close or blocked penalty.
        if (poBest.mScore < -500)
        {
            return null;
        }

        if (poBest != null)
        {
            int qual = FindPassResult.POSITION_QUALITY_GOOD;
            if (poBest.mScore < FindPassResult.FLT_CHOICE_QUALITY)
            {
                qual = FindPassResult.POSITION_QUALITY_BAD;
            }
            return new FindPassResult(poBest.mGoPlayer, qual, poBest);
        }
        return null;
    }

    /// <summary>
    /// Example: with 0.3 s ticks the list is refreshed every other tick. Setting the counter to 99
    /// elsewhere forces a refresh on the next call.
    /// </summary>
    private void CheckListMateRunFor12Pass(float deltaTime)
    {
        mCountCheckMateRun12 += deltaTime;
        if (mCountCheckMateRun12 > 0.5f)
        {
            mLstMateRun12 = mTeamAi.GetListWrapperPlayerRun12();
            mCountCheckMateRun12 = 0;
        }
    }

    /// <summary>
    /// Passes 3 units ahead of the first running mate with no opponents close or able to tackle
    /// ahead of it.
    /// </summary>
    private bool ProcessPassToRun12Player()
    {
        if (mLstMateRun12 == null || mLstMateRun12.Count == 0)
        {
            return false;
        }
        foreach (PlayerWrapper pw in mLstMateRun12)
        {
            PlayerMatchInfo pmi = mTeamAi.GetPlayerMatchInfo(pw.mPs.mPlayerId);
            int oppCloseIn3UnitSize = pmi.lstOpponentCloseAHead.Count; 
            int oppCanTackleCloseIn3UnitSize = pmi.lstOpponentCanTackleAHead.Count;            
            if (oppCloseIn3UnitSize == 0 && oppCanTackleCloseIn3UnitSize == 0)
            {
                PlayerScript ps = pw.mPs;
                // The pass goes 3 units along the runner's facing, so it lands in front of a
                // runner heading toward goal. Only the first runner in the list with nobody close
                // ahead is used.
                float moveUnit = 3f;
                if (ps.mFacing == GameDirection.Left)
                {
                    moveUnit *= -1;
                }
                UnityEngine.Vector2 posBall = ps.GetCurrentPosition() + new UnityEngine.Vector2(moveUnit, 0);
                mTeamAi.TeamMakePass(mPs, posBall, true);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Attacking midfield holder: keeps running forward, serves a 1-2 runner first, and only acts
    /// under pressure. Past the zone's half line it uses a through ball, a 1-2, a shot or a
    /// dribble; before it, a 50/50 choice between a pass and a dribble.
    /// </summary>
    private void FindAttackTacticInRangeAMF(float deltaTime)
    {
        mPs.RunForward(deltaTime);
        Vector2 posMe = mPs.GetCurrentPosition();
        PlayerMatchInfo pmiController = mTeamAi.GetPlayerMatchInfo(mPs.mPlayerId);
        if (pmiController == null)
        {
            return;
        }
        // mActionControllingAvailable gates every decision below, so the holder only runs forward
        // until PlayerScript allows an action.
        if (!mPs.mActionControllingAvailable)
        {
            return;
        }
        if (mLstMateRun12 != null && mLstMateRun12.Count > 0)
        {
            bool hasPassed = ProcessPassToRun12Player();
            if (hasPassed)
            {
                return;
            }
        }

        FieldRange frCurrent = mTeamFieldRange.GetFieldRangeFromXPos(posMe.x);


        bool passSuggestAmf = false;

        // Pass or dribble only under pressure: an opponent close ahead, or one behind while out of
        // stamina.
        if (pmiController.lstOpponentCloseAHead.Count >= 1
                || (pmiController.lstOpponentCloseBehind.Count >= 1 && mPs.IsAlmostOutOfStamina()))
        {
            passSuggestAmf = true;
        }


        if (passSuggestAmf)
        {            
            bool isPassHalfField = frCurrent.HasPassedHalfFieldRange(posMe.x);
            if (isPassHalfField)
            {
                FindAttackTacticInRangeAMFWhenPassHalfRange(pmiController);                
            }
            else
            {
                // Low stamina forces a pass and having no pass target forces a dribble. When both
                // are true the dribble wins because it is checked last, which also keeps a null
                // result from being passed to.
                bool doDribble = Utils.GetAChance(50);
                bool isOutOfStamina = mPs.IsAlmostOutOfStamina();
                FindPassResult findPlayerRes = FindPlayerToPass();
				
				if (isOutOfStamina)
				{
					doDribble = false;
				}
				
                if (findPlayerRes == null)
				{
					doDribble = true;
				}
                
                if (doDribble)
                {
                    GameObject goDribble = pmiController.GetClosestOpponentAHead();
                    MakeADribble(goDribble);
                }
                else
                {
                    PlayerScript psTo = findPlayerRes.mGoPlayer.GetComponent<PlayerScript>();
                    Vector2 posTo = psTo.GetCurrentPosition();
                    mTeamAi.TeamMakePass(mPs, posTo, true);
                }
            }
        }
    }

    private void FindAttackTacticInRangeAMFWhenPassHalfRange(PlayerMatchInfo pmiController)
    {
        ThroughBallInfo throughBallInfo = CalculateThroughBallSolution(pmiController.lstMateAllAHead);
        // Through balls are forced when stamina is low and skipped when none exist; a 1-2 is only
        // tried when no through ball exists.
        bool skipThroughBall = Utils.GetAChance(50);
        bool isOutOfStamina = mPs.IsAlmostOutOfStamina();
        if (isOutOfStamina)
        {
            skipThroughBall = false;
        }
        if (throughBallInfo == null)
        {
            skipThroughBall = true;
        }
        bool tryPass12 = Utils.GetAChance(70);
        if (throughBallInfo != null)
        {
            tryPass12 = false;
        }
        int oppCloseAHeadSize = pmiController.lstOpponentCloseAHead.Count;
        int amfCanTackleSize = pmiController.lstOpponentCanTackleAHead.Count;
        
        // A 1-2 needs at most one opponent close ahead, at most two able to tackle ahead, the
        // team's 1-2 to be available and a 70% roll.
        if (oppCloseAHeadSize <= 1 && amfCanTackleSize <= 2 && mTeamAi.mRun12Available && tryPass12)
        {
            FindPassResult findPlayerRes = FindPlayerToPass12();
            if (findPlayerRes != null)
            {
                PlayerScript psTo = findPlayerRes.mGoPlayer.GetComponent<PlayerScript>();
                Vector2 posTo = psTo.GetCurrentPosition();
                mTeamAi.TeamMakePass(mPs, posTo, true);
                // Cooldown
                SetRunFor12Pass();
                // Starting a 1-2 consumes the team's availability and makes the passer run on; the
                // 99 forces the next run-list refresh.
                mTeamAi.ResetRun12();
				mCountCheckMateRun12 = 99;
				return;
            }
        }
        if (!skipThroughBall)
        {
            BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
            // 40% of through balls are lofted toward a bounce point and the rest go low straight
            // to the through-ball point; either way the mate runs to the through-ball point.
            bool useHighPass = Utils.GetAChance(40);
            if (useHighPass)
            {
                Vector2 bestPointRecommend = BallScript.EstimatePointPassToBounceToExpectedPoint(bs.GetBallPosition(), throughBallInfo.mPointThroughBall);
                mTeamAi.TeamMakeHighPass(mPs, bestPointRecommend, true);
            }
            else
            {
                mTeamAi.TeamMakePass(mPs, throughBallInfo.mPointThroughBall, true);
            }
			
			FieldPlayerAI fpAiMate = throughBallInfo.mGoMate.GetComponent<FieldPlayerAI>();
			fpAiMate.RunForAttack(throughBallInfo.mPointThroughBall);
        }
        else
        {
            Vector2 posPs = mPs.GetCurrentPosition();
            FieldRange frPass = mTeamFieldRange.GetFieldRangeFromXPos(posPs.x);
            bool isPassPoint34Field = frPass.HasPassedThreeFourthFieldRange(posPs.x);

            InBoxAttack ibaMethod = Utils.CalculateInBoxAttackMethod(mPs);

            // Without a through ball the holder shoots 40% of the time when it is past
            // three-quarters of the current zone and the in-box verdict is a direct shot;
            // otherwise it dribbles.
            int perShootTo34 = 40;
            bool doShout34 = Utils.GetAChance(perShootTo34);

            if (doShout34 && isPassPoint34Field && ibaMethod == InBoxAttack.DIRECT_SHOT)
            {
                ShootToOpponentGoal();
            }
            else
            {
                GameObject goOppClosest = pmiController.GetClosestOpponentAHead();
                MakeADribble(goOppClosest);
            }
        }
    }

    private void ShootToOpponentGoal()
    {
        Waypoints wp = MatchSceneScript.Instance.mGameStats.mWayPoint;
		
        // The y spread allowed for the shot target when CalculateShootInfo picks a point; a
        // smaller value aims closer to the goal centre.
        float diffYMax = 0.8f;
		
		bool canMakeSkill = false;
		int skillToShoot = -1;
		bool uShootSpSkill = false;

        List<int> lstSkill = mPs.GetListSkillId();
        List<int> lstSkillShoot = Skill.GetListSkillShoot(lstSkill);

        // Human-controlled teams need a shoot skill and a comparator check; AI teams draw a random
        // skill by a configured chance.
        if (lstSkillShoot.Count > 0 || !mTeamAi.mUnderControl)
        {
            uShootSpSkill = true;
        }

        if (uShootSpSkill)
        {
            if (mTeamAi.mUnderControl)
            {
                canMakeSkill = PlayerPointComparator.CanMakeShootSkill(gameObject);
                if (canMakeSkill)
                {
                    skillToShoot = lstSkillShoot[Utils.GetRandomInt(0, lstSkillShoot.Count - 1)];
                }
            }
            else
            {
                canMakeSkill = Utils.GetAChance(Constants.GetPercentAiMakeShootSkill());
                if (canMakeSkill)
                {
                    skillToShoot = Skill.GetRandomShootSkill();
                }
            }
        }
        
        Vector2 posShootTo = wp.GetPointMidGoal(Utils.ReverseGameSide(mPs.mSide));
        
		// Calculate diff point y to make power shoot
		ShootInfo si = Utils.CalculateShootInfo(mPs.GetStatsPointShoot(), diffYMax, mPs.GetCurrentPosition(), posShootTo);
		
		// Power shots depend on position and target; without one, or without a positive skill id,
		// a normal timed shot is taken.
		bool canMakePowerShot = Utils.IsOkForPowerShot(mPs.GetCurrentPosition(), si.mPointShootTo, mPs.mSide);
		// Special shots need a positive skill id and a position that allows a power shot.
		if (skillToShoot > 0 && canMakePowerShot)
		{
			Debug.Log("------- AI Make special shot:" + gameObject.name + " - is has ball:" + mPs.IsHasBall()
						+ " -- skill shot: " + skillToShoot);
			// GameObject.Find finds the scene's Canvas by name; the sky effect is skipped when it
			// has no CanvasScript.
			GameObject goGameCanvas = GameObject.Find("Canvas");
			CanvasScript canvasScript = goGameCanvas.GetComponent<CanvasScript>();
			if (canvasScript != null)
            {
                canvasScript.DarkenTheSky(mPs);
            }
            
            mPs.SpecialShootTo(si.mPointShootTo, skillToShoot);
		}
		else
		{
            mPs.ShootTo(si.mPointShootTo, si.mDuration);
        }
    }

    /// <summary>
    /// Forward-zone holder: once an in-box plan exists it is carried out; otherwise the holder runs
    /// forward and, when actions are allowed, chooses a plan.
    /// </summary>
    private void FindAttackTacticInRangeFW(float deltaTime)
	{
        // Once an in-box plan exists it runs to its x line, then shoots or passes; stamina running
        // low triggers the action early.
        if (mInBoxAction.HasDecided())
        {
            ProcessInBoxAction(deltaTime);
            return;
        }
        
		mPs.RunForward(deltaTime);
        if (!mPs.mActionControllingAvailable)
        {
            return;
        }
        PlayerMatchInfo pmiController = mTeamAi.GetPlayerMatchInfo(mPs.mPlayerId);
        if (pmiController == null)
        {
            return;
        }
        FindInBoxAttackWay();
    }

    private void ProcessInBoxAction(float deltaTime)
    {
        // hasReachToPoint compares x only, so the plan goes off once the holder crosses the
        // target's x line, whatever its y.
        Vector2 posCurrent = mPs.GetCurrentPosition();
        Vector2 posTo = mInBoxAction.mPointRunTo;
        bool outOfStamina = mPs.IsAlmostOutOfStamina();
        bool hasReachToPoint = false;
        if (mPs.mSide == GameSide.A)
        {
            hasReachToPoint = posCurrent.x >= posTo.x;
        }
        else
        {
            hasReachToPoint = posCurrent.x <= posTo.x;
        }
        switch (mInBoxAction.mAction)
        {
            case InBoxAction.MAKE_DIRECT_SHOT:
                if (hasReachToPoint || outOfStamina)
                {
                    ShootToOpponentGoal();
                }
                else
                {
                    mPs.RunToPoint(mInBoxAction.mPointRunTo, deltaTime);
                }
                break;
            case InBoxAction.PASS_ACROSS_GOAL:
                if (hasReachToPoint || outOfStamina)
                {
                    GameObject goMateNearGoal = mTeamAi.GetPlayerNearestOpponentGoalInFieldRange(FieldRange.FIELD_FORWARD, mPs.mPlayerId);
                    if (goMateNearGoal != null)
                    {
                        Vector2 posMe = mPs.GetCurrentPosition();
                        Vector2 posMateNearGoal = goMateNearGoal.GetComponent<PlayerScript>().GetCurrentPosition();
                        float disMe2Mate = Vector2.Distance(posMe, posMateNearGoal);
                        float xKickNearDisMax = 0;
                        // For targets over 7.8 units away, the pass aims 2.6 units beyond the mate
                        // toward the opponent goal. The pass line is then extended 1.2 times past
                        // that point.
                        if (disMe2Mate > 7.8f)
                        {
                            if (mPs.mSide == GameSide.A)
                            {
                                xKickNearDisMax = 2.6f;
                            }
                            else
                            {
                                xKickNearDisMax = -2.6f;
                            }
                        }
                        float xGoalToAttack = posMateNearGoal.x + xKickNearDisMax;
                        float yGoalToAttack = posMateNearGoal.y;
                        Vector2 posGoalToAttack = new Vector2(xGoalToAttack, yGoalToAttack);
                        
                        Vector2 toGoalDir = posGoalToAttack - posMe;
                        float dist = Vector2.Distance(posMe, posGoalToAttack);
                        // Example: 10 units to the aim point give a 12-unit pass along the same
                        // line, taking 1.4 times the normal pass time.
                        Vector2 normDir = new Vector2(toGoalDir.x / dist, toGoalDir.y / dist);
                        float lenPass = dist * 1.2f;
                        Vector2 posJoinAttackMatePass = posMe + new Vector2(normDir.x * lenPass, normDir.y * lenPass);

                        float distPass = Vector2.Distance( mPs.GetCurrentPosition(), posJoinAttackMatePass);
						float AdjustRate = 1.4f;
						float timePass = Utils.GetTimeToPass(distPass).duration * AdjustRate;						
						mPs.LowPassTo(posJoinAttackMatePass, timePass);
                    }
                    else
                    {
                        // Shoot to goal
                        ShootToOpponentGoal();
                    }
                }
                else
                {
                    mPs.RunToPoint(mInBoxAction.mPointRunTo, deltaTime);
                }
                break;
            case InBoxAction.PASS_FOR_HEADER:
                if (hasReachToPoint || outOfStamina)
                {
                    Vector2 posPassHeader = GetPointToPassHeader();
                    float distPass = Vector2.Distance(mPs.GetCurrentPosition(), posPassHeader);
					float AdjustRate = 1.3f;
					float time = Utils.GetTimeToPass(distPass).duration * AdjustRate;
					mPs.HighPassTo(posPassHeader, time);
                }
                else
                {
                    mPs.RunToPoint(mInBoxAction.mPointRunTo, deltaTime);
                }
                break;
        }        
    }

    /// <summary>
    /// Example: goal width 3, side A, player below the goal centre: y lands 2.4 to 4.2 above the
    /// centre. A forward mate, if there is one, sets x to 2.6 beyond it.
    /// </summary>
    public Vector2 GetPointToPassHeader()
    {
        Waypoints wp = MatchSceneScript.Instance.mGameStats.mWayPoint;
        Vector2 posCurent = mPs.GetCurrentPosition();
        Vector2 posGoal = mPs.mSide == GameSide.A ? wp.pointMidGoalB : wp.pointMidGoalA;
        float goalWidth = wp.mGoalWidth;
        GameObject goMateNearGoal = mTeamAi.GetPlayerNearestOpponentGoalInFieldRange(FieldRange.FIELD_FORWARD, mPs.mPlayerId);

        float diffPassX = Random.Range(0.1f, 0.4f) * goalWidth * (mPs.mSide == GameSide.A ? 1 : -1);
        // The cross lands 0.8 to 1.4 goal widths beyond the goal centre on this player's side in
        // y, and 0.1 to 0.4 widths further ahead in x, or 2.6 beyond the nearest forward mate.
        float diffPassY = Random.Range(0.8f, 1.4f) * goalWidth * (posCurent.y < posGoal.y ? 1 : -1);
        float posYOffsideToGoal = posGoal.y + diffPassY;
        float posXOffsideToGoal = posCurent.x + diffPassX;
        if (goMateNearGoal != null)
        {
            Vector2 posMateNearGoal = goMateNearGoal.GetComponent<PlayerScript>().GetCurrentPosition();

            float xKickNearDisMax = 0;
            if (mPs.mSide == GameSide.A)
            {
                xKickNearDisMax = 2.6f;

            }
            else
            {
                xKickNearDisMax = -2.6f;
            }
            posXOffsideToGoal = posMateNearGoal.x + xKickNearDisMax;
        }
        return new Vector2(posXOffsideToGoal, posYOffsideToGoal);
    }

    /// <summary>
    /// Example: a field width of 12 gives a pass of 10.2 units along the angle.
    /// </summary>
    public Vector2 GetPointToPassHeader(float anglePass)
    {
        MatchSceneScript gm = MatchSceneScript.Instance;
        // Pass length is 0.85 of the field width along the given angle.
        float	passDist = gm.mGameStats.mWayPoint.mFieldWidth * 0.85f;
		float addX = passDist * Mathf.Cos(anglePass);
		float addY = passDist * Mathf.Sin(anglePass);
		
		Vector2 posPass = mPs.GetCurrentPosition() + new Vector2(addX, addY);
		
        return posPass;
    }

    /// <summary>
    /// Chooses the in-box plan and its x line. The y stays at the holder's current y, so the holder
    /// carries the ball straight ahead.
    /// </summary>
    private void FindInBoxAttackWay()
    {
        Vector2 posPlayerCurrent = mPs.GetCurrentPosition();

        FieldRange frCurrent = mTeamFieldRange.GetFieldRangeFromXPos(posPlayerCurrent.x);
        
        InBoxAttack inBoxWay = Utils.CalculateInBoxAttackMethod(mPs);

        // Distances are measured from the backward line of the zone the holder is in, so the
        // target x does not depend on where in that zone the holder stands.
        float xLineBack = frCurrent.GetXLineRangeBackward();

        float rangeLen = frCurrent.GetRangeLength();

        float xForward = xLineBack;
        // Crosses and header passes carry the ball 60 to 80% into the current zone; direct shots
        // only 10 to 40%.
        if (inBoxWay == InBoxAttack.PASS_ACROSS_GOAL || inBoxWay == InBoxAttack.PASS_HEADER)
        {

            float disMoveFw = rangeLen * Random.Range(0.6f, 0.8f);
            if (mPs.mSide == GameSide.A)
            {
                xForward += disMoveFw;
            }
            else
            {
                xForward -= disMoveFw;
            }
        }
        else
        {
            float disMoveFw = rangeLen * Random.Range(0.1f, 0.4f);
            if (mPs.mSide == GameSide.A)
            {
                xForward += disMoveFw;
            }
            else
            {
                xForward -= disMoveFw;
            }
        }

        float yMiddle = posPlayerCurrent.y;
        
		UnityEngine.Vector2 point = new UnityEngine.Vector2(xForward, yMiddle);
		
        if (inBoxWay == InBoxAttack.PASS_ACROSS_GOAL)
        {
            bool doDirectShot = false;
            // A pass across the goal is a team-wide resource; when it is used up, the player
            // shoots.
            if (!mTeamAi.mPassAcrossAvailable)
            {
                doDirectShot = true;
            }
            else
            {
                doDirectShot = Utils.GetAChance(50);
            }
            if (!doDirectShot)
            {
                mInBoxAction.DecideToMakePassAcrossGoal(point);
                // Using a pass across the goal clears the team flag; this class does not set it
                // back.
                mTeamAi.mPassAcrossAvailable = false;
            }
            else
            {
                mInBoxAction.DecideMakeDirectShot(point);
            }
        }
        else if (inBoxWay == InBoxAttack.PASS_HEADER)
        {
            mInBoxAction.DecideToMakePassToHeader(point);
        }
        else
        {
            mInBoxAction.DecideMakeDirectShot(point);
        }
    }

    /// <summary>
    /// Defensive midfield holder: runs forward and looks for a pass when ahead of its role zone or
    /// pressed from ahead; otherwise it dribbles past the closest opponent ahead.
    /// </summary>
    private void FindAttackTacticInRangeDM(float deltaTime)
	{        
		mPs.RunForward(deltaTime);
		PlayerMatchInfo pmiController = mTeamAi.GetPlayerMatchInfo(mPs.mPlayerId);
        if (pmiController == null)
        {
            return;
        }
		
        FieldRange frPosition = mTeamFieldRange.GetFieldRangeFromFieldPostion(mPs.mFieldPosition);

        FieldRange frCurrent = mTeamFieldRange.GetFieldRangeFromXPos(mPs.GetCurrentPosition().x);

        bool outOfStamina = mPs.IsAlmostOutOfStamina();
        bool needFindPassToMate = false;
        // Being ahead of its own zone or pressed from ahead makes a midfielder look for a pass.
        if (frCurrent.mFieldType - frPosition.mFieldType > 0 || pmiController.lstOpponentCloseAHead.Count > 0)
        {
            needFindPassToMate = true;
        }
        
        if (needFindPassToMate)
        {
            FindPassResult findPlayerRes = FindPlayerToPass();
			Debug.Log("--- Find Pass result in dmf: " + (findPlayerRes != null));
            if (findPlayerRes != null)
            {
                bool isPassIn1_2HalfFwRange = false;
                // A good target is passed to 70% of the time and a bad one 30%, always when
                // stamina is low; otherwise the holder dribbles. With no target at all nothing
                // more happens this tick.
                if (findPlayerRes.mPositionQuality == FindPassResult.POSITION_QUALITY_GOOD)
                {
                    isPassIn1_2HalfFwRange = Utils.GetAChance(70);
                }
                else
                {
                    isPassIn1_2HalfFwRange = Utils.GetAChance(30);
                }
                if (outOfStamina)
                {
                    isPassIn1_2HalfFwRange = true;
                }
                
                if (isPassIn1_2HalfFwRange)
                {
                    GameObject goAttackablePlayer = findPlayerRes.mGoPlayer;
                    PlayerScript psPass = goAttackablePlayer.GetComponent<PlayerScript>();
                    Vector2 posPassTo = psPass.GetPointToPass();
                    mTeamAi.TeamMakePass(mPs, posPassTo, true);
                    mControllerAction.Reset();
					Debug.Log("----------- Pass info: " + findPlayerRes.mPassOption.mScore + "  :  " + findPlayerRes.mPassOption.mStrScore);
                }
                else
                {
                    GameObject goDribble = pmiController.GetClosestOpponentAHead();
                    MakeADribble(goDribble);
                }
            }
        }
        else
        {
            GameObject goDribble = pmiController.GetClosestOpponentAHead();
            MakeADribble(goDribble);
        }

        
    }
	
	private void FindAttackTacticInRangeCB(float deltaTime)
	{
		mPs.RunForward(deltaTime);
        PlayerMatchInfo pmiController = mTeamAi.GetPlayerMatchInfo(mPs.mPlayerId);
        if (pmiController == null)
        {
            return;
        }
        bool needFindPassToMate = false;
        if (pmiController.lstOpponentCloseAHead.Count > 0)
        {
            needFindPassToMate = true;
        }
        if (needFindPassToMate)
        {
            FindPassResult findPlayerRes = FindPlayerToPass();
            if (findPlayerRes != null)
            {
                bool isPassIn2Range = false;
                // Defenders always pass when a target exists.
                if (mPs.mFieldPosition == FieldPosition.CB)
                {
                    isPassIn2Range = true;
                }
                else if (findPlayerRes.mPositionQuality == FindPassResult.POSITION_QUALITY_GOOD)
                {

                    // Non-CB players in this routine pass to a good target 80% of the time and to
                    // a bad one 20%.
                    isPassIn2Range = Utils.GetAChance(80);
                }
                else
                {
                    isPassIn2Range = Utils.GetAChance(20);
                }
                
                if (isPassIn2Range)
                {
                    // Pass to quality
                    GameObject goAttackablePlayer = findPlayerRes.mGoPlayer;
                    PlayerScript psPass = goAttackablePlayer.GetComponent<PlayerScript>();
                    Vector2 posPassTo = psPass.GetPointToPass();
                    mTeamAi.TeamMakePass(mPs, posPassTo, true);
                    mControllerAction.Reset();
                }
                else
                {
                    GameObject goDribble = pmiController.GetClosestOpponentAHead();
                    MakeADribble(goDribble);
                }
            }
            else
            {
                Vector2 posGuess = Vector2.zero;
                // With no target the defender clears toward the world origin.
                mTeamAi.TeamMakePass(mPs, posGuess, true);
            }
        }
	}

    private float CalculateScoreToMakeShoot(PlayerScript ps)
    {
        // Side A aims at goal B and side B at goal A, as in GetPointToPassHeader.
        Waypoints wp = MatchSceneScript.Instance.mGameStats.mWayPoint;
		Vector2 posGoal;
		if (ps.mSide == GameSide.A)
		{
			posGoal = wp.pointMidGoalB;
		}
		else
		{
			posGoal = wp.pointMidGoalA;
		}
		
        float maxAngleMove = wp.mGoalWidth / 2;

        float yMe = ps.GetCurrentPosition().y;

        float diffY = Mathf.Abs(yMe - posGoal.y);

        float score = 0;
        if (diffY < maxAngleMove)
        {
            score = 1;
        }
        else
        {
            // Linear fall-off outside half the goal width. Example: goal width 4 and diffY 3 gives
            // 1 - 1/2 = 0.5; it goes negative past a full goal width.
            score = 1 - (diffY - maxAngleMove) / maxAngleMove;
        }
        return score;
    }

    /// <summary>
    /// Picks the through ball whose receiving mate is closest to the ball holder; the 999 start
    /// means no real limit.
    /// </summary>
    private ThroughBallInfo CalculateThroughBallSolution(List<GameObject> lstMate)
    {
        // Each mate ahead with match info offers at most one through-ball solution, and mates
        // without info are skipped.
        Vector2 posPlayerHasBall = mPs.GetCurrentPosition();

        List<ThroughBallInfo> lstInfo = new List<ThroughBallInfo>();
        foreach (GameObject go in lstMate)
        {
            PlayerScript ps = go.GetComponent<PlayerScript>();
            int matePlayerId = ps.mPlayerId;
            PlayerMatchInfo pmiMate = mTeamAi.GetPlayerMatchInfo(matePlayerId);
            if (pmiMate == null)
                continue;
            ThroughBallInfo result = pmiMate.FindBestThroughBallSolution(posPlayerHasBall);
            if (result != null)
            {
                lstInfo.Add(result);
            }
        }
        if (lstInfo.Count <= 0)
        {
            return null;
        }
        else if (lstInfo.Count == 1)
        {
            return lstInfo[0];
        }
        else
        {
            float minDistMate = 999f;
            ThroughBallInfo resultSort = null;
            foreach (ThroughBallInfo tbi in lstInfo)
            {
                Vector2 posMate = tbi.mGoMate.GetComponent<PlayerScript>().GetCurrentPosition();
                float dist = Vector2.Distance(posPlayerHasBall, posMate);
                if (dist < minDistMate)
                {
                    minDistMate = dist;
                    resultSort = tbi;
                }
            }
            return resultSort;
        }
    }

    private void CheckControllerFocus(float deltaTime)
    {
        if (mPs.mOnFocus)
        {
            GameController gc = mTeamAi.mGameController;
            if (gc != null)
            {
                float angel = gc.GetKnobAngle();
				mPs.UpdateAngleDirection(deltaTime, angel);
            }
		}
	}

	/// <summary>
	/// Keeps a 1-2 runner running forward until one of the end conditions holds, then idles it for
	/// 1 s.
	/// </summary>
	private void UpdateRun12(float deltaTime)
	{
        if (mPs.IsOnActionAnimation())
        {
            return;
        }
        this.mCountTimeRun12 += deltaTime;
        bool canIdle = false;
        // The 1-2 run ends after 5 s, when the opponent wins the ball, or within half a CF zone
        // length of the enemy goal line.
        if (mCountTimeRun12 > 5f)
        {
            canIdle = true;
        }

        if (mTeamAi.IsOpponentControlBall())
        {
            canIdle = true;
        }

        LineEquation lineEquation;
		if (mPs.mSide == GameSide.A)
        {
            lineEquation = MatchSceneScript.Instance.mGameStats.mLineEquationGoalB;
        }
        else
        {
            lineEquation = MatchSceneScript.Instance.mGameStats.mLineEquationGoalA;
        }
        // Example: a CF zone 8 long ends the run 4 units from the goal line.
        float distFromCurrentPosEnemyGoal = Utils.GetDistanceFromPointToLine(mPs.GetCurrentPosition(), lineEquation);
        float cfLen = mTeamFieldRange.GetFieldRangeFromFieldPostion(FieldPosition.CF).GetRangeLength();
        if (distFromCurrentPosEnemyGoal < (cfLen / 2))
        {
            canIdle = true;
        }

        if (canIdle)
        {
            Idle(1f);
        }
        else
        {
            mPs.RunForward(deltaTime);
        }
	}

	private void UpdateRunForward(float deltaTime)
	{
        
        // RunForward returns the new position, and that position is what gets sent.
        Vector2 pos = mPs.RunForward(deltaTime);
        if (Time.time - mLastTimeSendRunFwd > 2f)
        {
            mCountTimeSendRunFwd = 99;
        }
        mCountTimeSendRunFwd += deltaTime;
        if (mCountTimeSendRunFwd > 0.2f)
        {
            mCountTimeSendRunFwd = 0;
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.PlayerRunToPosition(mPs.mPlayerId, pos);
            }
            mLastTimeSendRunFwd = Time.time;
        }

        // Forward runs continue only while a mate has the ball and the controller's pass gauge is
        // active.
        if (!mTeamAi.IsMateControllBall())
        {
            Idle(0.1f);
        }
        if (mTeamAi.mGameController == null)
        {
            Idle(0.1f);
        }
        else if (!mTeamAi.mGameController.mGaugeForPass)
        {
            Idle(0.1f);
        }
	}

	/// <summary>
	/// Each tick walks toward a point one unit below the current position, so the player keeps
	/// walking toward -y until another state is set.
	/// </summary>
	private void UpdateWalkOut(float deltaTime)
	{
		Vector2 posCurrent = mPs.GetCurrentPosition();
		Vector2 posTarget = posCurrent + new Vector2(0, -1);
		mPs.WalkToPoint(posTarget, deltaTime);
	}
	
	/// <summary>
	/// Reaching the target turns the run into a wait at the same point; gaining the ball switches
	/// to controlling.
	/// </summary>
	private void UpdateRunForAttack(float deltaTime)
	{
		if (mPs.IsHasBall())
		{
			ControlBall();
			return;
		}
        bool reached = false;
        reached = mPs.RunToPoint(mPointRunForAttack, deltaTime);
        if (Time.time - mLastTimeSendRunForAttack > 2f)
        {
            mCountTimeSendRunForAttack = 99;
        }
        mCountTimeSendRunForAttack += deltaTime;
        // Run targets are sent at most every 0.5 s, or at once after a 2 s gap.
        if (mCountTimeSendRunForAttack > 0.5f)
        {
            mCountTimeSendRunForAttack = 0;
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.PlayerRunToPosition(mPs.mPlayerId, mPointRunForAttack);
            }
            mLastTimeSendRunForAttack = Time.time;
        }
        if (reached)
		{
			Wait(mPointRunForAttack);
		}
		CheckRunForAttack();
	}
	
	private void CheckRunForAttack()
	{
	}

    /// <summary>
    /// Every losing contender for the ball is checked; those within about 0.87 units fall.
    /// GetPlayer must resolve contenders of either team.
    /// </summary>
    private void PushFallAllFailRegisterOpponent()
    {
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        List<PlayerCatchBallInfo> lstReg = bs.mLstPlayerCatchBallRegistration;
        foreach (PlayerCatchBallInfo pcbi in lstReg)
        {
            GameObject goRegister = mTeamAi.GetPlayer(pcbi.mPlayerId);
            if (pcbi.mWinTheBall == false)
            {

                PlayerScript psOppRegister = goRegister.GetComponent<PlayerScript>();
                float distOppCatchBallToMe = Vector2.Distance(psOppRegister.GetCurrentPosition(), mPs.GetCurrentPosition());
                float maxFallDis = 0.8666666f;
                FieldPlayerAI fpAiOpp = goRegister.GetComponent<FieldPlayerAI>();
                if (distOppCatchBallToMe < maxFallDis)
                {
                    Debug.Log("----------- Force fall :" + fpAiOpp.name);
                    // Wait is set before the fall, so the knocked-down player drops any chase or
                    // contact plan.
                    fpAiOpp.Wait();
                    fpAiOpp.ForceFall();
                }
                else
                {
                    Debug.Log("------------- Player too far to push fall:" + goRegister.name);
                }
            }
        }
    }

	/// <summary>
	/// Records the tackle style, starts the push ability and restarts the 2 s cooldown that
	/// BigUpdate counts.
	/// </summary>
	public void ShoulderPush(GameObject goOpponent)
	{
        mPs.mLastTackleStyle = TackleStyle.PUSH_SHOULDER;
        mShoulderPushAvailable = false;
        mCountShoulderPush = 0;
        mAbility = new ShoulderPushAbility(gameObject, goOpponent);
    }

	/// <summary>
	/// Decides how this player reacts to a push by goOpponentPush. Either it falls, or, when the
	/// pusher is within DISTANCE_ALLOW_PUSHED_SHOULDER, it plays the pushed reaction.
	/// </summary>
	public void BeShoulderPush(GameObject goOpponentPush)
	{        
		PlayerScript psOpp = goOpponentPush.GetComponent<PlayerScript>();

        // The result is used as "push succeeds, so this player falls". Stay-still ball holders and
        // players already pushed always fall.
        bool autoFail = PlayerPointComparator.DoPushShoulderSuccess(goOpponentPush, gameObject);

        if (mAiStyle == AiStyle.STAY_STILL_CONTROLLING_BALL)
		{
            autoFail = true;
        }
        if (mPs.mBePushed)
        {
            autoFail = true;
        }


        if (autoFail)
        {
			ForceFall();
		}
		else
		{
            float dis = Vector2.Distance(psOpp.GetCurrentPosition(), mPs.GetCurrentPosition());
			
            // Otherwise only a push within 0.845 units plays the pushed reaction.
            if (dis < DISTANCE_ALLOW_PUSHED_SHOULDER)
            {
                mPs.BeShoulderPushed();
            }
		}
	}

    public void UpdateCrazyCheering(float deltaTime)
    {
        switch (mSubStateBof)
        {
            case CRAZY_RUN_TO_POS:
                bool isReach = mPs.RunToPoint(mPointCrazy, deltaTime);
                if (isReach)
                {
                    // After arriving, the player runs 1.5 to 2.5 units left and right of the cheer
                    // point forever.
                    mSubStateBof = CRAZY_RUN_LEFT;
                    float disMoveLeft = -1 * Random.Range(1.5f, 2.5f);
                    mPointCrazyLeft = mPointCrazy + new Vector2(disMoveLeft, 0);
                }
                break;
            case CRAZY_RUN_LEFT:
                bool isReachLeft = mPs.CrazyToPoint(mPointCrazyLeft, deltaTime);
                if (isReachLeft)
                {
                    mSubStateBof = CRAZY_RUN_RIGHT;
                    float disMoveRight = Random.Range(1.5f, 2.5f);
                    mPointCrazyRight = mPointCrazy + new Vector2(disMoveRight, 0);
                }                
                break;
            case CRAZY_RUN_RIGHT:
                bool isReachRight = mPs.CrazyToPoint(mPointCrazyRight, deltaTime);
                if (isReachRight)
                {
                    mSubStateBof = CRAZY_RUN_LEFT;
                    float disMoveLeft = -1 * Random.Range(1.5f, 2.5f);
                    mPointCrazyLeft = mPointCrazy + new Vector2(disMoveLeft, 0);
                }
                break;
        }
    }

	/// <summary>
	/// Runs to the cheer point, sending the target once, then plays the cheer animation. Once
	/// PlayerScript reports the cheer as the current animation, the network is told and the
	/// sub-state becomes 99.
	/// </summary>
	public void UpdateCheering(float deltaTime)
	{
        switch (mSubStateBof)
        {
            case CHEERING_RUN_TO_POS:
                bool isReach = mPs.RunToPoint(mPointCheer, deltaTime);
                MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                if (mnp != null && !mSendRunToCheering)
                {
                    mSendRunToCheering = true;
                    mnp.PlayerRunToPosition(mPs.mPlayerId, mPointCheer);
                }
                if (isReach)
                {
                    mSubStateBof = CHEERING_HAPPY;
                }
                break;
            case CHEERING_HAPPY:
                mPs.AniCheer();
                if (mPs.mCurrentAnimation == PlayerScript.ANIMATION_CHEERING)
                {
                    MatchNetworkProcessor mnpc = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnpc != null)
                    {
                        mnpc.PlayerMakeAnimation(mPs.mPlayerId, PlayerScript.ANIMATION_CHEERING, mPs.GetCurrentPosition());
                    }                    
                    // 99 is an unused sub-state that ends the cheer; the animation message is sent
                    // once.
                    mSubStateBof = 99;
                }
                break;
        }
    }

    public void UpdateMakeKickOffPass(float deltaTime)
    {
        BallOutFieldStatus bofs = MatchSceneScript.Instance.mBallOutFieldStatus;
        if (bofs == null)
        {
            Debug.Log("------------ NULL BOFS");
            return;
        }
        // The kicker waits 2 s on the ball before passing to the chosen receiver.
        float delayPass = 2f;
        switch (mSubStateBof)
        {
            case KICK_OFF_PASS_RUN_TO_BALL:
                // TryCatchTheBall both moves toward the ball and reports possession, so it runs on
                // every tick of this phase.
                bool isTryProcess = TryCatchTheBall(deltaTime);
                if (!mSendKickOffPassTryCatchBall)
                {
                    MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        mnp.PlayerTryCatchBall(mPs.mPlayerId);
                    }
                    mSendKickOffPassTryCatchBall = true;
                }
                if (isTryProcess)
                {
                    mPs.AniIdle();
                    mSubStateBof = KICK_OFF_PASS_WAIT_TO_KICK;
                    MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        // The second argument is false here, as at every restart except the
                        // throw-in taker, which passes true.
                        mnp.BallBePossessed(mPs.mPlayerId, false);
                    }
                }
                break;
            case KICK_OFF_PASS_WAIT_TO_KICK:
                mCountTimeBof += deltaTime;
                if (mCountTimeBof > delayPass)
                {
                    GameObject goPassTo = bofs.mGoPlayerReceive;
                    PlayerScript psPassTo = goPassTo.GetComponent<PlayerScript>();
                    // After the pass, sub-state 99 stops this routine, and the receiver's routine
                    // collects the loose ball.
                    mPs.PassTo(psPassTo.GetPointToPass());
                    mSubStateBof = 99;

                }
                break;
        }        
    }

    /// <summary>
    /// Kick-off receiver: goes to its spot, waits for the kicker's pass and collects it. An AI team
    /// then plays on; a human team takes control.
    /// </summary>
    public void UpdateMakeKickOffReceive(float deltaTime)
    {
        BallOutFieldStatus bofs = MatchSceneScript.Instance.mBallOutFieldStatus;
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        switch (mSubStateBof)
        {
            case KICK_OFF_RECEIVE_RUN_TO_POS:                
                Vector2 posBall = bs.GetBallPosition();                
                // The receiver waits 2 units below the ball and moves on once the kicker has the
                // ball.
                Vector2 pointRun = posBall + new Vector2(0, -2);
                if (!mSendRunKickOffReceive)
                {
                    Debug.Log("--------- Send network player kickoff receive : " + pointRun);
                    MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        mnp.PlayerRunToPosition(mPs.mPlayerId, pointRun);
                    }
                    mSendRunKickOffReceive = true;
                }
                bool reached = mPs.RunToPoint(pointRun, deltaTime, true);
                GameObject goPlayerPass = bofs.mGoPlayerPass;
                PlayerScript psPass = goPlayerPass.GetComponent<PlayerScript>();
                // Needs both arrival and the kicker holding the ball, so a receiver that arrives
                // early keeps standing at the point.
                if (reached && psPass.IsHasBall())
                {
                    mSubStateBof = KICK_OFF_RECEIVE_WAIT;
					mPs.AniIdle();
                }
                break;
            case KICK_OFF_RECEIVE_WAIT:
                GameObject goPlayerPass2 = bofs.mGoPlayerPass;
                PlayerScript psPass2 = goPlayerPass2.GetComponent<PlayerScript>();
                if (!psPass2.IsHasBall())
                {
                    bool isTryProcess = TryCatchTheBall(deltaTime);
                    if (isTryProcess)
                    {
                        MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                        if (mnp != null)
                        {
                            mnp.BallBePossessed(mPs.mPlayerId, false);
                        }
                        Debug.Log("----------- Success got kick off ball: " + mPs.mOnFocus);
                        MatchSceneScript.Instance.mIsFirstGoalKick = false;
                        // An AI team runs back 0.5 s and then passes to a random defender or
                        // attacking midfielder. A human team gets control straight away and the
                        // restart is broadcast.
                        if (!mTeamAi.mUnderControl)
                        {
                            mSubStateBof = KICK_OFF_RECEIVE_RUN_BACK;
                            mCountTimeKickOffRunBack = 0;
                        }
                        else
                        {
                            ControlBall();
                            MatchSceneScript.Instance.ContinueMatchFromBof();
                            MatchNetworkProcessor mnpc = MatchSceneScript.Instance.mMatchNetworkProcessor;
                            if (mnpc != null)
                            {
                                mnpc.MatchBofContinue();
                            }
                        }
                    }
                }
                break;
            case KICK_OFF_RECEIVE_RUN_BACK:
                mCountTimeKickOffRunBack += deltaTime;
                mPs.RunBackward(deltaTime);
                if (mCountTimeKickOffRunBack > 0.5f)
                {
                    List<GameObject> lstMatePass;
                    bool passToDefender = Utils.GetAChance(50);
                    if (passToDefender)
                    {
                        lstMatePass = mTeamAi.GetListMateByRangePosition(FieldRange.FIELD_DEFENDER);
                    }
                    else
                    {
                        lstMatePass = mTeamAi.GetListMateByRangePosition(FieldRange.FIELD_ATTACK_MF);
                    }
                    // This fails if the chosen range has no mates.
                    GameObject goMatePass = lstMatePass[Utils.GetRandomInt(0, lstMatePass.Count - 1)];
                    PlayerScript psMatePass = goMatePass.GetComponent<PlayerScript>();
                    mPs.PassTo(psMatePass.GetPointToPass());
                    MatchSceneScript.Instance.ContinueMatchFromBof();
                    // Both the AI and the human path resume the match through ContinueMatchFromBof
                    // and broadcast the continue message.
                    MatchSceneScript.Instance.mMatchNetworkProcessor?.MatchBofContinue();

                    mSubStateBof = 99;
                }
                break;
        }

    }

    /// <summary>
    /// Throw-in taker: holds the ball, waits 3 s, then throws high to the receiver's pass point.
    /// </summary>
    public void UpdateMakeThrowInPass(float deltaTime)
    {
        BallOutFieldStatus bofs = MatchSceneScript.Instance.mBallOutFieldStatus;
        if (bofs == null)
        {
            Debug.Log("------------ NULL BOFS");
            return;
        }
        // Throw-ins wait 3 s and are thrown high, with 1.7 times the normal pass time.
        float delayPass = 3f;
        
        switch (mSubStateBof)
        {
            case THROW_IN_PASS_RUN_TO_BALL:
                
                bool isTryProcess = TryHoldTheBall(deltaTime);
                if (!mSendThrowInPassTryCatchBall)
                {
                    MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        mnp.PlayerTryCatchBall(mPs.mPlayerId);
                    }
                    mSendThrowInPassTryCatchBall = true;
                }
                if (isTryProcess)
                {
                    mPs.AniIdle();
                    mSubStateBof = THROW_IN_PASS_WAIT_TO_KICK;
                    MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        mnp.BallBePossessed(mPs.mPlayerId, true);
                    }
                }
                break;
            case THROW_IN_PASS_WAIT_TO_KICK:
                mCountTimeBof += deltaTime;
                if (mCountTimeBof > delayPass)
                {
                    GameObject goPassTo = bofs.mGoPlayerReceive;
                    PlayerScript psPassTo = goPassTo.GetComponent<PlayerScript>();
                    Vector2 posPassTo = psPassTo.GetPointToPass();
                    float distToPass = Vector2.Distance(posPassTo, mPs.GetCurrentPosition());
					float AdjustRate = 1.7f;
                    // Example: a normal pass time of 1 s becomes 1.7 s.
                    float timeToPass = Utils.GetTimeToPass(distToPass).duration * AdjustRate;
                    
                    mPs.HighPassTo(posPassTo, timeToPass);
                    mSubStateBof = 99;

                }
                break;
        }
    }
	
	private void UpdateMakeThrowInReceive(float deltaTime)
	{
		BallOutFieldStatus bofs = MatchSceneScript.Instance.mBallOutFieldStatus;
		
		GameObject goPassTo = bofs.mGoPlayerPass;
        PlayerScript psPassTo = goPassTo.GetComponent<PlayerScript>();
		
		// The two waits make the receiver move only after the throw: first until the taker holds
		// the ball, then until it lets go.
		switch (mSubStateBof)
		{
			case THROW_IN_RECEIVE_WAIT_1:
				if (psPassTo.IsHasBall())
				{
					mSubStateBof = THROW_IN_RECEIVE_WAIT_2;
				}
				break;
			case THROW_IN_RECEIVE_WAIT_2:
				if (!psPassTo.IsHasBall())
				{
					bool isTryProcess = TryCatchTheBall(deltaTime);
	                if (isTryProcess)
	                {
                        Debug.Log("----" + gameObject.name + ": Success got throw in ball: " + mPs.mOnFocus);
                        MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                        if (mnp != null)
                        {
                            mnp.BallBePossessed(mPs.mPlayerId, false);
                        }
                        ControlBall();
                        MatchSceneScript.Instance.ContinueMatchFromBof();
                        if (mnp != null)
                        {
                            mnp.MatchBofContinue();
                        }
                    }
				}
				break;
		}
	}
    
    
    
    private void UpdateMakeCornerKickPass(float deltaTime)
    {
        // A 2 s pause before the taker runs to the ball.
        float delayPass = 2f;
        // An AI corner is crossed at once after pickup, toward a header point. A human-controlled
        // team waits in CORNER_KICK_WAIT_TO_CONTROLLER for input.
        float delayReceive = 0;
        if (mPs.IsOnActionAnimation())
        {
            return;
        }
        switch (mSubStateBof)
        {
            case CORNER_KICK_WAIT_START:
                mCountTimeBof += deltaTime;
                if (mCountTimeBof > delayPass)
                {
                    mSubStateBof = CORNER_KICK_RUN_TO_BALL;
                    mCountTimeBof = 0;
                }
                break;
            case CORNER_KICK_RUN_TO_BALL:
                bool isTryProcess = TryCatchTheBall(deltaTime);
                if (!mSendCornerMakePassTryCatchBall)
                {
                    MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        mnp.PlayerTryCatchBall(mPs.mPlayerId);
                    }
                    mSendCornerMakePassTryCatchBall = true;
                }
                if (isTryProcess)
                {
                    mPs.AniIdle();
                    if (!mTeamAi.mUnderControl)
                    {
                        mSubStateBof = CORNER_KICK_WAIT_TO_KICK;
                        mCountTimeBof = 0;
                    }
                    else
                    {
                        mSubStateBof = CORNER_KICK_WAIT_TO_CONTROLLER;
                    }
                    MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                    if (mnp != null)
                    {
                        mnp.BallBePossessed(mPs.mPlayerId, false);
                    }
                }
                break;
            case CORNER_KICK_WAIT_TO_KICK:
                mCountTimeBof += deltaTime;
                if (mCountTimeBof > delayReceive)
                {
                    Vector2 randomPassTo = GetPointToPassHeader();
                    float dist = Vector2.Distance(mPs.GetCurrentPosition(), randomPassTo);
					float AdjustRate = 1.3f;
                    float time = Utils.GetTimeToPass(dist).duration * AdjustRate;


                    mPs.HighPassTo(randomPassTo, time);
                    mSubStateBof = 99;

                    // The continue message is sent only while the scene still marks the ball as
                    // out of the field; the match is resumed either way.
                    if (MatchSceneScript.Instance.mIsBallOutField) MatchSceneScript.Instance.mMatchNetworkProcessor?.MatchBofContinue();
                    MatchSceneScript.Instance.ContinueMatchFromBof();
                }
                break;
            // Nothing is done here; the taker stays on the ball until another call changes its
            // state.
            case CORNER_KICK_WAIT_TO_CONTROLLER:

                break;
        }
    }
	

    /// <summary>
    /// Runs toward the landing point of an airborne ball but measures the pickup against the ball's
    /// current position, so a flying ball is only caught when its current position reaches the keep
    /// point.
    /// </summary>
    private bool TryCatchTheBall(float deltaTime)
    {
        if (mPs.IsOnActionAnimation())
        {
            return false;
        }
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 posBall = bs.GetBallPosition();
        // posGuess only steers the run; posBall, the current position, is what the pickup distance
        // is measured against.
        Vector2 posGuess = posBall;
        if (bs.onAir)
        {
            posGuess = bs.mPointTo;
        }
        Vector2 relativePointKeepBall = mPs.GetLocalPointKeepBall();
        Vector2 posCalculateRun = posGuess - relativePointKeepBall;
        
        mPs.RunToPoint(posCalculateRun, deltaTime, true);

        Vector2 posPlayerWillKeepBall = mPs.GetCurrentPosition() + relativePointKeepBall;
        float dist = Vector2.Distance(posPlayerWillKeepBall, posBall);
        // A pickup needs the keep point within 0.325 units of the ball.
        float encDist = 0.65f / 2f;
        if (dist < encDist)
        {
            mPs.PossesBall();
            bs.StopFlying();
            return true;
        }
        return false;
    }

    private bool TryHoldTheBall(float deltaTime)
    {
        if (mPs.IsOnActionAnimation())
        {
            return false;
        }
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 posBall = bs.GetBallPosition();
        if (bs.onAir)
        {
            posBall = bs.mPointTo;
        }
        Vector2 relativePointKeepBall = mPs.GetLocalPointKeepBall();
        Vector2 posCalculateRun = posBall - relativePointKeepBall;
        
        mPs.RunToPoint(posCalculateRun, deltaTime, true);

        Vector2 posPlayerWillKeepBall = mPs.GetCurrentPosition() + relativePointKeepBall;
        float dist = Vector2.Distance(posPlayerWillKeepBall, posBall);
        float encDist = 0.65f / 2f;
        if (dist < encDist)
        {
            // Unlike TryCatchTheBall, this passes true to PossesBall and measures distance to the
            // landing point when the ball is in the air.
            mPs.PossesBall(true);
            bs.StopFlying();
            return true;
        }
        return false;
    }

   
    /// <summary>
    /// Opponent-holder tackle tick: approach from ahead or from behind, then stop if the ball has
    /// changed to our team.
    /// </summary>
    public void UpdateTackleOpponent(float deltaTime)
    {
        if (mPs.IsOnActionAnimation() || IsOnActionState())
        {
            return;
        }
        GameObject goOpponent = mTeamAi.GetOpponentPlayerControlBall();
        if (goOpponent != null && goOpponent.tag != "FbGoalKeeper")
        {
            PlayerScript psTarget = goOpponent.GetComponent<PlayerScript>();
            bool isBeforeOpp = false;
            float xOpp = psTarget.GetCurrentPosition().x;
            float xMe = mPs.GetCurrentPosition().x;
            // "Before" means between the opponent and our own goal, so this player is ahead of the
            // ball holder on the opponent's path.
            if (mPs.mSide == GameSide.A)
            {
                if (xMe < xOpp)
                {
                    isBeforeOpp = true;
                }
            }
            else
            {
                if (xMe > xOpp)
                {
                    isBeforeOpp = true;
                }
            }
            if (isBeforeOpp)
            {
                ProcessTackleAHeadOpp(deltaTime);
            }
            else
            {
                ProcessTackleBehindOpp(deltaTime);
            }               
        }        
        // CheckTackle idles the tackler for 0.1 s if its own team has won the ball.
        CheckTackle();
    }

    private void ProcessTackleAHeadOpp(float deltaTime)
    {
        GameObject goTarget = mTeamAi.GetOpponentPlayerControlBall();
        if (goTarget == null)
        {
            return;
        }
        
        PlayerScript psTarget = goTarget.GetComponent<PlayerScript>();
        FieldPlayerAI fpAiTarget = goTarget.GetComponent<FieldPlayerAI>();
        
        Vector2 myPosCurrent = mPs.GetCurrentPosition();
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 pointCheckBall = bs.GetBallPosition();
        if (bs.onAir && !bs.mIsKeepable)
        {
            pointCheckBall = bs.mPointTo;
        }
        else
        {
            pointCheckBall = bs.GetBallPosition();
        }
        float distY = Mathf.Abs(myPosCurrent.y - pointCheckBall.y);
        
        // Example: 0.65 times 2 / 3 is about 0.433, so the tackler must be within that in y of the
        // ball before it goes for the ball.
        float guessDist = 0.65f * 2f / 3;
        // Only tackle once lined up within about 0.43 units in y; otherwise sidestep onto the
        // ball's line.
        if (distY < guessDist)
        {
            Vector2 relativePointKeepBall = mPs.GetLocalPointKeepBall();
            Vector2 posCatch = pointCheckBall - relativePointKeepBall;
            mPs.RunToTacklePoint(posCatch, deltaTime);

            if (mTeamAi.mSlideAvaiable && !fpAiTarget.mImmuneSlide)
            {
                // Slide when the opponent's slide spot is within 0.4 s of slide travel. The team
                // slide flag is reset after use.
                float distFindSlide = mPs.mSlideSpeed * 0.4f;
                Vector2 posOppCheck = fpAiTarget.GetPositionBeSlide(myPosCurrent) + vOffsetAvoidBlink;
                float dist = Vector2.Distance(posOppCheck, mPs.GetCurrentPosition());
                if (dist < distFindSlide)
                {
                    
                    int slideSkillId = -1;
                    bool uSlideSkill = Utils.GetAChance(Constants.GetPercentAiMakeSlideSkill());
                    if (uSlideSkill)
                    {
                        slideSkillId = Skill.GetRandomSlideSkill();
                    }
                    if (slideSkillId > 0)
                    {
                        PerformSuperSlideAbility(goTarget, slideSkillId);
                    }
                    else
                    {
                        PerformNormalSlideAbility(goTarget);
                    }
                    mTeamAi.ResetSlide();
                }
            }
            else
            {
                // When no slide is possible, falls back to a shoulder push under the same
                // conditions as SmartTackleBall, but within 0.845 units and never while the target
                // runs an ability.
                bool wantToFall = false;

				
                if (fpAiTarget.mState == FieldPlayerAI.STATE_CONTROLLING)
                {
                    if (fpAiTarget.mControllerAction.mAction == ControllerAction.ACTION_DASH)
                    {
                        wantToFall = true;
                    }
                }
                float distMeOpp = Vector2.Distance(psTarget.GetCurrentPosition(), mPs.GetCurrentPosition());
                if (distMeOpp < this.DISTANCE_ALLOW_PUSHED_SHOULDER && psTarget.IsHasBall() && !wantToFall
                        && !fpAiTarget.mImmuneSlide && mShoulderPushAvailable && !fpAiTarget.mOnPerformAbility)
                {
                    ShoulderPush(goTarget);
                }
            }
        }
        else
        {
            Vector2 posMoveTo = new Vector2(myPosCurrent.x, pointCheckBall.y);
            mPs.RunPerpendicularToOpp(posMoveTo, deltaTime, true);
        }
    }
	
	/// <summary>
	/// Chasing from behind: runs to a point just below the ball and slides or pushes when close
	/// enough, by the same rules as the ahead approach.
	/// </summary>
	private void ProcessTackleBehindOpp(float deltaTime)
	{
        BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        Vector2 posBall = bs.GetBallPosition();
        if (bs.onAir && !bs.mIsKeepable)
        {
            posBall = bs.mPointTo;
        }
        else
        {
            posBall = bs.GetBallPosition();
        }
        Vector2 relativePointKeepBall = mPs.GetLocalPointKeepBall();
		// Aims slightly below the ball so the chaser comes from the side, not through the holder.
		Vector2 posRunTo = posBall - relativePointKeepBall + new Vector2(0, -0.2f);
		
        bool canRunToBehindTarget = false;        
        canRunToBehindTarget = mPs.RunToTacklePointFromBehind(posRunTo, deltaTime, mTeamAi.mHasMateTackleAHead);
		
		GameObject goControlPlayer = mTeamAi.GetOpponentPlayerControlBall();
		// Assumes an opponent still holds the ball; UpdateTackleOpponent only calls this after
		// checking that.
		PlayerScript psOpp = goControlPlayer.GetComponent<PlayerScript>();
		FieldPlayerAI fAi = goControlPlayer.GetComponent<FieldPlayerAI>();
		// Same slide rule as from ahead: the opponent's slide spot must be within 0.4 s of slide
		// travel, and the team slide flag is reset after use.
		if (mTeamAi.mSlideAvaiable && !fAi.mImmuneSlide)
        {
            float distFindSlide = mPs.mSlideSpeed * 0.4f;
            Vector2 posOppCheck = fAi.GetPositionBeSlide(mPs.GetCurrentPosition()) + vOffsetAvoidBlink;
            float dist = Vector2.Distance(posOppCheck, mPs.GetCurrentPosition());
            if (dist < distFindSlide)
            {
                int slideSkillId = -1;
                bool uSlideSkill = Utils.GetAChance(Constants.GetPercentAiMakeSlideSkill());
                if (uSlideSkill)
                {
                    slideSkillId = Skill.GetRandomSlideSkill();
                }
                if (slideSkillId > 0)
                {
                    PerformSuperSlideAbility(goControlPlayer, slideSkillId);
                }
                else
                {
                    PerformNormalSlideAbility(goControlPlayer);
                }
				mTeamAi.ResetSlide();
			}
        }
        else
        {
            bool wantToFall = false;
            if (fAi.mState == FieldPlayerAI.STATE_CONTROLLING)
            {
                if (fAi.mControllerAction.mAction == ControllerAction.ACTION_DASH)
                {
                    wantToFall = true;
                }
            }
            float distMeOpp = Vector2.Distance(psOpp.GetCurrentPosition(), mPs.GetCurrentPosition());
            if (distMeOpp < this.DISTANCE_ALLOW_PUSHED_SHOULDER && psOpp.IsHasBall() && !wantToFall
                && !fAi.mImmuneSlide && mShoulderPushAvailable && !fAi.mOnPerformAbility)
            {
                ShoulderPush(goControlPlayer);
            }
        }
		
	}


	/// <summary>
	/// Idles the tackler for 0.1 s whenever a mate controls the ball.
	/// </summary>
	private void CheckTackle()
	{
        if (mTeamAi.IsMateControllBall())
        {
			Idle(0.1f);
		}
	}

    /// <summary>
    /// Throw-ins reuse the goal-kick positions: the CF at its zone's backward line and everyone
    /// else at their zone's half line, all at home y.
    /// </summary>
    public Vector2 GetPositionForThrowIn()
    {
        return GetPostionForGoalKick();
    }

    public Vector2 GetPostionForGoalKick()
    {
        FieldPosition fPosition = mPs.mFieldPosition;
        FieldRange frPosition = mTeamFieldRange.GetFieldRangeFromFieldPostion(fPosition);
        float posYMoveTo = mPointInit.y;
        float posXMoveTo = 0f;
        if (fPosition == FieldPosition.CF)
        {
            posXMoveTo = frPosition.GetXLineRangeBackward();
        }
        else
        {
            posXMoveTo = frPosition.GetXHalfFieldRange();
        }
        return new Vector2(posXMoveTo, posYMoveTo);
    }

    /// <summary>
    /// On an attacking corner every listed role moves one zone up; on a defending corner each drops
    /// back. Roles not listed get x 0, and a missing restart status returns the origin.
    /// </summary>
    public Vector2 GetPostionForCornerKick()
    {
        BallOutFieldStatus bofs = MatchSceneScript.Instance.mBallOutFieldStatus;
        if (bofs == null)
        {
            return Vector2.zero;
        }
        FieldPosition fPosition = mPs.mFieldPosition;
        bool isAttackCornerKick = bofs.mSide == mPs.mSide;
        FieldRange frFw = mTeamFieldRange.mFieldForward;
        FieldRange frAmf = mTeamFieldRange.mFieldAttackMf;
        FieldRange frDmf = mTeamFieldRange.mFieldDefenseMf;
        FieldRange frDef = mTeamFieldRange.mFieldDefender;

        float posYMoveTo = mPointInit.y;
        float posXMoveTo = 0f;

        if (isAttackCornerKick)
        {
            if (fPosition == FieldPosition.CF)
            {
                posXMoveTo = frFw.GetXHalfFieldRange();
            }
            else if (fPosition == FieldPosition.AMF)
            {
                posXMoveTo = frFw.GetXLineRangeBackward();
            }
            else if (fPosition == FieldPosition.DMF)
            {
                posXMoveTo = frAmf.GetXHalfFieldRange();
            }
            else if (fPosition == FieldPosition.CB || fPosition == FieldPosition.WB)
            {
                posXMoveTo = frDmf.GetXLineRangeBackward();
            }
        }
        else
        {
            if (fPosition == FieldPosition.CF)
            {
                posXMoveTo = frAmf.GetXHalfFieldRange();
            }
            else if (fPosition == FieldPosition.AMF)
            {
                posXMoveTo = frDmf.GetXHalfFieldRange();
            }
            else if (fPosition == FieldPosition.DMF)
            {
                posXMoveTo = frDef.GetXHalfFieldRange();
            }
            else if (fPosition == FieldPosition.CB || fPosition == FieldPosition.WB)
            {
                posXMoveTo = frDef.GetXHalfFieldRange();
            }
        }
        
        
        return new Vector2(posXMoveTo, posYMoveTo);
    }

    /// <summary>
    /// Only CF and AMF depend on isTeamMakeKickOff. With it, the CF uses the defensive midfield
    /// zone's upward line instead of its half line, and the AMF uses that zone's half line instead
    /// of its backward line.
    /// </summary>
    public Vector2 GetPositionForKickOff(bool isTeamMakeKickOff = false)
    {
        if (mTeamFieldRange == null)
        {
            return Vector2.zero;
        }
        FieldPosition fPosition = mPs.mFieldPosition;
        FieldRange frDmf = mTeamFieldRange.mFieldDefenseMf;
        FieldRange frDef = mTeamFieldRange.mFieldDefender;
        float posYMoveTo = mPointInit.y;
        float posXMoveTo = 0f;
        if (fPosition == FieldPosition.CF)
        {
            if (isTeamMakeKickOff)
            {
                posXMoveTo = frDmf.GetXLineRangeUpward();
            }
            else
            {
                posXMoveTo = frDmf.GetXHalfFieldRange();
            }
        }
        else if (fPosition == FieldPosition.AMF)
        {
            if (isTeamMakeKickOff)
            {
                posXMoveTo = frDmf.GetXHalfFieldRange();
            }
            else
            {
                posXMoveTo = frDmf.GetXLineRangeBackward();
            }
        }
        else if (fPosition == FieldPosition.DMF)
        {
            posXMoveTo = frDef.GetXOneThirdFieldRange();
        }
        else
        {
            posXMoveTo = frDef.GetXHalfFieldRange();
        }
        return new Vector2(posXMoveTo, posYMoveTo);
    }

    /// <summary>
    /// Never offside while the ball is out of the field. Example: side A with the lowest opponent
    /// at x 8: a point at x 9 is offside and one at x 8 is not.
    /// </summary>
    private bool IsPointOffside(Vector2 pointCheck)
    {
        bool isOffside = false;
        if (MatchSceneScript.Instance.mIsBallOutField)
        {
            return false;
        }
        UnityEngine.Vector2 posLowestOpp = mTeamAi.mPosLowestOpponent;
        // Both VECTOR2_NULL and zero mean the lowest opponent is unknown, so nothing counts as
        // offside.
        if (posLowestOpp != Utils.VECTOR2_NULL && posLowestOpp != Vector2.zero)
        {
            // && binds tighter than ||, so this reads as (A and past) or (B and past).
            if (mPs.mSide == GameSide.A && pointCheck.x > posLowestOpp.x || mPs.mSide == GameSide.B && pointCheck.x < posLowestOpp.x)
            {
                isOffside = true;
            }
        }
        return isOffside;
    }

    /// <summary>
    /// Per-player cache of walk points keyed by wait point; BigUpdate copies its size into
    /// mNumWaitDataCache.
    /// </summary>
    private WaitPointCacher mWaitPointCacher = new WaitPointCacher();

    /// <summary>
    /// Without the team AI the wait point itself is returned, so Start's first Wait walks straight
    /// to the spawn point.
    /// </summary>
    public Vector2 FindRandomWaitWalkPoint()
    {
        if (mTeamAi == null)
        {
            return mPointWait;
        }
        // Walk points are cached per wait point so the scoring below runs once for each one.
        Vector2 cache = mWaitPointCacher.GetPointWalkOnWait(mPointWait);
        // Cached points are checked for offside again on every call, because the last defender
        // moves; an offside point is pulled back to that defender's x.
        if (cache != Utils.VECTOR2_NULL)
        {
            UnityEngine.Vector2 posLowestOpp = mTeamAi.mPosLowestOpponent;
            bool isOffside = IsPointOffside(cache);
            if (!isOffside)
            {
                return cache;
            }
            else
            {
                return new Vector2(posLowestOpp.x, cache.y);
            }
        }

        // Example: with DISTANCE_WAIT_ALLOW 1.2, points within 1.2 score 1, points from 1.2 to 2.4
        // score 0 and points beyond 2.4 score -2.
        float scoreNear = 1;
        float scoreOffside = -2;
        // Holds the best score found; -99 only starts the maximum.
        float topScore = -99;
        float disNear = 2 * DISTANCE_WAIT_ALLOW;
        bool isDebugPoint = false;

        SupportPointMng spMng = SupportPointMng.Instance;
        foreach (SupportPoint sp in spMng.mLstPoint)
        {
            sp.mScore = 0;
            Vector2 posWp = sp.mPoint;
            float distToWaitPoint = Vector2.Distance(posWp, mPointWait);
            if (distToWaitPoint > disNear)
            {
                sp.mScore += scoreOffside;
            }
            else if (distToWaitPoint < DISTANCE_WAIT_ALLOW)
            {
                sp.mScore += scoreNear;
            }
            if (sp.mScore > topScore)
            {
                topScore = sp.mScore;
            }
            
        }
        if (isDebugPoint)
        {
            Debug.Log("----- Size random wait point:" + spMng.mLstPoint.Count + " , top score: " + topScore);
        }
        // If every candidate is far from the wait point, wait on the last defender's x at the home
        // y.
        if (topScore == scoreOffside)
        {
            if (isDebugPoint)
            {
                Debug.Log("--------- Not found wait point since offside");
            }
            // Process offside
            float posXBackOpp = mTeamAi.mPosLowestOpponent.x;
            float posYWait = mPointInit.y;
            return new Vector2(posXBackOpp, posYWait);
        }

        List<Vector2> lstPoint = spMng.GetListTopPoint(topScore);

        if (lstPoint.Count == 0)
        {
            Debug.Log("------ CAN FIND WAIT POINT WALK FOR PLAYER: " + mPs.mPlayerId + " :" + mPointWait.x + "," + mPointWait.y);
            // With no candidate the player walks to the world origin.
            return Vector2.zero;
        }

        // Only successful searches are cached. The far-points fallback and the empty case are
        // worked out again on every call.
        WaitPointData wpd = new WaitPointData(mPointWait, lstPoint);
        mWaitPointCacher.AddCache(wpd);

        return wpd.GetRandomWalkPoint();
    }
}
