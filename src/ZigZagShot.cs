/*
 * Moves the ball from its current position toward a target along a sine wave laid around the
 * straight line between them. It also predicts where a goalkeeper could meet the ball. The
 * constructor fixes the start point, forward speed and shot direction, and attaches a pooled
 * effect that follows the ball. UpdateShot advances the ball each frame, and Done releases the
 * effect.
 */
using UnityEngine;

public class ZigZagShot : BaseSpecialShot
{
    const float PIx2 = 6.28F;
    // input info
    public Vector2 mPointTo;
    public Vector2 mPointFrom;
    BallScript mBs;
    Transform mShadowTransform;

    float mSpeedX = 1F;
    float mCircleTime = 3.14F;
    float mAmplitude = 1F;

    float mSin;
    float mCos;
    float mAngleShoot;

    GameObject mGoEffect;

    float mInitX;

    public ZigZagShot(Vector2 pointTo):base()
    {
        mPointTo = pointTo;

        mBs = MatchSceneScript.Instance.mGameStats.GetBallScript ();
        mShadowTransform = mBs.goBallShadow.transform;

        mPointFrom = mBs.GetBallPosition ();


        float d = Vector2.Distance(mPointFrom, mPointTo);
        // The flight takes twice Utils.GetTimeToShoot for the same distance. mSpeedX is forward
        // speed along the shot line only.
        float timeFly = Utils.GetTimeToShoot(d) * 2F;
        mSpeedX = d / timeFly;
        mLastPosBallTraight = mPointFrom;

        Vector2 dis = pointTo - mPointFrom;
        float angle = Mathf.Atan2(dis.y, dis.x);
        mCos = Mathf.Cos(angle);
        mSin = Mathf.Sin(angle);
        mAngleShoot = angle;
        Debug.Log("--------   Angle shot:   " + mAngleShoot);

        GenNewCircle();

        mGoEffect = GameObjectPool.instance.GetObjectForType("BallZigZagEffect", false);
        if (mGoEffect == null)
        {
            mGoEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject("Prefabs/ShotEffect/BallZigZagEffect");
        }
        mGoEffect.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
        mGoEffect.transform.localPosition = mBs.GetBallPosition();
        mGoEffect.GetComponent<MasterFollower>().SetMaster(mBs.gameObject);
    }

    public override void Done()
    {
        base.Done();
        if (mGoEffect != null)
        {
            mGoEffect.GetComponent<MasterFollower>().StopFollow();
            mGoEffect.GetComponent<SelfDestroyScript>().DestroyMe("true");
        }
    }

    void GenNewCircle()
    {
        mAmplitude = 0.8F;
        mCircleTime = 0.5F;
        mCountCircleTime = 0F;
    }

    float mCountCircleTime = 0F;

    Vector2 mLastPosBallTraight;
    public override void UpdateShot(float deltaTime)
    {
        mBs.onAir = true;
        mCountCircleTime += deltaTime;
        // One sine period spans mCircleTime. With mCircleTime at 0.5 and 0.125 s elapsed, the
        // phase is about pi/2 and the sideways offset peaks at 0.8.
        float phase = mCountCircleTime / mCircleTime * PIx2;
        // since it always attack at 0, so no need to + amplitude / 2
        float offsetY = Mathf.Sin(phase) * mAmplitude;
        float deltaX = deltaTime * mSpeedX;

        float straightY = mPointFrom.y + offsetY;
        Vector2 posBallTraight = new Vector2(mLastPosBallTraight.x + deltaX, straightY);
        mLastPosBallTraight = posBallTraight;

        // posDis is (distance travelled, sine offset) in a frame aligned with the shot, and the
        // next lines rotate it by the shot angle with the offset mirrored. For a shot straight up
        // (cos 0, sin 1), the ball moves along +y by the distance and x shifts by the offset.
        Vector2 posDis = posBallTraight - mPointFrom;
        float realPosX = mPointFrom.x + (mCos * posDis.x + mSin * posDis.y);
        float realPosY = mPointFrom.y - ( - mSin * posDis.x + mCos * posDis.y);

        Vector2 posBall = new Vector2(realPosX, realPosY);
        mBs.SetBallPosition(posBall);
        mBs.onAir = true;

        mShadowTransform.transform.localPosition = posBall + new Vector2(0F, -0.2F);

        // The counter restarts at zero and drops any overshoot.
        if (mCountCircleTime > mCircleTime)
        {
            GenNewCircle();
        }
    }
    public override GkFlyToBallInfo CheckGoalShot(GoalKeeperScript gs, Vector2 pointGkTop, Vector2 pointGkBottom)
    {
        Vector2 gkPos = gs.GetCurrentPosition();
        LineEquation gkLine = new LineEquation(pointGkTop, pointGkBottom);

        //find the line that perpendicular with gkLine and parallel with ballPos
        float b = gkPos.y - gkLine.a * gkPos.x;
        // With b taken through the keeper's position, moveLine has the keeper line's slope and
        // passes through the keeper, so it runs parallel to that line.
        LineEquation moveLine = new LineEquation(gkLine.a, b);

        // The crossing point uses the straight start-to-target line and ignores the sine offset.
        LineEquation ballLine = new LineEquation(mPointFrom, mPointTo);
        Vector2 ballShootPoint = moveLine.GetIntersectionPoint(ballLine);

        // check if ball shoot point is between gk line or not
        bool isBetweenGkLine = Utils.IsPointBettween2PointOfLine(ballShootPoint, pointGkTop, pointGkBottom);
        Debug.Log("------------- Gk Check Special Shoot ok : " + isBetweenGkLine);

        if (isBetweenGkLine)
        {
            float distanceToBall = Vector2.Distance(ballShootPoint, mPointFrom);
            // Because mSpeedX is speed along that straight line, distance divided by it gives the
            // time until the ball reaches the keeper.
            float timeToBall = distanceToBall / mSpeedX;

            GkFlyToBallInfo infoCheck = CalculateFlyToBallInfo(gs, timeToBall, ballShootPoint);
            Debug.Log("--------- FOUND fly info");

            return infoCheck;
        }

        Debug.Log("--------- NULL fly info");
        return null;
    }
}
