/*
 * Plays a burn-out, a sleep of caller-given length and a stand-up, one sub-state per
 * PerformAbility call, and tags itself with the fire burn ability id. The current sub-state is
 * mirrored into the FieldPlayerAI before each step.
 */
using UnityEngine;

public class FireBurnAbility : BaseAbility  {

	private const int STATE_START 			= 1;
	private const int STATE_BURN_OUT		= 2;
	private const int STATE_SLEEP			= 3;
	private const int STATE_STAND_UP 		= 4;
	
	private const float TIME_FALL 			= 1.3f;
	private const float TIME_STAND_UP 		= 1f;
	
	private int mSubState 					= STATE_START;
	private float mCountTime;
	
	private PlayerScript mPsPerformer;
	private FieldPlayerAI mAiPerformer;

	private float TIME_SLEEP 	= 1.0f;
	


	public FireBurnAbility(GameObject goPlayer, float sleepDuration) : base(goPlayer) {
		
		mSubState = STATE_START;
		TIME_SLEEP = sleepDuration;
		
		mPsPerformer 	= mGoPlayer.GetComponent<PlayerScript>();
		mAiPerformer 	= mGoPlayer.GetComponent<FieldPlayerAI>();

		// Marks this instance so code reading mAbilityId can tell it apart from abilities left at
		// -1.
		mAbilityId 	= ABILITY_FIRE_BURN;
		
	}
	
	
	public override void PerformAbility (float deltaTime)
	{


		mAiPerformer.mAbilityState = mSubState;
		switch ( mSubState ) {
		
		case STATE_START: {
			
			mPsPerformer.AniBurnOut();
			
			mSubState = STATE_BURN_OUT;
			
			break;
			
		}
		case STATE_BURN_OUT: {
			mCountTime += deltaTime;
			
			// Timers use a strict comparison, so e.g. the 1.3 s burn-out ends on the first frame
			// past 1.3 s, and the timer restarts from zero.
			if ( mCountTime > TIME_FALL ) {
				mSubState = STATE_SLEEP;
				mCountTime = 0;
				
				mPsPerformer.AniBurnOutSleep();
				
			}
			
			break;
			
		}
		case STATE_SLEEP: {
			mCountTime += deltaTime;
			
			
			if ( mCountTime > TIME_SLEEP ) {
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

	public override void ForceDone() {
		mPsPerformer.AniIdle();
		base.ForceDone ();
	}

	/// <summary>
	/// Only sets the done flag; no skill effect is cleared here.
	/// </summary>
	public override void Done () {
		base.Done ();
	}


}
