/*
 * Drives a shot that rises, hangs in the air, dives into the ground and then travels underground
 * toward the target. UpdateShot runs a four-state machine. The rise and the dive end by snapping
 * or stopping once a step leaves their segment. The linger state waits TIME_LINGER seconds. The
 * underground state moves on with no end test. Effects and sounds are started at the peak and at
 * impact, and the ball and shadow are hidden underground. CheckGoalShot sums the same leg times to
 * predict the keeper's intercept, and Done restores the sprites and returns the crack trail to the
 * pool.
 */
using UnityEngine;


public class MoleShot : BaseSpecialShot
{
    const int STATE_UP = 1;
    const int STATE_LINGER = 2;
    const int STATE_DOWN = 3;
    const int STATE_UNDER_GROUND = 4;
    /// <summary>
    /// Seconds the ball hangs at mPointUp. CheckGoalShot adds this same value to its timing.
    /// </summary>
    const float TIME_LINGER = 2;
    public Vector2 mPointTo;
    public Vector2 mPointFrom;
    int mBallState = STATE_UP;
    BallScript mBs;
    Transform mShadowTransform;
    float mSin;
    float mCos;
    GameObject mGoCrackTrail;
    LineEquation mLineShadow;
    Vector2 mPointUp;
    Vector2 mPointDown;
    float mSpeedUp;
    float mSpeedDown;
    float mSinUp;
    float mCosUp;
    float mSinDown;
    float mCosDown;
    float mSpeedUnderGround = 1;
    Vector2 mLastPosBall;
    float mCountLinger;
    public MoleShot(Vector2 pointTo)
    {
        mPointTo = pointTo;
        mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        mShadowTransform = mBs.goBallShadow.transform;
        mPointFrom = mBs.GetBallPosition();
        mLastPosBall = mPointFrom;

        var distTotal = Vector2.Distance(mPointFrom, mPointTo);
        var directionNormalized = (mPointTo - mPointFrom) / distTotal;
        var vectorLoop = 2.6f;
        // pointIntersect lies 2.6 units along the shot direction. The peak mPointUp is 2.6 units
        // straight above it, and mPointDown, where the ball enters the ground, is 1.3 units
        // further along the shot line; e.g. for a shot from (0, 0) toward +x these are (2.6, 2.6)
        // and (3.9, 0).
        var pointIntersect = mPointFrom + directionNormalized * vectorLoop;
        var loopHeight = 2.6f;
        mPointUp = pointIntersect + new Vector2(0, loopHeight);
        var loopFlat = 1.3f;
        mPointDown = pointIntersect + (directionNormalized * loopFlat);
        var distUp = Vector2.Distance(mPointFrom, mPointUp);
        var time = Utils.GetTimeToShoot(distUp)*2;
        // Only the rise is timed, by doubling Utils.GetTimeToShoot. The dive then runs twice as
        // fast, and the underground run goes back to the rising speed.
        mSpeedUp = distUp / time;
        mSpeedDown = mSpeedUp * 2;
        mSpeedUnderGround = mSpeedDown / 2;
        // The shadow line is the ground path from start to target.
        mLineShadow = new LineEquation(mPointFrom, mPointTo);
        var diff = pointTo - mPointFrom;
        var angle = Mathf.Atan2(diff.y, diff.x);
        mCos = Mathf.Cos(angle);
        // mCos and mSin are used only underground. mPointDown lies on the start-to-target line, so
        // the underground leg continues along it.
        mSin = Mathf.Sin(angle);
        var diffUp = mPointUp - mPointFrom;
        var angleUp = Mathf.Atan2(diffUp.y, diffUp.x);
        // The rise and the dive each get their own angle; e.g. for a shot toward +x the rise goes
        // up at 45 degrees.
        mCosUp = Mathf.Cos(angleUp);
        mSinUp = Mathf.Sin(angleUp);
        var diffDown = mPointDown - mPointUp;
        var angleDown = Mathf.Atan2(diffDown.y, diffDown.x);
        mCosDown = Mathf.Cos(angleDown);
        mSinDown = Mathf.Sin(angleDown);
    }

    override public void Done()
    {
        base.Done();
        // Done shows again the ball and shadow that were hidden at impact, and pools the crack
        // trail. The pooled charging and impact effects are not tracked by this shot.
        mShadowTransform.GetComponent<BallShadowScript>().ShowSprite();
        mBs.ShowSprite();
        if (mGoCrackTrail != null)
        {
            GameObjectPool.instance.PoolObject(mGoCrackTrail);
        }
    }

    override public void UpdateShot(float deltaTime)
    {
        mBs.onAir = true;
        switch (mBallState)
        {
            case STATE_UP: //UP
                {
                    var ds = mSpeedUp * deltaTime;
                    var dx = mCosUp * ds;
                    var dy = mSinUp * ds;
                    var newPosBall = mLastPosBall + new Vector2(dx, dy);
                    //check reach point mPointUp
                    var inLine = Utils.IsPointBettween2PointOfLine(newPosBall, mPointFrom, mPointUp);
                    // At the peak, the ball snaps to mPointUp, the linger timer starts, and a
                    // pooled charging effect is placed at the ball with a charging sound.
                    if (!inLine)
                    {
                        mCountLinger = 0;
                        mBallState = STATE_LINGER;
                        mBs.SetBallPosition(mPointUp);
                        mLastPosBall = mPointUp;
                        GameObject goCharging = GameObjectPool.instance.GetObjectForType("ParticleRedCharging", false);
                        if (goCharging == null)
                        {
                            goCharging = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject("Prefabs/ShotEffect/ParticleRedCharging");
                        }
                        goCharging.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
                        goCharging.transform.localPosition = mBs.GetBallPosition();
                        weldarel.GGSoundManager.getInstance().playSFX("skill_charging");
                    }
                    else
                    {
                        mBs.SetBallPosition(newPosBall);
                        mLastPosBall = newPosBall;
                    }

                    break;
                }
            case STATE_LINGER: //linger
                {
                    mCountLinger += deltaTime;
                    // After more than TIME_LINGER seconds the dive begins. The ball does not move
                    // while lingering.
                    if (mCountLinger > TIME_LINGER)
                    {
                        mBallState = STATE_DOWN;
                        weldarel.GGSoundManager.getInstance().playSFX("skill_ice");

                    }
                    break;
                }
            case STATE_DOWN: //down
                {
                    var ds = mSpeedDown * deltaTime;
                    var dx = mCosDown * ds;
                    var dy = mSinDown * ds;
                    var newPosBall = mLastPosBall + new Vector2(dx, dy);

                    var inLine = Utils.IsPointBettween2PointOfLine(newPosBall, mPointUp, mPointDown);
                    // Impact comes when a step leaves the segment from mPointUp to mPointDown.
                    // Unlike at the peak, the ball stays at its last in-segment position, and the
                    // underground run starts from there.
                    if (!inLine)
                    {
                        //explode effect  
                        GameObject goCharging = GameObjectPool.instance.GetObjectForType("ParticleImpact", false);
                        if (goCharging == null)
                        {
                            goCharging = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject("Prefabs/ShotEffect/ParticleImpact");
                        }
                        goCharging.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
                        goCharging.transform.localPosition = mBs.GetBallPosition();
                        weldarel.GGSoundManager.getInstance().playSFX("earth_quake");

                        mGoCrackTrail = GameObjectPool.instance.GetObjectForType("GroundCrackTrail", false);
                        if (mGoCrackTrail == null)
                        {
                            mGoCrackTrail = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject("Prefabs/ShotEffect/GroundCrackTrail");
                        }
                        mGoCrackTrail.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
                        mGoCrackTrail.transform.localPosition = mBs.GetBallPosition();
                        // The crack trail follows the ball, and its spawn count is reset so it can
                        // lay fresh marks along the underground path.
                        mGoCrackTrail.GetComponent<MasterFollower>().SetMaster(mBs.gameObject);
                        mGoCrackTrail.GetComponent<MyTrailRenderer>().Reset();
                        // Ball and shadow stay hidden underground until Done shows them.
                        mBs.HideSprite();
                        mShadowTransform.GetComponent<BallShadowScript>().HideSprite();
                        mBallState = STATE_UNDER_GROUND;
                    }
                    else
                    {
                        mBs.SetBallPosition(newPosBall);
                        mLastPosBall = newPosBall;
                    }
                    break;
                }
            case STATE_UNDER_GROUND: //under ground
                {
                    // There is no end test here: underground travel continues along the shot
                    // direction until the shot is ended from outside this class.
                    var ds = mSpeedUnderGround * deltaTime;
                    var dx = mCos * ds;
                    var dy = mSin * ds;
                    var newPosBall = mLastPosBall + new Vector2(dx, dy);
                    mBs.SetBallPosition(newPosBall);
                    mLastPosBall = newPosBall;
                    break;
                }
        }

        var newX = mLastPosBall.x;
        // The shadow takes the ball's x and the ground line's y at that x, so it stays on the
        // ground path while the ball is above it.
        var newY = mLineShadow.GetYFromX(newX);
        mShadowTransform.transform.localPosition = new Vector2(newX, newY);

    }

    override public GkFlyToBallInfo CheckGoalShot(GoalKeeperScript gs, Vector2 pointGkTop, Vector2 pointGkBottom)
    {
        //find the line that pass the gk parallel to gate bar
        var gkPos = gs.GetCurrentPosition();
        LineEquation gkLine = new LineEquation(pointGkTop, pointGkBottom);
        var b = gkPos.y - (gkLine.a * gkPos.x);
        LineEquation moveLine = new LineEquation(gkLine.a, b);

        //find the line of the underground trajectory
        LineEquation undergroundLine = new LineEquation(mPointDown, mPointTo);

        //intersect point
        var intersectPoint = moveLine.GetIntersectionPoint(undergroundLine);

        //check if the point intersect within gk's range
        var inRange = Utils.IsPointBettween2PointOfLine(intersectPoint, pointGkTop, pointGkBottom);

        Debug.Log("------------- Gk Check Special Shoot ok : " + inRange);
        //yes, gk can save the ball
        if (inRange)
        {
            var distToUp = Vector2.Distance(mPointFrom, mPointUp);
            var distUpToDown = Vector2.Distance(mPointUp, mPointDown);
            var timeToUp = (distToUp / mSpeedUp);
            var timeUpToDown = (distUpToDown / mSpeedDown);
            var distDownToIntersect = Vector2.Distance(intersectPoint, mPointDown);
            // Arrival time sums the rise, linger, dive and underground run. For example, with a
            // rise speed of 4, the 3.68 unit rise takes 0.92 s, the 2.91 unit dive at 8 takes 0.36
            // s, the linger adds 2 s and 2 units underground at 4 take 0.5 s, about 3.78 s in
            // total.
            float timeToFly = distDownToIntersect / mSpeedUnderGround + TIME_LINGER + timeToUp + timeUpToDown;

            var info = CalculateFlyToBallInfo(gs, timeToFly, intersectPoint);
            Debug.Log("--------- FOUND fly info");

            return info;
        }
        Debug.Log("--------- NULL fly info");
        return null;
    }

}
