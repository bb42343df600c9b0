/*
 * Knocks a player sideways along a short arc, leaves them stunned with a star effect, then stands
 * them up. PerformAbility first advances the arc if one is active, then runs one sub-state step.
 * The arc is set up in STATE_START and plays over the following half second while the sub-state
 * timers run alongside it.
 */
using UnityEngine;

public class FallStunAbility : BaseAbility  {

	private const int STATE_START = 1;
	private const int STATE_FALL = 2;
	private const int STATE_STUN = 3;
	private const int STATE_STAND_UP = 4;

	private const float TIME_FALL 			= 0.8f;
	private const float TIME_SLOW_DOWN 		= 0.2f;

	private const float TIME_STAND_UP = 1.0f;

	private int mSubState 			= STATE_START;
	private float mCountTime;

	public BezierEquation mBezierEquation;

	private PlayerScript mPsPerformer;
	private FieldPlayerAI mAiPerformer;

	private float TIME_STUN 		= 0.4f;

	private GameObject mGoStunEffect;

	private GameDirection mFallDirection;

	/// <summary>
	/// Arc playback is driven by these three fields, separately from mSubState.
	/// </summary>
	private bool applyBezier = false;
	private float mTimeBezier = 0;
	private float mDurationBezier = 2f;

	public FallStunAbility(GameObject goPlayer, float stunDuration, GameDirection direction) : base(goPlayer) {
		
		mSubState = STATE_START;
		TIME_STUN = stunDuration;

		mFallDirection = direction;
		
		mPsPerformer 	= mGoPlayer.GetComponent<PlayerScript>();
		mAiPerformer 	= mGoPlayer.GetComponent<FieldPlayerAI>();
		
	}
	
	
	public override void PerformAbility (float deltaTime)
	{

		//
		// Apply Bezier if need
		if ( applyBezier ) {
			mTimeBezier += deltaTime;
			// Normalised arc time; clamped to 1 on the frame it passes 1, which also ends the arc
			// and spawns the stun stars at the landing spot.
			float tBezier = mTimeBezier / mDurationBezier;

			if (tBezier > 1) {
				tBezier = 1;

				applyBezier = false;

				// Stun stars
				mGoStunEffect = Utils.LoadPrefab("Models/Stunned/Stuna", MatchSceneScript.Instance.mGoFootball.transform, mPsPerformer.GetCurrentPosition() );
			}
			
			Vector2 posBezier = mBezierEquation.GetBezierPointFromT( tBezier );
			mPsPerformer.SetPlayerPosition(posBezier);
		}



		mAiPerformer.mAbilityState = mSubState;
		switch ( mSubState ) {

			case STATE_START: {

				mPsPerformer.FallStun( mFallDirection );
				mSubState = STATE_FALL;

				//
				// Init FALL AWAY bezier
				Vector2 currPos = mPsPerformer.GetCurrentPosition();

				// The arc spans 2 units sideways and its middle control point rises half that:
				// from (10,0) falling right it ends at (12,0) with a peak point of (11,1).
				float fixWidth = 2f;

				// adjust direction
				if ( mFallDirection == GameDirection.Left) {
					fixWidth *= -1;
				}


				Vector2 fixFall = currPos + new Vector2( fixWidth, 0);
				Vector2 bePeakFall = currPos + new Vector2( ( fixFall.x-currPos.x)/2, ( fixFall.y-currPos.y)/2);

				float dist = Vector2.Distance( currPos, fixFall);
				bePeakFall += new Vector2( 0, dist/2);

				// Replaces the 2 second field default, so the arc finishes before the 0.8 s fall
				// phase ends.
				mDurationBezier = 0.5f;
				mBezierEquation = new BezierEquation( currPos, fixFall, bePeakFall, mDurationBezier);
				applyBezier = true;


				
				break;
				
			}
			case STATE_FALL: {
				mCountTime += deltaTime;

				if ( mCountTime > TIME_FALL ) {
					mSubState = STATE_STUN;
					mCountTime = 0;

					mPsPerformer.AniSleep();
				}

				break;
				
			}
			case STATE_STUN: {
				mCountTime += deltaTime;


				if ( mCountTime > TIME_STUN ) {
					mSubState = STATE_STAND_UP;
					mCountTime = 0;

					mPsPerformer.AniStandUpFromBack();

					// Removes the stars spawned when the arc finished.
					Object.Destroy(mGoStunEffect);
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
	/// Also destroys the stun stars, which otherwise only the end of the stun phase removes.
	/// </summary>
	public override void ForceDone() {
		base.ForceDone ();
		mPsPerformer.AniIdle();
		Object.Destroy(mGoStunEffect);
		mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
	}

	public override void Done () {
		base.Done ();
		mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
	}
}
