/*
 * Runs a sliding tackle on a timer: start animation, 0.1 s to fix the slide angle and facing, 0.5
 * s sliding at 90% of slide speed, 0.4 s slowing down, 1 s standing up, then idle. The angle comes
 * from the opponent's position at the end of preparation, or from the angle passed to the second
 * constructor. While preparing, the non-goalkeeper player who holds the ball is remembered. Each
 * slide frame then checks the slider against that player until one check settles the tackle.
 * Outcomes are applied locally in single player and sent to the network processor in multiplayer.
 */
using UnityEngine;

public class NormalSlideAbility : BaseAbility
{
	private const int STATE_START = 1;
	private const int STATE_PREPARE= 2;
	private const int STATE_SLIDING= 3;
	private const int STATE_SLOW_DOWN= 4;
	private const int STATE_STAND_UP = 5;

	private const float TIME_PREPARE = 0.1f;
	private const float TIME_SLIDING = 0.5f;
	private const float TIME_SLOW_DOWN = 0.4f;
	private const float TIME_STAND_UP = 1f;

	private int mSubState = STATE_START;
	private float mSlideTime;
	private float mAngleSlide;
	private float mCountTime;
	private bool mSimulateOnly;
	private PlayerScript mPsPerformer;
	private FieldPlayerAI mAiPerformer;
	private bool mProcessSlideHit;
	private GameObject mGoPlayerCheckHit;
 
	public NormalSlideAbility(GameObject goPlayer, GameObject goOpponent, bool simulateOnly = false): base(goPlayer)
    {
        this.mGoOpponent = goOpponent;
        mSubState = STATE_START;
		mSimulateOnly = simulateOnly;
        mPsPerformer = mGoPlayer.GetComponent<PlayerScript>();
        mAiPerformer = mGoPlayer.GetComponent<FieldPlayerAI>();
	}

	//Dùng cho trường hợp chủ động khiêu khích đối thủ để dành bóng đang cầm
	public NormalSlideAbility(GameObject goPlayer, float angleSlide, bool simulateOnly = false): base(goPlayer)
	{
		this.mGoOpponent = null;
		mSubState = STATE_START;
		mSimulateOnly = simulateOnly;
		mAngleSlide = angleSlide;
		mPsPerformer = mGoPlayer.GetComponent<PlayerScript>();
		mAiPerformer = mGoPlayer.GetComponent<FieldPlayerAI>();
	}
	
    public override void PerformAbility(float deltaTime)
    {
        // The step is passed to the AI before the switch runs, so the AI sees the step about to
        // run this frame.
        mAiPerformer.mAbilityState = mSubState;

        switch (mSubState)
        {
			case STATE_START:
	            mPsPerformer.AniSlide();
	            mSubState = STATE_PREPARE;
			break;
	        case STATE_PREPARE:
				//Chuẩn bị để xác định góc trượt
				mCountTime+= deltaTime;
				// The angle and facing are set only once, on the frame preparation ends;
				// mCountTime is reset so sliding times from zero.
				if(mCountTime > TIME_PREPARE)
				{
					mSubState = STATE_SLIDING;
					mCountTime = 0;
					
					// Tính góc slide
					if(mGoOpponent != null)
					{
						Vector2 pos1 = mGoOpponent.GetComponent<BasePlayerScript>().GetCurrentPosition();
						Vector2 pos2 = mGoPlayer.GetComponent<BasePlayerScript>().GetCurrentPosition();
       					Vector2 diff = pos1 - pos2;
	        			// Atan2 gives the angle in radians. For an opponent at (2,2) and a slider
	        			// at (0,0) it gives about 0.785 rad, which is 45°. Facing depends only on
	        			// which player has the larger x.
	        			mAngleSlide = Mathf.Atan2(diff.y, diff.x);
					
				        if (pos1.x > pos2.x)
					        mPsPerformer.FaceRight();
				        else
					        mPsPerformer.FaceLeft();
					}
					else
					{
						// Angles strictly between -90° and 90° face right.
						if((mAngleSlide < GlobalManager.ANGLE_90 && mAngleSlide >= 0)
						   || (mAngleSlide > -GlobalManager.ANGLE_90 && mAngleSlide < 0))
						{
							mPsPerformer.FaceRight();
						}
						else
						{
							mPsPerformer.FaceLeft();
						}
					}//End if(mGoOpponent != null)
				}
				
				//checkhit
				GameObject goControllPlayer = MatchSceneScript.Instance.mGameStats.GetPlayerHasBall();
				// This runs on every preparation frame, so the last ball holder seen wins. If
				// nobody holds the ball, the earlier value is kept, which starts out null.
				if(goControllPlayer != null && goControllPlayer.tag != "FbGoalKeeper")
				{
					//Lay controller skillball va check hit
					mGoPlayerCheckHit = goControllPlayer;
				}
			break;
			case STATE_SLIDING:
	            Vector2 pos = mPsPerformer.GetCurrentPosition();
	            // For example, a slide speed of 10 and a deltaTime of 0.02 give 0.18 per frame; at
	            // 45° that is about 0.127 on each axis.
	            float speed = mPsPerformer.mSlideSpeed*0.9f;
	            float dist = speed * deltaTime;
				
				float angle = mAngleSlide;
				float xMove = Mathf.Cos(angle) * dist;
				float yMove = Mathf.Sin(angle) * dist; 
				
				Vector2 targetPos = new Vector2(pos.x + xMove, pos.y + yMove);

				mPsPerformer.SetPlayerPosition(targetPos);
				
				//Check care hit

				if(!mProcessSlideHit && !mSimulateOnly)
				{
					mProcessSlideHit = CheckSlideHit(targetPos);
				}

				mCountTime+= deltaTime;
				if(mCountTime > TIME_SLIDING)
				{
					mSubState = STATE_SLOW_DOWN;
					mCountTime = 0;
				}
			break;
			case STATE_SLOW_DOWN:
				mCountTime+= deltaTime;
				if(mCountTime > TIME_SLOW_DOWN)
				{
					mSubState = STATE_STAND_UP;
					mPsPerformer.AniStandUpFromBack();
					mCountTime = 0;
				}
			break;
			case STATE_STAND_UP:
				mCountTime+= deltaTime;
				if(mCountTime > TIME_STAND_UP)
				{
		            mPsPerformer.AniIdle();

					// Done is called before the network update, which reports the slider's
					// position after standing up.
					Done();
					mCountTime = 0;
					
					if(!mSimulateOnly)
					{
						MatchNetworkProcessor networkProcess = MatchSceneScript.Instance.mMatchNetworkProcessor;
						if(networkProcess != null)
						{
							networkProcess.PlayerRunByController(mPsPerformer.mPlayerId, mPsPerformer.GetCurrentPosition());
						}
					}
				}
			break;
		}
	}

	/// <summary>
	/// Returns true when nothing is left to check: either no target was recorded, or the target
	/// holds the ball within 0.91 and the tackle outcome has been applied. Returns false when the
	/// check should run again next frame.
	/// </summary>
	private bool CheckSlideHit(Vector2 posSlider)
	{
		if(mGoPlayerCheckHit == null)
			return true;

		PlayerScript psForCheck = mGoPlayerCheckHit.GetComponent<PlayerScript>();
		FieldPlayerAI aiForCheck = mGoPlayerCheckHit.GetComponent<FieldPlayerAI>();

		Vector2 center = psForCheck.GetCurrentPosition();
		float distToSlider = Vector2.Distance(center, posSlider);
		float distOrange = 0.91f;
		if(distToSlider < distOrange && psForCheck.IsHasBall())
		{
			bool success = PlayerPointComparator.DoSlideSuccess(mGoPlayer, mGoPlayerCheckHit);
			// A target whose AI style is to stand still holding the ball is always tackled,
			// whatever the comparator says.
			if(aiForCheck.mAiStyle == AiStyle.STAY_STILL_CONTROLLING_BALL)
				success = true;

			if(success)
			{
				if(!StaticData.mMultiPlayer)
				{
					const int FALL_INJURY = 1;
			        const int FALL_CREEP = 2;
			        const int FALL_NONTATURAL = 3;
			        // Only 1 and 2 choose a timed fall; every other value from GetRandomInt gives
			        // a plain FallOff.
			        int fallStyle = Utils.GetRandomInt (1, 5);
			        if (fallStyle == FALL_INJURY)
			        {
			            aiForCheck.PerformFallInjury(Random.Range(5f, 7f));
			        }
			        else if (fallStyle == FALL_CREEP)
			        {
			            aiForCheck.PerformFallCreep(Random.Range(5f, 7f));
			        }
			        else
			        {
			            psForCheck.FallOff(FallStyle.NONE);
			        }	
				}
				else
				{
					MatchNetworkProcessor networkProcess = MatchSceneScript.Instance.mMatchNetworkProcessor;
					if(networkProcess != null)
					{
						networkProcess.PlayerBeSlideHit(psForCheck.mPlayerId);
					}
				}

				// The ball is taken off the target in single player and in multiplayer alike.
				psForCheck.LostBall();
				BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
				//ci:stop flying
				ball.StopFlying();

				// The ball bounces between 1.3 and 2.6 away, in the direction the slider faces.
				float distance = 1.3f * Random.Range(1f, 2f);
				GameDirection direction = mPsPerformer.mFacing;
				ball.BallBounceByForce(mGoPlayer, distance, direction, 4);
			}
			else
			{
				//Khong slide trung, xac su aniavoid
				if(!StaticData.mMultiPlayer)
				{
					// When the tackle misses, the ball holder dodges by jumping, locally or
					// through a network message.
					aiForCheck.DodgeSlideByJump();	
				}
				else
				{
					MatchNetworkProcessor networkProcess = MatchSceneScript.Instance.mMatchNetworkProcessor;
					if(networkProcess != null)
					{
						networkProcess.PlayerShouldAvoidSlide(psForCheck.mPlayerId);
					}
				}
			}//End if(success)
			return true;
		}
		return false;
	}

    public override void ForceDone()
    {
        mPsPerformer.AniIdle();
        base.ForceDone();
    }

    public override void Done()
    {
        base.Done();
    }
}
