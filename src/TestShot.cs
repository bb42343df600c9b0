/*
 * Moves the ball in a straight line to the target at a slow, constant speed, with the shadow 0.5
 * units below, and checks the keeper's save against that same line. It loads no effects and does
 * not override Done.
 */
using UnityEngine;


public class TestShot : BaseSpecialShot {
    public Vector2 mPointTo;
    public Vector2 mPointFrom;
    float mSpeedBall = 1f;
    BallScript mBs;
    Transform mShadowTransform;
    float mSin;
    float mCos;
    Vector2 mLastPosBall;
    public TestShot(Vector2 pointTo)
    {
        mPointTo = pointTo;
        mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        mShadowTransform = mBs.goBallShadow.transform;
        mPointFrom = mBs.GetBallPosition();
        var dist = Vector2.Distance(mPointFrom, mPointTo);
        // The flight time is six times Utils.GetTimeToShoot(dist). For example, if that gives 0.5
        // s for 10 units, the ball takes 3 s at about 3.3 units per second.
        var timeOfFly = Utils.GetTimeToShoot(dist)*6;
        mSpeedBall = dist / timeOfFly;
        mLastPosBall = mPointFrom;
        var diff = pointTo - mPointFrom;
        var angle = Mathf.Atan2(diff.y, diff.x);
        mCos = Mathf.Cos(angle);
        mSin = Mathf.Sin(angle);
    }

    override public void UpdateShot(float deltaTime)
    {
        var ds = mSpeedBall * deltaTime;
        var dx = mCos * ds;
        var dy = mSin * ds;
        var newPosBall = mLastPosBall + new Vector2(dx, dy);

        mBs.SetBallPosition(newPosBall);
        mBs.onAir = true;
        mLastPosBall = newPosBall;
        mShadowTransform.transform.localPosition = newPosBall + new Vector2(0, -0.5f);

    }

    override public GkFlyToBallInfo CheckGoalShot(GoalKeeperScript gs, Vector2 pointGkTop, Vector2 pointGkBottom)
    {
        //find the line that pass the gk parallel to gate bar
        var gkPos = gs.GetCurrentPosition();
        LineEquation gkLine = new LineEquation(pointGkTop, pointGkBottom);
        // b gives a line with the reach segment's slope through the keeper's current position.
        var b = gkPos.y - (gkLine.a * gkPos.x);
        LineEquation moveLine = new LineEquation(gkLine.a, b);

        //find the line of football trajectory
        LineEquation ballLine = new LineEquation(mPointFrom, mPointTo);

        //intersect point
        var intersectPoint = moveLine.GetIntersectionPoint(ballLine);

        //check if the point intersect within gk's range
        var inRange = Utils.IsPointBettween2PointOfLine(intersectPoint, pointGkTop, pointGkBottom);

        Debug.Log("------------- Gk Check Special Shoot ok : " + inRange);
        //yes, gk can save the ball
        if (inRange)
        {
            var distToIntersectPoint = Vector2.Distance(intersectPoint, mPointFrom);
            // Speed is constant along one leg, so arrival time is the distance from the start
            // divided by mSpeedBall.
            var timeToFly = (distToIntersectPoint / mSpeedBall);

            var info = CalculateFlyToBallInfo(gs, timeToFly, intersectPoint);
            Debug.Log("--------- FOUND fly info");

            return info;
        }
        Debug.Log("--------- NULL fly info");
        // Null when the crossing point lies outside the keeper's reach segment.
        return null;
    }

}
