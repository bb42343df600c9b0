/*
 * Runs a shoulder charge against one opponent. The constructor decides whether the charge comes
 * from behind and picks an aim point offset from the opponent. Each frame the performer pushes
 * toward the opponent's current position plus that offset. After 0.2 s CheckPushHit settles the
 * charge once. The performer then keeps pushing for 0.3 s, and ends either idle after a success or
 * falling down after a failure.
 */
using UnityEngine;

public class ShoulderPushAbility : BaseAbility
{
	private const int STATE_START = 1;
	private const int STATE_PUSH= 2;
	private const int STATE_FAIL= 3;
	private const int STATE_SUCCESS = 4;

	private const float TIME_CHECK_FALL = 0.2f;
	private const float TIME_PUSH_AFTER_SUCCESS = 0.3f;
	private const float TIME_PUSH_AFTER_FAIL = 0.3f;

	private int mSubState = -1;
    private float mCountTime;  
	private bool mSimulateOnly;
	private PlayerScript mPsPerformer;
	private FieldPlayerAI mAiPerformer;
	private PlayerScript mPsOpp;
	private FieldPlayerAI mAiOpp;

	private Vector2 vOffsetPush = Vector2.zero;
	/// <summary>
	/// Behind means the performer is on the side the opponent is facing away from. For example, an
	/// opponent facing left at x=5 with the performer at x=6 gives true.
	/// </summary>
	public bool isPushBehind = false;
	public ShoulderPushAbility(GameObject goPlayer, GameObject goOpponent, bool simulateOnly = false): base(goPlayer)
	{
		this.mGoOpponent = goOpponent;
		mSubState = STATE_START;
		mSimulateOnly = simulateOnly;
		mPsPerformer = mGoPlayer.GetComponent<PlayerScript>();
		mAiPerformer = mGoPlayer.GetComponent<FieldPlayerAI>();
		
		mPsOpp = goOpponent.GetComponent<PlayerScript>();
		mAiOpp = goOpponent.GetComponent<FieldPlayerAI>();
		
		Vector2 posPushPlayer = mPsPerformer.GetCurrentPosition();
		Vector2 posOppPlayer = mPsOpp.GetCurrentPosition();
		float xPushPlayer = posPushPlayer.x;
		float xOppPlayer = posOppPlayer.x;
		if(mPsOpp.mFacing == GameDirection.Left)
		{
			isPushBehind = xPushPlayer > xOppPlayer;
		}
		else
		{
			isPushBehind = xPushPlayer < xOppPlayer;
		}

		//Set offset pos target push
		if(isPushBehind)
		{
			//Thi offset dua vao huong target
			if(mPsOpp.mFacing == GameDirection.Right)
			{
				vOffsetPush = new Vector2(-0.5f, -0.1f);
			}
			else
			{
				vOffsetPush = new Vector2(0.5f, -0.1f);
			}
		}
		else
		{
			//Thi offset dua vao huong player
			if(mPsOpp.mFacing == GameDirection.Right)
			{
				vOffsetPush = new Vector2(0.5f, -0.1f);
			}
			else
			{
				vOffsetPush = new Vector2(-0.5f, -0.1f);
			}
		}
	}
	
    public override void PerformAbility(float deltaTime)
    {
        mAiPerformer.mAbilityState = mSubState;

        switch (mSubState)
        {
			case STATE_START:
	            mPsPerformer.AniShoulderPush();
				// AniShoulderPush is called on each frame until the run-and-push animation is
				// playing. BeShoulderPushed fires only on that change.
				if(mPsPerformer.mCurrentAnimation == PlayerScript.ANIMATION_RUN_AND_PUSH)
				{
					mSubState = STATE_PUSH;
					mPsOpp.BeShoulderPushed();
				}
	        break;
	        case STATE_PUSH:
				//Chay theo huong shoulder push
			Vector2 posTarget = mPsOpp.GetCurrentPosition();
			mPsPerformer.PushShoulderToPoint(posTarget + vOffsetPush, deltaTime);

				mCountTime+= deltaTime;
				// The hit is checked once, after 0.2 s, and mCountTime is reset for the
				// follow-through.
				if(mCountTime > TIME_CHECK_FALL)
				{
					bool pushHit = CheckPushHit();
					if(!pushHit)
					{
						mSubState = STATE_FAIL;
						mCountTime = 0;
					}
					else
					{
						mSubState = STATE_SUCCESS;
						mCountTime = 0;
					}
				}
			break;
			case STATE_FAIL:
				Vector2 posTargetChest = mPsOpp.GetCurrentPosition();
				mPsPerformer.PushShoulderToPoint(posTargetChest + vOffsetPush, deltaTime);
				mCountTime+= deltaTime;
				if(mCountTime > TIME_PUSH_AFTER_FAIL)
				{
					// On failure the performer, not the opponent, falls after Done is called.
					Done();
		            mPsPerformer.FallOff(FallStyle.FALL_DOWN, true);
				}
			break;
			case STATE_SUCCESS:
				Vector2 posPush = mPsPerformer.GetCurrentPosition();
				// After a success the target is 1 unit ahead of the performer's current position,
				// worked out again each frame, so the performer keeps moving forward.
				if(mPsPerformer.mFacing == GameDirection.Right)
				{
					posPush += new Vector2(1f, 0f);
				}
				else
				{
					posPush += new Vector2(-1f, 0f);
				}
				mPsPerformer.PushShoulderToPoint(posPush, deltaTime);

				mCountTime+= deltaTime;
				if(mCountTime > TIME_PUSH_AFTER_SUCCESS)
				{
					mPsPerformer.AniIdle();
					Done();
				}
			break;
		}
	}

	private bool CheckPushHit()
	{
		bool success = false;
		// A push from the front always succeeds; only a push from behind is rolled by the
		// comparator.
		if(!isPushBehind)
			success = true;
		else
			success = PlayerPointComparator.DoPushShoulderSuccess(mGoPlayer, mGoOpponent);

		if(success)
		{
			if(!StaticData.mMultiPlayer)
			{
				// In multiplayer the opponent is not made to fall here, but a ball they hold is
				// still knocked loose.
				mAiOpp.ForceFall();	
			}
			
			if(mPsOpp.IsHasBall())
			{
				mPsOpp.LostBall();
				BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
				//ci:stop fly
				ball.StopFlying();
				
				// The ball bounces between 1.95 and 3.25 away, in the direction the performer
				// faces.
				float distance = 1.3f * Random.Range(1.5f, 2.5f);
				GameDirection direction = mPsPerformer.mFacing;
				ball.BallBounceByForce(mGoPlayer, distance, direction, 4);
			}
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
