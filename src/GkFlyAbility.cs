/*
 * Drives a goalkeeper's dive, one frame at a time, through four steps: wait, fly to the point
 * where the ball reaches goal, fall down, stand up. The step is kept in the shared GkFlyToBallInfo
 * rather than in this class. When the wait ends, and unless simulateOnly is set, the result of the
 * save is decided once: catch, block and deflect, knocked down by a special shot, or miss. During
 * the flight that result is applied a single time, once the ball comes within 0.78 of the keeper.
 * The ability ends early on a knock-down, or otherwise when the stand-up animation finishes and
 * the AI is set back to NORMAL.
 */
using UnityEngine;
using weldarel;

public class GkFlyAbility : BaseAbility
{
    private const int STATE_START = 1;
    private const int STATE_PREPARE = 2;
    private const int STATE_SLIDING = 3;
    private const int STATE_SLOW_DOWN = 4;

    private const float TIME_PREPARE = 0.15f;
    private const float TIME_SLIDING = 0.7f;
    private const float TIME_SLOW_DOWN = 0.5f;

    private int mSubState = STATE_START;
    private float mSlideTime;
    private float mAngleSlide;
	private float mCountTime;
	private bool mSimulateOnly;
	private GoalKeeperScript mGs;
	private GkFlyToBallInfo mFlyToBallInfo;

	private bool mCanBlock;
	private bool mCanCatched;
	private bool mBallPushFall;
 
	public GkFlyAbility(GameObject goGk, GkFlyToBallInfo flyInfo, bool simulateOnly = false): base(goGk)
    {
		mGs = goGk.GetComponent<GoalKeeperScript>();
		mFlyToBallInfo = flyInfo;
        mSubState = STATE_START;
		mSimulateOnly = simulateOnly;

	}
	
    public override void PerformAbility(float deltaTime)
    {
		// The ball is fetched every frame because both the wait step and the fly step read its
		// positions.
		BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
		// The sub-state is read from and written to mFlyToBallInfo, so any holder of that object
		// sees how far the dive has got.
		switch(mFlyToBallInfo.mSubState)
		{
		case GkFlyToBallInfo.STATE_WAIT:
			mFlyToBallInfo.mCountTimeWait += deltaTime;
			// The comparison is strict, so the switch happens on the first frame the summed time
			// goes past mTimeWait, not on the frame it equals it.
			if(mFlyToBallInfo.mCountTimeWait > mFlyToBallInfo.mTimeWait)
			{
				mFlyToBallInfo.mSubState = GkFlyToBallInfo.STATE_FLY_TO;
				// A simulate-only instance never sets the three outcome flags, so it flies and
				// lands with no catch or block effects.
				if(!mSimulateOnly)
				{
					float distanceBallShoot = Vector2.Distance(ball.mPointFrom, ball.mPointTo);
					float distancePlayerShootToGkStart = Vector2.Distance(ball.mPointFrom, mGs.GetCurrentPosition());

					GameObject goAttackerTheShoot = null;
					BasePlayerScript psLastTouchBall = MatchSceneScript.Instance.mPlayerLastTouchBall;
					if(psLastTouchBall != null)
					{
						goAttackerTheShoot = psLastTouchBall.gameObject;
					}
					bool isShootThroughObstacle = false;
					// A ball that is showing an effect counts as a shot through an obstacle when
					// the comparator judges the block.
					if(ball.mOnEffect)
						isShootThroughObstacle = true;

					// The flags are cleared first so they describe only this shot.
					mCanBlock = false;
					mCanCatched = false;
					mBallPushFall = false;

					bool catchCondition1 = Vector2.Distance(ball.mPointTo, mFlyToBallInfo.mPointBallReachGoal) < 2.6f;
					bool catchCondition2 = ball.mDistanceFly < 5.2f;
					bool catchCondition3 = Utils.IsPointInGameField(ball.mPointTo);
					Debug.Log("-------- GK check always catched condition:" + catchCondition1 + " , "+ catchCondition2 + " , "+ catchCondition3);
					// A catch is certain when the landing point is inside the field and either the
					// ball's target is within 2.6 of the keeper's goal point or the ball flies
					// less than 5.2. For example, a target 2.0 from the goal point on a 10-unit
					// shot is caught. A target outside the field is never a certain catch.
					if((catchCondition1 || catchCondition2) && catchCondition3)
					{
						mCanBlock = true;
						mCanCatched = true;
					}
					else
					{
						// A special shot knocks the keeper down and skips both comparator rolls.
						if(ball.mOnSpecialShot)
						{
							mBallPushFall = true;
						}

						if(!mBallPushFall)
						{
							mCanBlock = PlayerPointComparator.CanGkBlockTheShoot(mGoPlayer, goAttackerTheShoot, 
					                                    			distancePlayerShootToGkStart, distanceBallShoot, 
					                                    			isShootThroughObstacle);
							// A catch is only rolled after a successful block, so mCanCatched can
							// be true only when mCanBlock is true.
							if(mCanBlock)
							{
								mCanCatched = PlayerPointComparator.CanGkCatchedTheShoot(mGoPlayer, goAttackerTheShoot, 
								                            				distancePlayerShootToGkStart, distanceBallShoot);
							}
						}
					}	                                                                       
				}//End if(!mSimulateOnly)
			}
			break;
		case GkFlyToBallInfo.STATE_FLY_TO:
			// The keeper is moved before the distance check, so the check uses this frame's new
			// position. FlyToPoint returns true once the keeper has arrived.
			bool finishFlyToBallEnd = mGs.FlyToPoint(mFlyToBallInfo.mPointBallReachGoal, mFlyToBallInfo.mFlyUp, deltaTime);
			Vector2 gkPosition = mGs.GetCurrentPosition();
			bool ballOutField = MatchSceneScript.Instance.mIsBallOutField;
			if(!mSimulateOnly && ! ballOutField)
			{
				Vector2 ballPosition = ball.GetBallPosition();
				float distGkToBall = Vector2.Distance(ballPosition, gkPosition);
				// The knock-down is tested before the block. The mProcessed flag stops either
				// outcome from firing a second time on later frames.
				if(mBallPushFall)
				{
					float distRange = 0.78f;
					if(distGkToBall < distRange && !mFlyToBallInfo.mProcessed)
					{
						mFlyToBallInfo.mProcessed = true;
						string soundFall = Utils.GetRandomSoundFall();
						GGSoundManager.getInstance().playSFX(soundFall);
						mGs.AniFall();
						GoalKeeperAI aiGk = mGoPlayer.GetComponent<GoalKeeperAI>();
						aiGk.mState = GkAiState.PAUSE;
						// Calling Done here ends the ability, so the fall-down and stand-up steps
						// never run and this ability does not set the AI back to NORMAL.
						Done();
					}
				}
				else if(mCanBlock)
				{
					float distRange = 0.78f;
					if(distGkToBall < distRange && !mFlyToBallInfo.mProcessed)
					{
						Debug.Log ("=========== BALL FLY TO RANGE CAN CATCHED ===============");
						mFlyToBallInfo.mProcessed = true;
						//Bat bong
						if(mCanCatched)
						{
							// The ball is stopped before the keeper takes it. The network
							// processor is told only when one exists.
							ball.StopFlying();
							mGs.PossesBall(true);

							MatchNetworkProcessor networkProcess = MatchSceneScript.Instance.mMatchNetworkProcessor;
							if(networkProcess != null)
							{
								networkProcess.BallBePossessedByGk(mGs.mPlayerId, true);
							}
							
							GGSoundManager.getInstance().playSFX("catch");
							GGSoundManager.getInstance().playSFX("shot_missed");
						}
						else
						{
							GGSoundManager.getInstance().playSFX("pass");
							GGSoundManager.getInstance().playSFX("shot_missed");

							// The two deflections send the ball in opposite x directions for the
							// same side, and only the second sets mIgnoreGetGoal. For a side A
							// keeper with the ball at x=10, a push with xMove 5 lands it at x=15,
							// while the other branch with xMove 6 lands it at x=4.
							bool isPush = Utils.GetAChance(65);
							if(isPush)
							{
	                            float xMove = Random.Range(4f, 6f);
	                            if(mGs.mSide == GameSide.B)
	                                xMove = -xMove;

	                            Vector2 posFall = new Vector2(ballPosition.x + xMove, ballPosition.y);
								ball.StopFlying();
								ball.HighPass(mGs, ballPosition, posFall, 0.8f);
							}
							else
							{
	                            float xMove = Random.Range(5f, 7f);
								if(mGs.mSide == GameSide.A)
									xMove = -xMove;

								Vector2 posFall = new Vector2(ballPosition.x + xMove, ballPosition.y);
								ball.StopFlying();
								ball.mIgnoreGetGoal = true;
								ball.HighPass(mGs, ballPosition, posFall, 0.9f);
							}//EnS if(isPush)
						}
					}
				}
			}//End if(!mSimulateOnly)
			
			// This runs when the flight ends, whether or not an outcome was applied. The landing
			// point is offset from where the keeper is now.
			if(finishFlyToBallEnd)
			{
				mFlyToBallInfo.mSubState = GkFlyToBallInfo.STATE_FALL_DOWN;
				float fallX = 0f;
				float fallY = 0f;
		        // Side B falls toward negative x and side A toward positive x. The fall moves y up
		        // by 0.325 after a dive upward, or down by 0.21666665 otherwise. For example, side
		        // A diving down from (3,1) lands at about (3.217,0.783).
		        if(mGs.mSide == GameSide.B)
		        {
			        if(mFlyToBallInfo.mFlyUp)
			        {
						float fallBottom = 0.21666665f;
						fallX = -fallBottom;
						fallY = 0.325f;
			        }
			        else
			        {
						float fallBottom = 0.21666665f;
						fallX = -fallBottom;
						fallY = -fallBottom;
			        }
		        }
		        else
		        {
			        if(mFlyToBallInfo.mFlyUp)
			        {
						float fallBottom = 0.21666665f;
						fallX = fallBottom;
						fallY = 0.325f;
			        }
			        else
			        {
						float fallBottom = 0.21666665f;
						fallX = fallBottom;
						fallY = -fallBottom;
			        }
		        }
		        mFlyToBallInfo.mPointFallDown = gkPosition + new Vector2(fallX, fallY);
			}
			break;
		case GkFlyToBallInfo.STATE_FALL_DOWN:
			bool finishDown = mGs.FlyToPoint(mFlyToBallInfo.mPointFallDown, mFlyToBallInfo.mFlyUp, deltaTime, true);
			if(finishDown)
			{
				mFlyToBallInfo.mSubState = GkFlyToBallInfo.STATE_STAND_UP;
				
				// Stand-up is started once, on landing; the next step then checks mStandUpDone on
				// each frame until it is set.
				mGs.AniStandUp(mFlyToBallInfo.mFlyUp);
			}
			break;
		case GkFlyToBallInfo.STATE_STAND_UP:
			if(mGs.mStandUpDone)
			{
				GoalKeeperAI aiGk = mGoPlayer.GetComponent<GoalKeeperAI>();
				aiGk.mState = GkAiState.NORMAL;
				mGs.AniIdle();
				Done();
			}
			break;
		}                    
    }

    public override void ForceDone()
    {
        base.ForceDone();
        // The keeper is put back to idle after the base ForceDone, but the GoalKeeperAI state is
        // not changed here.
        this.mGs.AniIdle();
    }

    public override void Done()
    {
        base.Done();
    }
}
