/*
 * Runs a knocked-down player through a fall, a crawl toward the ball and a stand-up, one step per
 * PerformAbility call. The sub-state is mirrored into the FieldPlayerAI on every call. Each phase
 * changes on the first frame its timer passes its length, and the timer then resets.
 */
using UnityEngine;

public class FallCreepAbility : BaseAbility  {

	private const int STATE_START = 1;
	private const int STATE_FALL = 2;
	private const int STATE_CREEPING = 3;
	private const int STATE_STAND_UP = 4;

	private const float TIME_STAND_UP = 1.0f;

	private int mSubState = STATE_START;
	private float mCountTime;

	private PlayerScript mPsPerformer;
	private FieldPlayerAI mAiPerformer;

	private float TIME_FALL 		= 1.0f;
	private float TIME_CREEPING 	= 5.0f;

	private float mCreepSpeed = 1.0f;

	public FallCreepAbility( GameObject goPlayer, float creepDuration) : base(goPlayer) {

		mSubState = STATE_START;
		// The crawl length comes from the caller and replaces the 5 second default.
		TIME_CREEPING = creepDuration;

		mPsPerformer 	= mGoPlayer.GetComponent<PlayerScript>();
		mAiPerformer 	= mGoPlayer.GetComponent<FieldPlayerAI>();

	}


	public override void PerformAbility (float deltaTime)
	{

		// Copied before the switch, so the AI sees the state this call starts in, not the one it
		// moves to.
		mAiPerformer.mAbilityState = mSubState;
		switch ( mSubState ) {

		case STATE_START: {

			mPsPerformer.FallOff( FallStyle.FALL_DOWN, true);
			
			mSubState = STATE_FALL;

			break;

			
		}
		case STATE_FALL: {
			mCountTime += deltaTime;
			
			if ( mCountTime > TIME_FALL ) {
				mSubState = STATE_CREEPING;
				mCountTime = 0;

				mPsPerformer.AniCreep();

				
				//
				// Change direction to ball
				Vector2 posPlayer = mPsPerformer.GetCurrentPosition();
				BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
				Vector2 posBall = ballScript.GetBallPosition();
				// A tenth of pure speed, negated when the ball lies to the left; e.g. speed 6
				// gives 0.6 units/s, about 3 units over a 5 second crawl.
				mCreepSpeed = mPsPerformer.GetSpeedPure() / 10;
				if (posPlayer.x > posBall.x) {
					mPsPerformer.FaceLeft();
					mCreepSpeed = mCreepSpeed * -1;
				}
				else {
					mPsPerformer.FaceRight();
				}
			}
			
			break;
			
		}
		case STATE_CREEPING: {
			mCountTime += deltaTime;
			
			
			//
			// Crawling
			Vector2 currPos = mPsPerformer.GetCurrentPosition();
			// Only x changes, so the crawl is horizontal toward where the ball was when crawling
			// began.
			Vector2 posCreep = new Vector2( currPos.x+(mCreepSpeed*deltaTime), currPos.y+0);
			mPsPerformer.SetPlayerPosition( posCreep );

			
			
			if ( mCountTime > TIME_CREEPING ) {
				mSubState = STATE_STAND_UP;
				mCountTime = 0;
				
				mPsPerformer.AniStandUpFromDown();
				
			}
			break;
		}
		case STATE_STAND_UP: {
			mCountTime += deltaTime;
			if ( mCountTime > TIME_STAND_UP ) {
				
				// set player IDLE
				mPsPerformer.AniIdle();
				
				//
				// ability complete
				Done();
				
				mCountTime = 0;
				
			}
			break;
		}

		}

	}


	/// <summary>
	/// Sets idle as well as clearing the effect, for a stop in any sub-state.
	/// </summary>
	public override void ForceDone() {
		base.ForceDone ();
		mPsPerformer.AniIdle();
		mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
	}

	public override void Done () {
		base.Done ();
		mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
	}
}
