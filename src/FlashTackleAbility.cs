/*
 * Rushes at an opponent, vanishes, and reappears on the ball holder to knock them down if they are
 * close enough. With an opponent given, the player runs at them until within 2 units. Without one,
 * vanishing starts on the first call and the target is the opponent the team AI reports as
 * controlling the ball. A 4 second overall limit ends the ability from any state.
 */
using UnityEngine;

public class FlashTackleAbility : BaseAbility  {

	private const float TIME_FLASH_OUT 		= 0.5f;
	private const float TIME_FLASH_IN 		= 0.6f;

	private const int STATE_KEEP_RUNNING 		= 1;
	private const int STATE_MAKE_FLASH_OUT 		= 2;
	private const int STATE_MAKE_FLASH_IN 		= 3;

	private const int STATE_WAIT_FLASH_OUT	 	= 4;
	
	private float mCountTime;
	private float mCountTimeAniBlink;

	/// <summary>
	/// Set only when no opponent was passed in.
	/// </summary>
	private bool mPerformByController = false;

	private int mAbilityState = STATE_KEEP_RUNNING;

	public FlashTackleAbility ( GameObject goPlayer, GameObject goOpponent ) : base(goPlayer) {
		mGoOpponent = goOpponent;

		mAbilityState = STATE_KEEP_RUNNING;

		// change to blink out immediately
		if ( mGoOpponent == null ) {
			mAbilityState = STATE_WAIT_FLASH_OUT;
			mPerformByController = true;
		}
	}
	
	public override void PerformAbility (float deltaTime) {
		mCountTime += deltaTime;
		
		
		PlayerScript ps = mGoPlayer.GetComponent<PlayerScript>();
		FieldPlayerAI fpAi = mGoPlayer.GetComponent<FieldPlayerAI>();
		
		
		switch ( mAbilityState ) {
			
		case STATE_KEEP_RUNNING: {
			// move to target
			PlayerScript oppPs = mGoOpponent.GetComponent<PlayerScript>();

			Vector2 currPos = ps.GetCurrentPosition();
			Vector2 oppPos = oppPs.GetCurrentPosition();


			ps.RunToPoint(oppPos, deltaTime, false );
			
			
			float dist = Vector2.Distance( oppPs.GetCurrentPosition(), currPos);
			
			if ( dist < 2f) {
				ps.AniBlinkOut();
				mAbilityState = STATE_MAKE_FLASH_OUT;
				mCountTimeAniBlink = 0;
			}

		}
		break;

		// Lasts one call: it starts the vanish animation and hands over to the vanish timer.
		case STATE_WAIT_FLASH_OUT: {
			ps.AniBlinkOut();	
			mAbilityState = STATE_MAKE_FLASH_OUT;
			mCountTimeAniBlink = 0;
		}
		break;
			
		case STATE_MAKE_FLASH_OUT: {
			mCountTimeAniBlink += deltaTime;
			
			// make disappearance
			if ( mCountTimeAniBlink > TIME_FLASH_OUT ) {


				// find nearst player who has ball
				GameObject goOppCtrlBall = null;
				// The target is chosen once the vanish finishes, so the ball holder is looked up
				// at that moment.
				if ( mGoOpponent == null ) {
					goOppCtrlBall = fpAi.mTeamAi.GetOpponentPlayerControlBall();
				}
				else {
					goOppCtrlBall = mGoOpponent;
				}


				// With no target the player reappears where they vanished.
				if ( goOppCtrlBall == null ) {
					ps.AniBlinkIn();	
					mAbilityState = STATE_MAKE_FLASH_IN;
					mCountTimeAniBlink = 0;
				}
				else {

					PlayerScript psOppCtrlBall = goOppCtrlBall.GetComponent<PlayerScript>();

					// change position to opponent
					Vector2 currPos = ps.GetCurrentPosition();
					Vector2 turnPos = psOppCtrlBall.GetCurrentPosition();


					// if to far, just bliking
					float dist = Vector2.Distance(currPos, turnPos);
					// Within 6 units the player lands on the target's position and the target
					// falls; farther away, only the reappear animation plays.
					if ( dist < 6f) {
						ps.SetPlayerPosition( turnPos );

						psOppCtrlBall.FallOff(FallStyle.NONE, false);

						ps.AniBlinkIn();

						mAbilityState = STATE_MAKE_FLASH_IN;
						mCountTimeAniBlink = 0;
						
					}
					else {
						ps.AniBlinkIn();

						mAbilityState = STATE_MAKE_FLASH_IN;
						mCountTimeAniBlink = 0;
					}

				}

			}
		}
		break;
			
		case STATE_MAKE_FLASH_IN: {
			mCountTimeAniBlink += deltaTime;
			// make appearance
			if (mCountTimeAniBlink > TIME_FLASH_IN) {

				Done();
				ps.AniIdle();
			}
		}
		break;

		}
		
		
		// safe forward limit time
		if (mCountTime > 4f) {
			Debug.Log("-------------- Flash Tackle ability exprired");
			// time over, make ability to be done.
			Done();
		}
	}

}
