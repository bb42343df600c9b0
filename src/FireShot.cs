/*
 * Moves the ball in one straight leg at constant speed from its current position to the target. A
 * fire particle effect follows the ball, and the shadow sits 0.5 units below it. CheckGoalShot
 * predicts the keeper's intercept from the same line and speed. Done stops the effect and lets it
 * release itself.
 */
using UnityEngine;


public class FireShot : BaseSpecialShot
{
    public Vector2 mPointTo;
    public Vector2 mPointFrom;
    float mSpeedBall = 1f;
    BallScript mBs;
    Transform mShadowTransform;
    float mSin;
    float mCos;
    GameObject mGoEffect;
    Vector2 mLastPosBall;

    public FireShot(Vector2 pointTo)
    {
        mPointTo = pointTo;
        mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        mShadowTransform = mBs.goBallShadow.transform;
        mPointFrom = mBs.GetBallPosition();
        var dist = Vector2.Distance(mPointFrom, mPointTo);
        var timeOfFly = Utils.GetTimeToShoot(dist)*1;
        // Speed is set so the whole start-to-target distance takes Utils.GetTimeToShoot(dist)
        // seconds. For example, 10 units over 0.5 seconds gives 20 units per second.
        mSpeedBall = dist / timeOfFly;
        mLastPosBall = mPointFrom;
        var diff = pointTo - mPointFrom;
        var angle = Mathf.Atan2(diff.y, diff.x);
        mCos = Mathf.Cos(angle);
        mSin = Mathf.Sin(angle);

        // The effect is parented to the Football object, then made to copy the ball's local
        // position every frame through MasterFollower.
        mGoEffect = Utils.LoadPrefab("Prefabs/ShotEffect/ParticleFireShot", GameObject.Find("Football").transform);
        mGoEffect.GetComponent<MasterFollower>().SetMaster(mBs.gameObject);
    }

    override public void Done()
    {
        base.Done();
        if (mGoEffect != null)
        {
            // The effect is not destroyed here. After StopAllParticles, its ShootEffectController
            // pools or destroys it once mTimeLiveAfterStop seconds pass, and StopFollow leaves it
            // where the ball last was.
            mGoEffect.GetComponent<ShootEffectController>().StopAllParticles();
            mGoEffect.GetComponent<MasterFollower>().StopFollow();
        }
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
            // The flight is a single straight leg at constant speed, so arrival time is the
            // distance from the start divided by mSpeedBall.
            var timeToFly = (distToIntersectPoint / mSpeedBall);

            var info = CalculateFlyToBallInfo(gs, timeToFly, intersectPoint);
            Debug.Log("--------- FOUND fly info");

            return info;
        }
        Debug.Log("--------- NULL fly info");
        return null;
    }

}
