/*
 * Makes a goalkeeper lunge in a straight line toward an opponent and knock the ball away on the
 * first contact. One call starts the punch animation, then the keeper stands still for 0.15 s. The
 * direction is then fixed from the opponent's position at that moment. The keeper moves for 0.7 s
 * and waits 0.5 s before going idle and finishing.
 */
using UnityEngine;

/**
 * 	DASH QUICKLY
 * 
 * 	1) Player Start ?SLIDE? animation
 *  2) Find opponent player who has ball
 *  	- angle forward the target
 *  3) Apply force to the exactly direction.
 *  	- NOTE : Set this state as touchable, 
 *  			 slide say hi to other AI player earlier.
 * 
 *  - Create state for slidetackling
 * 
 *  - Ability to lock ability
 *  	- all other action will be stop. until the ability done
 * 
 */
public class GkDashAbility : BaseAbility {

	private const int STATE_START 			= 1;
	private const int STATE_PREPARE 		= 2;
	private const int STATE_SLIDING 		= 3;
	private const int STATE_SLOW_DOWN 		= 4;
	
	private const float TIME_PREPARE 		= 0.15f;
	private const float TIME_SLIDING 		= 0.7f;
	private const float TIME_SLOW_DOWN 		= 0.5f;


	private float mSlideTime;
	private float mAngleSlide;
	
	private float mCountTime;

	/// <summary>
	/// When true, the keeper still moves but no contact is checked, so nothing is knocked down or
	/// bounced.
	/// </summary>
	private bool mSimulateOnly;
	
	private int mSubState = STATE_START;

	private GoalKeeperScript mGsPerformer;

	/// <summary>
	/// Set on the first contact, limiting each dash to one hit.
	/// </summary>
	private bool mProcessFall = false;

	public GkDashAbility(GameObject goPlayer, GameObject goOpponent, bool simulateOnly=false) : base(goPlayer) {
		mGoOpponent = goOpponent;
		
		mSubState = STATE_START;
		mSimulateOnly = simulateOnly;

		mGsPerformer = mGoPlayer.GetComponent<GoalKeeperScript>();
	}
	
	public override void PerformAbility (float deltaTime)
	{

		switch ( mSubState ) {
		case STATE_START: {
			mGsPerformer.AniPunchLow();
			
			mSubState = STATE_PREPARE;
			break;
		}
		case STATE_PREPARE: {
			mCountTime += deltaTime;
			// don't move for a while
			
			if ( mCountTime > TIME_PREPARE ) {
				mSubState = STATE_SLIDING;
				mCountTime = 0;

				// move to next state
				Vector2 posOpp = mGoOpponent.GetComponent<BasePlayerScript>().GetCurrentPosition();
				Vector2 posMe = mGoPlayer.GetComponent<BasePlayerScript>().GetCurrentPosition();
				Vector2 vSlide = posOpp - posMe;
				// Angle in radians of the line to the opponent; an opponent straight above gives
				// pi/2, so later steps move along y only.
				mAngleSlide = Mathf.Atan2( vSlide.y, vSlide.x );
				
			}
			break;
		}
		case STATE_SLIDING: {
			Vector2 posCurr = mGsPerformer.GetCurrentPosition();
			// Each frame moves mDashSpeed times deltaTime along the fixed angle, so the path does
			// not follow the opponent after the prepare step.
			float slideSpeed = mGsPerformer.mDashSpeed;
			float moveDist = slideSpeed * deltaTime;
			
			float x = Mathf.Cos(mAngleSlide) * moveDist;
			float y = Mathf.Sin(mAngleSlide) * moveDist;
			
			Vector2 posSlide = new Vector2( posCurr.x+x, posCurr.y+y);
			mGsPerformer.SetPlayerPosition( posSlide );
			
			// knock player away

			if ( !mProcessFall && !mSimulateOnly) {
				// check oppo
				PlayerScript oppPs = mGoOpponent.GetComponent<PlayerScript>();
				FieldPlayerAI oppFpAi = mGoOpponent.GetComponent<FieldPlayerAI>();
				
				Vector2 posOpp = oppPs.GetCurrentPosition();

				// If the target opponent has the ball, contact means coming within 1.3 units of
				// them; otherwise the ball itself must come within 0.91 units.
				if ( oppPs.IsHasBall() ) {
					float dist = Vector2.Distance(posOpp, posCurr);
					float fixDist = 1.3f;
					if ( dist < fixDist ) {

						mProcessFall = true;

						// Offline the holder falls. In a multiplayer match the network processor,
						// if present, is told of the hit and the holder only loses the ball.
						// Either way the ball is stopped and bounced toward the keeper's facing.
						if ( !StaticData.mMultiPlayer ) {
							oppPs.FallOff( FallStyle.NONE, false );

							// Deviate da glo ball

							BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
							ball.StopFlying();
							
							// 1.3 times a random factor from 3 to 4, so between 3.9 and 5.2.
							float bounceSpeed = fixDist*Random.Range(3f, 4f);
							GameDirection dev = mGsPerformer.mFacing;
							ball.BallBounceByForce(mGoPlayer, bounceSpeed, dev, 3f );
						}
						else {
							MatchNetworkProcessor mmMultiplayerMgr = MatchSceneScript.Instance.mMatchNetworkProcessor;
							if ( mmMultiplayerMgr != null ) {
								mmMultiplayerMgr.PlayerBeSlideHit(oppPs.mPlayerId);
							}
							oppPs.LostBall();

							// Deviate da glo ball
							
							BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
							ball.StopFlying();
							
							float bounceSpeed = fixDist*Random.Range(3f, 4f);
							GameDirection dev = mGsPerformer.mFacing;
							ball.BallBounceByForce(mGoPlayer, bounceSpeed, dev, 3f );
						}



					}
				}
				else {
					BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
					float dist = Vector2.Distance(ball.GetBallPosition(), posCurr);
					float fixDist = 0.91f;
					if ( dist < fixDist ) {
						
						mProcessFall = true;
						
						ball.StopFlying();
						
						float bounceSpeed = 1.3f*Random.Range(3f, 4f);
						GameDirection dev = mGsPerformer.mFacing;
						ball.BallBounceByForce(mGoPlayer, bounceSpeed, dev, 3f );
					}
				}

			}

			//
			mCountTime += deltaTime;
			if ( mCountTime > TIME_SLIDING ) {
				mSubState = STATE_SLOW_DOWN;
				mCountTime = 0;
			}
			
			
			break;
		}
		case STATE_SLOW_DOWN: {
			
			mCountTime += deltaTime;
			if (mCountTime > TIME_SLOW_DOWN) {
				mGsPerformer.AniIdle();
				Done();
				mCountTime = 0;
			}
			
		}
		break;
			
			
			
			
		}		
	}
	
	/// <summary>
	/// Puts the keeper in idle, which Done leaves to the slow-down step.
	/// </summary>
	public override void ForceDone() {
		base.ForceDone ();
		mGsPerformer.AniIdle();
	}

	public override void Done () {
		base.Done ();
	}
}
