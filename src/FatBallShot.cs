/*
 * Drives a special shot in three timed phases. The ball slides quickly to a point 2.6 units along
 * the shot line, pauses there with a charging effect, then grows to double size and flies on
 * toward the target. UpdateShot advances the phase each frame and keeps the shadow under the last
 * ball position. CheckGoalShot uses the same line and the same phase timings to predict when the
 * ball reaches the keeper. Done removes the effects and restores the ball's scale.
 */
using UnityEngine;


public class FatBallShot : BaseSpecialShot
{
    const int STATE_MOVE_1 = 1;
    const int STATE_FAT_UP = 2;
    const int STATE_FLY = 3;
    /// <summary>
    /// Length in seconds of the pause at mPointFat. CheckGoalShot adds this same value to its
    /// timing, so both must change together.
    /// </summary>
    const float TIME_FAT_UP = 3;
    public Vector2 mPointTo;
    public Vector2 mPointFrom;
    float mSpeed1 = 1;
    float mSpeedFly = 1;
    int mBallState = STATE_MOVE_1;
    Vector2 mPointFat;
    BallScript mBs;
    Transform mShadowTransform;
    float mSin;
    float mCos;
    Vector2 mLastPosBall;
    float mCountFatUp;
    GameObject mGoCharging;
    GameObject mGoDigTrail;
    public FatBallShot(Vector2 pointTo)
    {
        mPointTo = pointTo;
        mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        mShadowTransform = mBs.goBallShadow.transform;
        mPointFrom = mBs.GetBallPosition();
        var dist = Vector2.Distance(mPointFrom, mPointTo);
        var direc = (mPointTo - mPointFrom);
        var diretionNomalized = direc / dist;
        // mPointFat lies 2.6 units (1.3 × 2) from the start along the shot direction. If pointTo
        // equals the ball position, dist is zero and the direction has non-numeric components.
        mPointFat = mPointFrom + diretionNomalized * 1.3f * 2f;
        var distToFat = Vector2.Distance(mPointFrom, mPointFat);
        // The first leg is timed to take 0.2 seconds, e.g. 2.6 / 0.2 = 13 units per second.
        // CheckGoalShot reuses that 0.2.
        mSpeed1 = distToFat / 0.2f;
        var distToGk = Vector2.Distance(mPointFat, mPointTo);
        // Only the stretch from mPointFat to the target is timed by Utils.GetTimeToShoot, so the
        // flight speed leaves out the first leg and the pause.
        var timeOfFly = Utils.GetTimeToShoot(distToGk)*1;
        mSpeedFly = distToGk / timeOfFly;
        mLastPosBall = mPointFrom;
        var diff = pointTo - mPointFrom;
        // Both moving legs share this angle, because mPointFat lies on the line from start to
        // target.
        var angle = Mathf.Atan2(diff.y, diff.x);
        mCos = Mathf.Cos(angle);
        mSin = Mathf.Sin(angle);

    }

    override public void Done()
    {
        base.Done();
        mBs.ResetScale();
        if(mGoDigTrail != null)
        {
            MonoBehaviour.Destroy(mGoDigTrail);
        }
        if(mGoCharging != null)
        {
            MonoBehaviour.Destroy(mGoCharging);
        }
    }

    override public void UpdateShot(float deltaTime)
    {
        mBs.onAir = true;
        switch (mBallState)
        {
            case STATE_MOVE_1: //move
                {
                    var ds = mSpeed1 * deltaTime;
                    var dx = mCos * ds;
                    var dy = mSin * ds;
                    var newPosBall = mLastPosBall + new Vector2(dx, dy);
                    // Once a step leaves the segment from start to mPointFat, the ball snaps onto
                    // mPointFat, so no overshoot carries into the pause.
                    var inLine = Utils.IsPointBettween2PointOfLine(newPosBall, mPointFrom, mPointFat);
                    //check reach point mPointFat
                    if (!inLine)
                    {
                        mCountFatUp = 0f;
                        mBallState = STATE_FAT_UP;
                        mBs.SetBallPosition(mPointFat);
                        mLastPosBall = mPointFat;
                        // This is the only reference to the charging effect; it is destroyed when
                        // the pause ends, or in Done if the shot ends first.
                        mGoCharging = Utils.LoadPrefab("Prefabs/ShotEffect/ParticleBallFatUp", GameObject.Find("Football").transform, mBs.GetBallPosition());
                    }
                    else
                    {
                        mBs.SetBallPosition(newPosBall);
                        mLastPosBall = newPosBall;
                    }

                    break;
                }
            case STATE_FAT_UP: //fat up
                {
                    mCountFatUp += deltaTime;
                    // After more than TIME_FAT_UP seconds of pause, the charging effect is removed
                    // and the ball is drawn at double scale. Done resets that scale.
                    if (mCountFatUp > TIME_FAT_UP)
                    {
                        mBallState = STATE_FLY;
                        MonoBehaviour.Destroy(mGoCharging);
                        mBs.SetScale(2f);
                    }
                    break;
                }
            case STATE_FLY: //fly
                {
                    // There is no end test in this state: the ball keeps moving along the shot
                    // direction every frame until the shot is ended from outside this class.
                    var ds = mSpeedFly * deltaTime;
                    var dx = mCos * ds;
                    var dy = mSin * ds;
                    var newPosBall = mLastPosBall + new Vector2(dx, dy);

                    mBs.SetBallPosition(newPosBall);
                    mLastPosBall = newPosBall;
                    break;
                }

        }

        // The shadow tracks mLastPosBall, 0.1 units below it, so it also holds still during the
        // pause.
        mShadowTransform.transform.localPosition = mLastPosBall + new Vector2(0, -0.1f);

    }

    override public GkFlyToBallInfo CheckGoalShot(GoalKeeperScript gs, Vector2 pointGkTop, Vector2 pointGkBottom)
    {
        //find the line that pass the gk parallel to gate bar
        var gkPos = gs.GetCurrentPosition();
        LineEquation gkLine = new LineEquation(pointGkTop, pointGkBottom);
        // gkLine.a is the slope of the keeper's reach segment, and b gives a line y = a·x + b with
        // that slope through the keeper's current position.
        var b = gkPos.y - (gkLine.a * gkPos.x);
        LineEquation moveLine = new LineEquation(gkLine.a, b);

        //find the line of football trajectory
        LineEquation ballLine = new LineEquation(mPointFrom, mPointTo);

        //intersect point
        var intersectPoint = moveLine.GetIntersectionPoint(ballLine);

        //check if the point intersect within gk's range
        var inRange = Utils.IsPointBettween2PointOfLine(intersectPoint, pointGkTop, pointGkBottom);

        //yes, gk can save the ball
        if (inRange)
        {
            var distToIntersectPoint = Vector2.Distance(intersectPoint, mPointFat);
            // Arrival time is the 0.2 second first leg, plus the full pause, plus the flight from
            // mPointFat to the crossing point. For example, 4 units at 8 units per second gives
            // 0.2 + 3 + 0.5 = 3.7 seconds.
            var timeToFly = 0.2f + TIME_FAT_UP + (distToIntersectPoint / mSpeedFly);

            var info = CalculateFlyToBallInfo(gs, timeToFly, intersectPoint);
            return info;
        }

        // Null means the ball's path crosses the keeper's line outside the reach segment.
        return null;
    }

}
