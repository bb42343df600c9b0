/*
 * Moves the ball carrier forward at double speed for up to 0.8 seconds, knocking down or
 * cancelling each opponent it comes near, once each. Every PerformAbility call plays the push
 * animation, shifts the player along x by facing, and checks every opponent the team AI lists. It
 * then ends the ability on time-out or when the player no longer has the ball.
 */
using UnityEngine;
using System.Collections.Generic;

public class DashDribbleAbility : BaseAbility {

	private float mDashTime;

	/// <summary>
	/// Player ids already hit, so an opponent who stays within range is handled once per dash.
	/// </summary>
	List<int> lstOppIdPushFall = new List<int>();

	public DashDribbleAbility(GameObject goPlayer, GameObject goOpponent) : base(goPlayer) {
		mGoOpponent = goOpponent;
	}

	public override void PerformAbility (float deltaTime) {

		PlayerScript ps = mGoPlayer.GetComponent<PlayerScript>();
		FieldPlayerAI fpAi = mGoPlayer.GetComponent<FieldPlayerAI>();

		// make dash
		ps.AniSkillPush();

		Vector2 currPos = ps.GetCurrentPosition();
		// Twice the pure speed, applied on x only; e.g. 5 units/s becomes 10, about 8 units over
		// the 0.8 s dash.
		float dashSpeed = ps.GetSpeedPure() * 2f;
		float moveDist = dashSpeed * deltaTime;

		float x = moveDist;
		float y = 0f;

		if ( ps.mFacing == GameDirection.Left) {
			x *= -1;
		}


		Vector2 posDash = new Vector2( currPos.x+(x), currPos.y+(y));
		ps.SetPlayerPosition( posDash );

		//
		// Hit player
		List<PlayerWrapper> lstWrapper = fpAi.mTeamAi.GetListWrapperPlayerOpponent();
		foreach ( PlayerWrapper wrapper in lstWrapper ) {
			PlayerScript psCurrOpp = wrapper.mPs;
			FieldPlayerAI aiCurrOpp = wrapper.mAi;

			// already knock off
			if ( lstOppIdPushFall.Contains( psCurrOpp.mPlayerId) ) {
				continue;	
			}
			
			// calculate distance
			Vector2 posOpp = psCurrOpp.GetCurrentPosition();

			float dist = Vector2.Distance(posOpp, currPos);
			// Distance is measured from the position before this frame's move. An opponent who is
			// performing an ability has both abilities cancelled instead of falling.
			if ( dist < 1.5f) {
				// force done ability
				if ( aiCurrOpp.mOnPerformAbility ) {
					fpAi.MarkCancelAbility(true, 0f);
					aiCurrOpp.MarkCancelAbility(false, 0.5f);
				}
				else {
					psCurrOpp.FallOff( FallStyle.NONE, false );
				}
				lstOppIdPushFall.Add(psCurrOpp.mPlayerId);
			}

		}


		mDashTime += deltaTime;
		if ( mDashTime > 0.8f) {
			ps.AniIdle();
			Done();
		}


		// cancel on release ball
		if (!ps.IsHasBall()) {
			ps.AniIdle();
			Done();
		}


	}


	public override void Done () {
		base.Done ();
		mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
	}

}
