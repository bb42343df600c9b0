using UnityEngine;

/**
 * 	Sliding ability
 * 
 * 	1) Player Start SLIDE animation
 *  2) Find opponent player who has ball
 *  	- angle forward the target
 *  3) Apply force to the exactly direction.
 *  	- NOTE : Set this state as touchable, 
 *  			 slide say hi to other AI player earlier.
 * 
 *  - Create state for slidetackling
 *  - Ability to lock ability
 *  	- all other action will be stop. until the ability done
 *  
 */
public class FireSlideTackleAbility_Deprecated : BaseAbility  {

	private const int STATE_START 			= 1;
	private const int STATE_PREPARE 		= 2;
	private const int STATE_SLIDING 		= 3;
	private const int STATE_SLOW_DOWN 		= 4;

	private const float TIME_PREPARE 		= 0.1f;
	private const float TIME_SLIDING 		= 0.4f;
	private const float TIME_SLOW_DOWN 		= 0.2f;


	private float mSlideTime;
	private float mAngleSlide;

	private float mCountTime;

	private int mSubState = STATE_START;

	public FireSlideTackleAbility_Deprecated(GameObject goPlayer, GameObject goOpponent) : base(goPlayer) {
		mGoOpponent = goOpponent;

		mSubState = STATE_START;
	}

	public override void PerformAbility (float deltaTime)
	{

		PlayerScript ps = mGoPlayer.GetComponent<PlayerScript>();
		FieldPlayerAI fpAi = mGoPlayer.GetComponent<FieldPlayerAI>();

		fpAi.mAbilityState = mSubState;
		switch ( mSubState ) {
		case STATE_START: {
			ps.AniSkillFireSlide();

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
				// The angle is fixed once here; later movement by the opponent does not steer the
				// slide.
				mAngleSlide = Mathf.Atan2( vSlide.y, vSlide.x );


				// face to target
				if ( posOpp.x > posMe.x ) {
					ps.FaceRight();
				}
				else {
					ps.FaceLeft();
				}


			}
			break;
		}
		case STATE_SLIDING: {
			Vector2 posCurr = ps.GetCurrentPosition();
			float slideSpeed = ps.mSlideSpeed*1.1f;
			float moveDist = slideSpeed * deltaTime;
			
			float x = Mathf.Cos(mAngleSlide) * moveDist;
			float y = Mathf.Sin(mAngleSlide) * moveDist;
			
			Vector2 posSlide = new Vector2( posCurr.x+x, posCurr.y+y);
			ps.SetPlayerPosition( posSlide );

			// knock player away

			// check oppo
			PlayerScript oppPs = mGoOpponent.GetComponent<PlayerScript>();
			FieldPlayerAI oppFpAi = mGoOpponent.GetComponent<FieldPlayerAI>();

			Vector2 posOpp = oppPs.GetCurrentPosition();

			float dist = Vector2.Distance(posOpp, posCurr);
			// There is no hit-once guard, so FallOff can be called on every step while the
			// opponent stays within range and still has the ball.
			if ( dist < 1.5f && oppPs.IsHasBall() ) {
				oppPs.FallOff( FallStyle.NONE, false );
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
				ps.AniIdle();
				Done();
				mCountTime = 0;
			}

		}
		break;


		
		

		}		
	}

	public override void Done () {
		base.Done ();
		mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
	}
}
