/*
 * Goalkeeper ability that plays a wall-summon animation and, for 2.3 seconds, can deflect the ball
 * once when the keeper is near it horizontally. PerformAbility is called repeatedly: the first
 * call starts the animation, and later calls check the ball and count time until the ability ends
 * with the idle animation. Done and ForceDone both remove the effect from the player's
 * SkillCaller.
 */
using UnityEngine;

public class WallSummonAbility : BaseAbility
{
    private const int STATE_START = 1;
    private const int STATE_SUMMON = 2;

    private const float TIME_SUMMON = 2.3f;

    private float mSlideTime = 0f;
    private float mAngleSlide = 0f;
    private float mCountTime = 0f;
    /// <summary>
    /// When set, the animation and timing still run, but the ball is never touched.
    /// </summary>
    private bool mSimulateOnly = false;
    /// <summary>
    /// Set after the first deflection, so the ball is struck at most once per use.
    /// </summary>
    private bool mBlocked = false;

    private int mSubState = STATE_START;

    public WallSummonAbility(GameObject goPlayer, bool simulateOnly = false)
        : base(goPlayer)
    {
        mSubState = STATE_START;
        mSimulateOnly = simulateOnly;
    }

    public override void PerformAbility(float deltaTime)
    {
        GoalKeeperScript gs = mGoPlayer.GetComponent<GoalKeeperScript>();
        GoalKeeperAI ai = mGoPlayer.GetComponent<GoalKeeperAI>();

        switch (mSubState)
        {
            case STATE_START:
                gs.AniWallSummon();

                mSubState = STATE_SUMMON;
                mCountTime = 0f;
                break;
            case STATE_SUMMON:
                if (!(mBlocked || mSimulateOnly))
                {
                    BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript();

                    Vector2 ballPosition = bs.GetBallPosition();
                    Vector2 gkPosition = gs.GetCurrentPosition();
                    float gkDistance = Mathf.Abs(gkPosition.x - ballPosition.x);

                    // Only the horizontal distance counts; the keeper's y plays no part.
                    if (gkDistance < 1.5f)
                    {
                        // The ball is sent 20 units back against its current direction and 0.5 up;
                        // e.g. a ball at (3,1) moving right goes to (-17,1.5).
                        GameDirection direction = bs.bezierEquation.GetDirection();
                        float offsetX = 20f;
                        if (direction == GameDirection.Right)
                        {
                            offsetX = -20f;
                        }
                        Vector2 highPoint = new Vector2(ballPosition.x + offsetX, ballPosition.y + 0.5f);
                        bs.HighPass(null, ballPosition, highPoint);

                        mBlocked = true;
                    }
                }

                // The timer starts on the first SUMMON frame, and the deflection check runs before
                // it on every frame, including the last.
                mCountTime += deltaTime;
                if (mCountTime > TIME_SUMMON)
                {
                    gs.AniIdle();
                    Done();

                    mCountTime = 0f;
                }
                break;
        }
    }

    public override void ForceDone()
    {
        base.ForceDone();
        mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
    }

    public override void Done()
    {
        base.Done();
        mGoPlayer.GetComponentInChildren<SkillCaller>().DestroyEffect();
    }
}
