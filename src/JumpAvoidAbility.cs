/*
 * Makes a field player hop sideways out of a tackle. On the first frame it plays the jump
 * animation and locks the ball to the player. Unless simulateOnly is set, it also makes the player
 * drop the ball and knocks it away in the jump direction. It then waits 0.2 s, moves the player
 * along x at their pure speed for just over 0.3 s, and on the next frame returns them to idle.
 */
using UnityEngine;

public class JumpAvoidAbility : BaseAbility
{
	private const int STATE_START = 1;
	private const int STATE_PREPARE= 2;
	private const int STATE_JUMP= 3;
    private const int STATE_DONE = 4;

	private const float TIME_PREPARE = 0.2f;
	private const float TIME_JUMP = 0.3f;

	private int mSubState = STATE_START;
    private float mCountTime;    
	private PlayerScript mPsPerformer;
	private FieldPlayerAI mAiPerformer;
	private GameDirection mJumpDirection;
	private bool mSimulateOnly;

	private float mCountTimePrepare;
	private float mCountTimeJump;

	public JumpAvoidAbility(GameObject goPlayer, GameDirection direction, bool simulateOnly = false): base(goPlayer)
    {        
		mSubState = STATE_START;
		mJumpDirection = direction;
		mSimulateOnly = simulateOnly;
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
			{
	            mPsPerformer.AniJumpAvoid();
	            mSubState = STATE_PREPARE;

				BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript();
				if(!mSimulateOnly)
				{
	            	mPsPerformer.LostBall();
					ball.BallBounceByForce(mGoPlayer, 2.5f, mJumpDirection, 4);
				}
				// LockBall also runs in simulate-only mode, unlike the ball loss and bounce.
				ball.LockBall(mPsPerformer.mPlayerId);
			}
				break;
			case STATE_PREPARE:
				mCountTimePrepare+= deltaTime;
				if(mCountTimePrepare > TIME_PREPARE)
				{
					mSubState = STATE_JUMP;
				}
				break;
			case STATE_JUMP:
				mCountTimeJump+= deltaTime;
				float speed = mPsPerformer.GetSpeedPure();
				// Only x changes. For example, a speed of 5 with a deltaTime of 0.02 moves 0.1 per
				// frame, or -0.1 when jumping left.
				float dist = speed * deltaTime;
				
				if(mJumpDirection == GameDirection.Left)
					dist = -dist;

				Vector2 pos = mPsPerformer.GetCurrentPosition();
				Vector2 targetPos = pos + new Vector2(dist, 0);
				mPsPerformer.SetPlayerPosition(targetPos);
				
				if(mCountTimeJump > TIME_JUMP)
				{
					mSubState = STATE_DONE;
				}
			break;
			case STATE_DONE:
	            // Reaching this step takes one extra frame after the jump time runs out; the
	            // player goes idle before Done.
	            mPsPerformer.AniIdle();
				Done();
			break;
		}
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
