/*
 * Moves the ball in a straight line to the target at half the speed FireShot would use for the
 * same distance. The ball sprite is hidden and replaced by a pooled IllusionBunch effect that
 * follows it. UpdateShot steps the ball and its shadow each frame. CheckGoalShot times the
 * keeper's intercept with the same speed. Done stops the effect, releases it and shows the ball
 * again.
 */
using UnityEngine;


public class IllusionShot : BaseSpecialShot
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

    public IllusionShot(Vector2 pointTo)
    {
        mPointTo = pointTo;
        mBs = MatchSceneScript.Instance.mGameStats.GetBallScript();
        mShadowTransform = mBs.goBallShadow.transform;
        mPointFrom = mBs.GetBallPosition();
        var dist = Vector2.Distance(mPointFrom, mPointTo);
        // The flight time is doubled, so the ball moves at half speed; e.g. 10 units with a base
        // time of 0.5 seconds takes 1 second at 10 units per second.
        var timeOfFly = Utils.GetTimeToShoot(dist)*2;
        mSpeedBall = dist / timeOfFly;
        mLastPosBall = mPointFrom;
        var diff = pointTo - mPointFrom;
        var angle = Mathf.Atan2(diff.y, diff.x);
        mCos = Mathf.Cos(angle);
        mSin = Mathf.Sin(angle);

        // A free pooled IllusionBunch is reused if one exists; otherwise the pool entry is created
        // from the prefab.
        mGoEffect = GameObjectPool.instance.GetObjectForType("IllusionBunch", false);
        if (mGoEffect == null)
        {
            mGoEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject("Prefabs/ShotEffect/IllusionBunch");
        }
        // Parenting with worldPositionStays false and then setting localPosition places the effect
        // at the ball's position in the football object's space.
        mGoEffect.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
        mGoEffect.transform.localPosition = mBs.GetBallPosition();

        mGoEffect.GetComponent<MasterFollower>().SetMaster(mBs.gameObject);
        // The real ball sprite stays hidden for the whole shot, so only the effect is seen until
        // Done shows the sprite again.
        mBs.HideSprite();
    }

    override public void Done()
    {
        base.Done();
        if (mGoEffect != null)
        {
            // Following stops before the effect is released, so the effect no longer moves with
            // the ball.
            mGoEffect.GetComponent<MasterFollower>().StopFollow();
            mGoEffect.GetComponent<SelfDestroyScript>().DestroyMe("true");
        }
        mBs.ShowSprite();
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
            // mSpeedBall already includes the doubled flight time, so the keeper's timing matches
            // the slower ball.
            var timeToFly = (distToIntersectPoint / mSpeedBall);

            var info = CalculateFlyToBallInfo(gs, timeToFly, intersectPoint);
            Debug.Log("--------- FOUND fly info");

            return info;
        }
        Debug.Log("--------- NULL fly info");
        return null;
    }

}
