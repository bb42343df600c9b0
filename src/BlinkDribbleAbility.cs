using UnityEngine;

/// <summary>
/// Runs forward until an opponent ahead comes within 2 units, then blinks out, reappears 4 units
/// further on with the ball kept at the player's feet, and blinks back in.
/// </summary>
public class BlinkDribbleAbility : BaseAbility  {

	private const float TIME_BLINK_OUT = 0.6f;
	private const float TIME_BLINK_IN = 0.6f;

	private const int STATE_KEEP_RUNNING = 1;
	/// <summary>
	/// The numeric values are not in step order; the states are told apart only by their values.
	/// </summary>
	private const int STATE_WAIT_BLINK_OUT = 4;
	private const int STATE_MAKE_BLINK_OUT = 2;
	private const int STATE_MAKE_BLINK_IN = 3;
	
	private float mCountTime;
	private float mCountTimeAniBlink;

	private int mAbilityState = STATE_KEEP_RUNNING;

	public BlinkDribbleAbility ( GameObject goPlayer, GameObject goOpponent ) : base(goPlayer) {
		mGoOpponent = goOpponent;

		mAbilityState = STATE_KEEP_RUNNING;
		mCountTimeAniBlink = 0;

		// change to blink out immediately
		if ( mGoOpponent == null ) {
			// With no opponent given, the run phase is skipped and the blink-out begins after a
			// 0.1 second pause.
			mAbilityState = STATE_WAIT_BLINK_OUT;
		}
	}

	public override void PerformAbility (float deltaTime) {
		mCountTime += deltaTime;


		PlayerScript ps = mGoPlayer.GetComponent<PlayerScript>();
		FieldPlayerAI fpAi = mGoPlayer.GetComponent<FieldPlayerAI>();


		switch ( mAbilityState ) {

		// keep run this ability
		case STATE_KEEP_RUNNING: {

			// control running
			ps.RunForward( deltaTime);

            // check distance to opponent
            Vector2 posPlayerAbility = ps.GetCurrentPosition();

			// if opponent is too near, Make blink out
			PlayerMatchInfo pmInfo = fpAi.mTeamAi.GetPlayerMatchInfo( ps.mPlayerId );
			if ( pmInfo == null ) {
				// Without match info the player still runs this step, but the opponent check is
				// skipped.
				return;
			}

			//
			// Find closest opponent
			GameObject goOppPlayer = pmInfo.GetClosestOpponentAHead();
			if ( goOppPlayer != null ) {
				PlayerScript psOpp = goOppPlayer.GetComponent<PlayerScript>();

				float dist = Vector2.Distance(psOpp.GetCurrentPosition(), posPlayerAbility);
				if ( dist < 2f ) {
					// The blink-out animation starts here, and the move happens only after
					// TIME_BLINK_OUT, so the player fades before the jump.
					ps.AniBlinkOut();
					mAbilityState = STATE_MAKE_BLINK_OUT;
					mCountTimeAniBlink = 0;
				}
			}
		}
		break;


		case STATE_WAIT_BLINK_OUT: {
			mCountTimeAniBlink += deltaTime;
			if (mCountTimeAniBlink > 0.1f) {
				ps.AniBlinkOut();	
				mAbilityState = STATE_MAKE_BLINK_OUT;
				mCountTimeAniBlink = 0;
			}
		}
		break;

		case STATE_MAKE_BLINK_OUT: {
			mCountTimeAniBlink += deltaTime;

			// make disappearance
			if ( mCountTimeAniBlink > TIME_BLINK_OUT) {
				Vector2 posPlayerAbility = ps.GetCurrentPosition();
				// move player forward
				float modDist = 0;
				// The jump goes along x only: +4 for the home side and -4 otherwise, so a player
				// at x=10 reappears at x=14 or x=6.
				if ( ps.mSide == GameSide.A ) {
					modDist = 4f;
				}
				else {
					modDist = -4f;
				}
				Vector2 posBlinkIn = posPlayerAbility + new Vector2(modDist, 0f);
				ps.SetPlayerPosition( posBlinkIn );

				//
				// set football to follow player specially
				BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
				Vector2 fixIdlePos = ps.GetLocalPointKeepBall();
				// The ball is placed at the keep-ball offset from the new position, so it lands at
				// the player's feet rather than being left behind.
				ballScript.SetBallPosition2( posBlinkIn + fixIdlePos);
				
				//
				// Blink IN
				ps.AniBlinkIn();

				mAbilityState = STATE_MAKE_BLINK_IN;
				mCountTimeAniBlink = 0;
			}
		}
		break;

		case STATE_MAKE_BLINK_IN: {
			mCountTimeAniBlink += deltaTime;
			// make appearance
			if (mCountTimeAniBlink > TIME_BLINK_IN) {
				// DONE
				Done();

				ps.AniIdle();	// Make sure the animation is Idle
			}
		}
		break;



		}



		// safe forward limit time: only the run is cut short, a blink under way ends on its own
		if (mCountTime > 4f && mAbilityState == STATE_KEEP_RUNNING) {
			Debug.Log("-------------- Blink ability exprired");
			// time over, make ability to be done.
			Done();
		}


	}

	public override void Done () {
		base.Done ();
		mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
	}
}
