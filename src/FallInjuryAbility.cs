/*
 * Plays a backward fall, an injury pose of caller-given length and a stand-up, moving one
 * sub-state per PerformAbility call. Timers reset on each change, and the current sub-state is
 * written to the FieldPlayerAI before every step.
 */
using UnityEngine;

public class FallInjuryAbility : BaseAbility  {

	private const int STATE_START = 1;
	private const int STATE_FALL = 2;
	private const int STATE_INJURY = 3;
	private const int STATE_STAND_UP = 4;

	private const float TIME_STAND_UP = 1.0f;

	private int mSubState = STATE_START;
	private float mCountTime;

	private PlayerScript mPsPerformer;
	private FieldPlayerAI mAiPerformer;

	private float TIME_FALL 		= 1.0f;
	private float TIME_INJURY 	= 5.0f;


	public FallInjuryAbility( GameObject goPlayer, float injuryDuration) : base(goPlayer) {

		mSubState = STATE_START;
		TIME_INJURY = injuryDuration;

		mPsPerformer 	= mGoPlayer.GetComponent<PlayerScript>();
		mAiPerformer 	= mGoPlayer.GetComponent<FieldPlayerAI>();

	}


	public override void PerformAbility (float deltaTime)
	{

		// Written before the switch, so the AI reads the state this call started in.
		mAiPerformer.mAbilityState = mSubState;
		switch ( mSubState ) {

		case STATE_START: {

			// STATE_START lasts one call: the fall begins here and the timer starts counting on
			// the next call.
			mPsPerformer.FallOff( FallStyle.FALL_BACK, true);
			
			mSubState = STATE_FALL;

			break;

			
		}
		case STATE_FALL: {
			mCountTime += deltaTime;
			
			if ( mCountTime > TIME_FALL ) {
				mSubState = STATE_INJURY;
				mCountTime = 0;

				mPsPerformer.AniInjury();

			}
			
			break;
			
		}
		case STATE_INJURY: {
			mCountTime += deltaTime;
			
			
			// Total time from the first call is about 1 + injury duration + 1 seconds, e.g. 7 s
			// for an injury of 5.
			if ( mCountTime > TIME_INJURY ) {
				mSubState = STATE_STAND_UP;
				mCountTime = 0;
				
				mPsPerformer.AniStandUpFromBack();
				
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
	/// Sets idle as well as clearing the effect, where Done leaves the animation to the stand-up
	/// step.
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
