/*
 * Drives one player through a small state machine. Public commands pick a state and a target, and
 * Update advances that state each frame by moving through PlayerScript. An active ability
 * (jump-avoid or slide) takes over Update until it is done, so most commands force-finish it
 * first, while JumpAvoid and the slide commands replace it. Reaching the target in the idle,
 * wait-run, run-to, catch and animation states drops back to STATE_REST, where Update does
 * nothing. Slide hits and dodges are also reported to the MatchNetworkProcessor when one exists.
 */
using UnityEngine;


// PlayerController 處理球員的行動端, 例如....
// 常態 : 先站著不動, 等到有人接近球, 或者Sys要它做某件事, 他才會seq來執行 
// 設定座標, ... AI 重複不再復述.


/*
 * 考量 :
 * 只要自然的動做之類
 * 有簡單的差別變化即可. 
 * 
 */

public class PlayerControllerScript : MonoBehaviour {

	/// <summary>
	/// State 1 is the resting state.
	/// </summary>
	private const int STATE_REST = 1;
	private const int STATE_WAIT_RUN = 2;
	private const int STATE_RUN_TO = 21;
	private const int STATE_RUN_BY_CONTROLLER = 22;
	private const int STATE_MAKE_ANIMATION = 24;
	private const int STATE_IDLE = 3;
	private const int STATE_TRY_CATCH_BALL = 4;


	[HideInInspector]
	public PlayerScript mPs;
	BaseAbility mAbility;		// 特殊動作
	/// <summary>
	/// STATE_REST, and any value without a branch in Update, leaves the player untouched each
	/// frame.
	/// </summary>
	public int mControllerState = STATE_REST;

	[HideInInspector]
	public float DISTANCE_SMALL = 0.5f;
	//waiting run
	Vector2 mPointWaitRunTo;
	Vector2 mPointRunTo;
	public Vector2 mPointIdle = Vector2.zero;
	
	private float mAngleRadRun = 0;
	/// <summary>
	/// When true, positions sent to Idle and RunByController are reached by running; when false,
	/// the player is snapped to them.
	/// </summary>
	private bool mMakeCompensasionMoving = true;
	private Vector2 mPosCurrentRunByController = Vector2.zero;
	Vector2 mPointAnimation = Vector2.zero;

	void Start () {
		
	}

	public void TryCatchBall() {
		if (mAbility != null && !mAbility.mDone) {
			mAbility.ForceDone();
		}

		mControllerState = STATE_TRY_CATCH_BALL;
	}

	public void UpdateTryCatchBall(float deltaTime)  {
		// Frames during an action animation are skipped so the chase does not override it.
		if (mPs.IsOnActionAnimation())
			return;
		
		var ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
			
		var ptBall = ball.GetBallPosition();
		Vector2 ptFrom = ptBall;
		// An airborne ball is chased at its landing point mPointTo rather than where it is now.
		if (ball.onAir) {
			ptFrom = ball.mPointTo;
		}
			
		Vector2 keepBall = mPs.GetLocalPointKeepBall();

		// The ball point minus the keep-ball offset is handed to RunToPoint with true. The state
		// returns to rest once PlayerScript reports possession.
		Vector2 vec = ptFrom - keepBall;
		mPs.RunToPoint( vec, deltaTime, true );
			
		if (mPs.IsHasBall()) {
			mControllerState = STATE_REST;
			mPs.AniIdle();
		}
	}

	public void PossesBall(bool byHand = false ) {
		mPs.PossesBall(byHand);
	}


	public void Idle(Vector2 pointIdle) {
		if (mAbility != null && !mAbility.mDone) {
			mAbility.ForceDone();
		}

		mControllerState = STATE_IDLE;
		mPointIdle = pointIdle;
	}

	void UpdateIdle(float deltaTime) {
		
		if (mMakeCompensasionMoving) {
			Vector2 pointCurrent = mPs.GetCurrentPosition();
			// Vector2 != is Unity's approximate comparison, so the run stops once the player is
			// within a tiny distance of the idle point.
			if (pointCurrent != mPointIdle) {
				mPs.RunToPoint(mPointIdle, deltaTime, false);
			} else {
				mControllerState = STATE_REST;
				mPs.AniIdle();
			}
		}
		else {
			mPs.SetPlayerPosition(mPointIdle);
			mControllerState = STATE_REST;
			mPs.AniIdle();
		}
	}



	// -------------------------- runto 某點.
	public void WaitRunToPoint( Vector2 pointRunTo ) {
		if (mAbility != null && !mAbility.mDone) {
			mAbility.ForceDone();
		}

		mControllerState = STATE_WAIT_RUN;
		mPointWaitRunTo = pointRunTo;
	}

	void UpdateWaitRunToPoint( float deltaTime ) {
		float dist = Vector2.Distance( mPs.GetCurrentPosition(), mPointWaitRunTo);


		bool arrived = false;
		// For example, at 2 units away the player runs, and at 0.3 it walks the last stretch.
		// Either call's arrival result ends the move.
		if (dist > DISTANCE_SMALL) {
			
			arrived = mPs.RunToPoint( mPointWaitRunTo, deltaTime, false );

		} else {
			arrived = mPs.WalkToPoint( mPointWaitRunTo, deltaTime);
		}

		if (arrived) {
			mControllerState = STATE_REST;
			mPs.AniIdle();
		}
	}

	public void RunToPoint(Vector2 pointRunTo) {
		if (mAbility != null && !mAbility.mDone) {
			mAbility.ForceDone();
		}

		mControllerState = STATE_RUN_TO;
		mPointRunTo = pointRunTo;
	}

	void UpdateRunToPoint(float deltaTime) {
		bool arrived = false;
		arrived = mPs.RunToPoint(mPointRunTo, deltaTime, false);
		if (arrived) {
			mControllerState = STATE_REST;
			mPs.AniIdle();
		}
	}

	// -------------------------- runto 某點.


	public void FallOff(FallStyle fallStyle) {
		// Unlike most commands, this leaves any active ability running, so Update keeps performing
		// it until it finishes.
		mControllerState = STATE_REST;
		mPs.FallOff(fallStyle, false);
	}

	// 跳向某方向 , 用在接球傳回時, 閃避到一旁去的慰形.
	public void JumpAvoid( GameDirection direction ) {
		// This replaces the ability without force-finishing the previous one. Update performs it
		// until its mDone is set.
		mAbility = new JumpAvoidAbility(mPs.gameObject, direction, true);
	}

	
	public void SetPosition(Vector2 pos) {
		if (mAbility != null && !mAbility.mDone) {
			mAbility.ForceDone();
		}

		mControllerState = STATE_REST;
		mPs.SetPlayerPosition(pos);
		mPs.AniIdle();
		if (mPs.mSide == GameSide.A) {
			mPs.FaceRight();
		} else {
			mPs.FaceLeft();
		}
	}

	public void SetFacing(GameDirection direction) {
		mPs.AniIdle();
		if (direction == GameDirection.Right) {
			mPs.FaceRight();
		} else {
			mPs.FaceLeft();
		}
	}

	// 劃向某球員
	public void SlideToPlayer( int playerIdBeSlided ) {
		var goBeSlided = MatchSceneScript.Instance.mGameStats.GetPlayer(playerIdBeSlided);
		mAbility = new NormalSlideAbility( mPs.gameObject, goBeSlided, true);
	}

	// 劃向某點
	public void SlideNonTarget( float angleSlide ) {
		mAbility = new NormalSlideAbility( mPs.gameObject, angleSlide, true);

	}

	// 被劃到. 
	public void BeSlideHit() {
		if (mAbility != null && !mAbility.mDone) {
			mAbility.ForceDone();
		}

		// FallOff returns the style it used, and only a style other than NONE is sent to the
		// network.
		FallStyle fallStyle = mPs.FallOff(FallStyle.NONE, false);
		if (FallStyle.NONE != fallStyle) {
			MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
			if (mnp != null) {
				mnp.PlayerFall( mPs.mPlayerId, fallStyle );
			}
		}
	}

	// 閃避Slide.
	public void AvoidSlide() {
		// The dodge is started locally, then the jump with the current facing is reported when a
		// network processor exists.
		mPs.mAi.DodgeSlideByJump();

		MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
		if (mnp != null) {
			mnp.PlayerJumpAvoid( mPs.mPlayerId, mPs.mFacing );
		}
	}
	
	// "攝影機" 的系統用來控制 Mesh 的程式. 技術比較困難. runto點, 無法準確掌握 mesh的x軸, 開門射門為例. 
	// 腳的位置(傳到ball的位置)需要準確, 卻無法掌握.


	// Server的 MatchNetworkProcessor 會用到此 Api , 
	// 可傳入ai正確的目的點, 但是還是需要做操作
		// * Mesh相關位置的站位修正
		// * 移動方向, Flip Sprite的設計
	// Client 的 NetworkController 會用到此 Api


	public void RunByController( Vector2 posCurrent, float angleRad, float rateStamina ) {
		if (mAbility != null && !mAbility.mDone) {
			mAbility.ForceDone();
		}
		mControllerState = STATE_RUN_BY_CONTROLLER; 
		mAngleRadRun = angleRad;
		// With compensation, the reported position is only stored and is used when the angle is
		// NaN; otherwise it is applied at once.
		if (mMakeCompensasionMoving) {
			mPosCurrentRunByController = posCurrent;
		}
		else {
			mPs.SetPlayerPosition( posCurrent );
		}
	
		mPs.SetRateStatmina (rateStamina);
	}

	void UpdateRunByController(float deltaTime) {

		// A NaN angle stops directional movement: the player runs back to the last reported
		// position, then idles.
		if (float.IsNaN(mAngleRadRun)) {
			if (mMakeCompensasionMoving) {
				Vector2 pointCurrent = mPs.GetCurrentPosition();
				if (pointCurrent != mPosCurrentRunByController) {
					mPs.RunToPoint(mPosCurrentRunByController, deltaTime, false);
				} else {
					mPs.AniIdle();
				}
			}
			return;
		}

		mPs.AniRun();
			
		float speed = mPs.GetSpeedWithPush();
		float distMove = speed * deltaTime;

		var posCurrent = mPs.GetCurrentPosition();
			
		// For example, angle 0, speed 4 and deltaTime 0.02 give a 0.08 step along +x and face
		// right. An xAdd of exactly 0 also faces right.
		float xAdd = Mathf.Cos(mAngleRadRun) * distMove;
		float yAdd = Mathf.Sin(mAngleRadRun) * distMove;
			
		var newPoint = new Vector2( posCurrent.x + xAdd, posCurrent.y + yAdd);
		if (xAdd < 0f) {
			mPs.FaceLeft();
		} else {
			mPs.FaceRight();
		}
		mPs.SetPlayerPosition(newPoint);
		
	}

	public void MakeAnimation( int aniId, Vector2 position ) {
		if (mAbility != null && !mAbility.mDone) {
			mAbility.ForceDone();
		}

		mControllerState = STATE_MAKE_ANIMATION;
		mPs.PlayAnimation(aniId, true);
		mPointAnimation = position;
	}

	void UpdateMakeAnimation(float deltaTime) {
		float speed = mPs.GetSpeedWithPush();
		float distMove = speed * deltaTime;
		Vector2 ptCurrent = mPs.GetCurrentPosition();

		Vector2 vecMove = mPointAnimation - ptCurrent;

		float angle = Mathf.Atan2( vecMove.y, vecMove.x );

		float xAdd = Mathf.Cos(angle) * distMove;
		float yAdd = Mathf.Sin(angle) * distMove;
		Vector2 newPoint = new Vector2( ptCurrent.x + xAdd, ptCurrent.y + yAdd);

		float newDist = Vector2.Distance( ptCurrent, newPoint);
		float oldDist = Vector2.Distance( ptCurrent, mPointAnimation );

		bool isDone = false;

		// If the step would pass the target, the player is snapped onto it; for example, 0.05 left
		// with a 0.08 step ends there. At the target itself, Atan2(0,0) is 0 and any positive step
		// snaps, which ends the state.
		if (newDist > oldDist) {

			mPs.SetPlayerPosition(mPointAnimation);
			isDone = true;
		} else {
			mPs.SetPlayerPosition(newPoint);
			isDone = false;
		}

		if (isDone) {
			// There is no AniIdle here, so the played animation is left as is.
			mControllerState = STATE_REST;
		}
	}
	// ------------------

	

	void Update () {
		float deltaTime = Time.deltaTime;
		// An unfinished ability owns the frame, and no state runs.
		if (mAbility != null && !mAbility.mDone) {
			mAbility.PerformAbility(deltaTime);
			return;
		}
		
		if (mControllerState == STATE_IDLE) {
			UpdateIdle(deltaTime);
			return;
		}
		
		if (mControllerState == STATE_WAIT_RUN) {
			UpdateWaitRunToPoint(deltaTime);
			return;
		}

		if (mControllerState == STATE_RUN_TO) {
			UpdateRunToPoint(deltaTime);
			return;
		}

		// 找到球. # 0923 修改, 找到球馬上 possesBall .
		// 製成為 1.
		if (mControllerState == STATE_TRY_CATCH_BALL ) {
			UpdateTryCatchBall(deltaTime);
			return;
		}
		
		if( mControllerState == STATE_RUN_BY_CONTROLLER ) {
			UpdateRunByController(deltaTime);
			return;
		}

		if( mControllerState == STATE_MAKE_ANIMATION ) {
			UpdateMakeAnimation(deltaTime);	
			return;
		}
		
		
	}



}
