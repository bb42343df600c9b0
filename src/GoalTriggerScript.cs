/*
 * Bounces the ball back out when its shadow enters one part of a goal (top, middle or bottom)
 * after the ball has been flagged with mGetGoal. The first bounce takes its impulse from the shot
 * height and may blow up the goal or play a post sound. Later bounces get a small fixed impulse.
 * The part and side then pick a random direction, and PingPong sends the ball from its position
 * toward the shadow point shifted by that impulse.
 */
using UnityEngine;

public class GoalTriggerScript : MonoBehaviour {

	public GameSide mSide;
	public GoalColliderPart mGoalPart = GoalColliderPart.MidPart;

	void Start() {
		
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay2D( Collider2D other ) {
	}

	void OnTriggerEnter2D( Collider2D other ) {

		// bug 的修正. 0807
		bool ignore = false;
		// In multiplayer, only the client whose side last touched the ball handles the bounce.
		// When no last toucher is recorded, it goes ahead.
		if (StaticData.mMultiPlayer) {
			BasePlayerScript lastTouchPlayer = MatchSceneScript.Instance.mPlayerLastTouchBall;
			if (lastTouchPlayer != null) {
				GameSide lastTouchSide = lastTouchPlayer.mSide;
				GameSide localSide = MatchSceneScript.Instance.mSideOfPlayer;
				if (lastTouchSide != localSide) {
					ignore = true;
				}
			}
		}

		if (ignore) {
			return;
		}

		GameObject go = other.gameObject;
		string tagName = go.tag;

		// Only the ball shadow is handled. If the ball is not flagged mGetGoal, impluse stays 0
		// and nothing moves.
		if (tagName.Equals( "BallShadow") ) {
			var ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
			float impluse = 0f;

			Debug.Log("----------------------- Ball get goal :" + ball.mGetGoal);

			if (ball.mGetGoal ) {
				ball.StopFlying();
				// On the first bounce the impulse scales with shot height and is floored at 0.4.
				// For example, height 1.0 times 0.6 gives 0.6. The incremented counter sends later
				// entries to the smaller branch.
				if (ball.mCountGoalBounce == 0) {
					impluse = ball.mHeightGoalShot * UnityEngine.Random.Range( 0.5f, 0.7f);
					if (impluse < 0.4f) {
						impluse = 0.4f;
					}
					ball.mCountGoalBounce = ball.mCountGoalBounce + 1;

					if (mGoalPart == GoalColliderPart.MidPart) {
						if(ball.mOnSpecialShot)
						{
							GameObject parentGo = transform.parent.gameObject;
							GoalScript goalScript = parentGo.GetComponent<GoalScript>();
							if (goalScript != null) {
								goalScript.Reset();
								goalScript.BlowUp();
							}
						}
					}

					if( mGoalPart != GoalColliderPart.MidPart) {

						Waypoints wayPoints = MatchSceneScript.Instance.mGameStats.mWayPoint;
						Vector2 p1, p2;
						if (mSide == GameSide.A) {
							p1 = wayPoints.pointGoalA1;
							p2 = wayPoints.pointGoalA2;  
						}
						else {
							p1 = wayPoints.pointGoalB1;
							p2 = wayPoints.pointGoalB2;  
						}

						// Side parts play the post sound only when the shadow lies within 0.7 of
						// that side's goal line.
						float dist = Utils.GetDistanceFromPointToLine( go.transform.localPosition, p1, p2 );
						if (dist < 0.7f) {
						weldarel.GGSoundManager.getInstance().playSFX("post_hit");
						}
					}

				} else {
					// Repeat bounces get 0.1 to 0.14. After the part multiplier, the 0.5 floor
					// below raises every one of them to exactly 0.5.
					impluse = 0.2f * UnityEngine.Random.Range( 0.5f, 0.7f );
				}
			}



			if (impluse != 0) {
				// Calculate direction of ball move next
				var goBallShadow = go;
				Vector2 ptBall = ball.GetBallPosition();
				Vector2 ptShadow = (Vector2)goBallShadow.transform.localPosition;
				float pi = Mathf.PI;
				float r90 = pi / 2f;
				float r30 = r90 / 2f;
				float angleNew = 0;
				// Angles are in radians and r30 holds pi/4. The top part sends the shadow toward
				// negative y, the bottom part toward positive y, and the middle part along +x for
				// side A and -x for side B. Middle and bottom also multiply the impulse by 2 and
				// 3.
				if( mGoalPart == GoalColliderPart.TopPart) {
					if (mSide == GameSide.A) {
						angleNew = UnityEngine.Random.Range( -r90, -r90-r30 );
					}
					else {
						angleNew = UnityEngine.Random.Range( -r90/2f, -r90);
					}
				}
				else 
				if( mGoalPart == GoalColliderPart.MidPart ) {
					impluse = impluse * 2f;
					if (mSide == GameSide.A) {
						angleNew = UnityEngine.Random.Range( -r90/2f, r90/2f );
					}
					else {
						angleNew = UnityEngine.Random.Range( pi-r90/2f, pi+r90/2f );
					}
				}
				else 
				if (mGoalPart == GoalColliderPart.BottomPart) {
					impluse = impluse * 3f;
					if (mSide == GameSide.A) {
						angleNew = UnityEngine.Random.Range( r90, r90+r30 );
					}
					else {
						angleNew = UnityEngine.Random.Range( r90/2f,r90/2f+r30 );
					}
				}

				if (impluse < 0.5f) {
					impluse = 0.5f;
				}

				var xAdd = Mathf.Cos( angleNew ) * impluse;
				var yAdd = Mathf.Sin( angleNew ) * impluse;
				ptShadow = ptShadow + new Vector2( xAdd, yAdd);

				ball.PingPong( ptBall, ptShadow );
			}

		}

	}
}
