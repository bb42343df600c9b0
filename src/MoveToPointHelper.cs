/*
 * Holds pitch geometry and a small through-ball record. Its user fills Waypoints with corner, goal
 * and other reference points, and CalculateInfo then derives goal midpoints, goal width and field
 * size. GetPointShoot and GetPointMidGoal read those derived values, so CalculateInfo must run
 * after the points are set and before those methods are used. ThroughBallInfo only pairs a
 * teammate object with the point a through ball is aimed at.
 */
using System;
using UnityEngine;

public class ThroughBallInfo
{
    public GameObject mGoMate;
    public Vector2 mPointThroughBall;

    public ThroughBallInfo(GameObject goMate, Vector2 pointThrough)
    {
        mGoMate = goMate;
        mPointThroughBall = pointThrough;
    }
}

public class Waypoints
{
    // Define a point which is called corner point of the rectangle field
    // a b
    // c d
    public Vector2 pointFieldTopLeft;
    public Vector2 pointFieldTopRight;
    public Vector2 pointFieldBottomLeft;
    public Vector2 pointFieldBottomRight;

    public Vector2 pointGoalKickA;
    public Vector2 pointGoalKickB;

    public Vector2 pointGoalA1;
    public Vector2 pointGoalA2;
    public Vector2 pointGoalB1;
    public Vector2 pointGoalB2;
    public float mGoalWidth;

    public Vector2 pointMidGoalA;
    public Vector2 pointMidGoalB;

    public Vector2 pointCoverGoalA;
    public Vector2 pointCoverGoalB;

    public Vector2 pointGoalKeeperTopA;
    public Vector2 pointGoalKeeperBottomA;
    public Vector2 pointGoalKeeperTopB;
    public Vector2 pointGoalKeeperBottomB;

    public Vector2 pointKickOff;
    public Vector2 pointGoOut;

    // Use for 2 side, translate 90 degree to realistic
    public Vector2 pointVpTop;
    public Vector2 pointVpLeft;
    public Vector2 pointVpRight;
    public Vector2 pointVpBottom;

    public Vector2 pointBoxTopA;
    public Vector2 pointBoxBottomA;
    public Vector2 pointBoxTopB;
    public Vector2 pointBoxBottomB;

    public float hGoal = 2f; // Half of goal
    public float mFieldWidth;
    public float mFieldLength;
    public float mFieldWidth2;

    public Waypoints()
    {
    }

    public void CalculateInfo()
    {
        // Each goal midpoint is the average of its two post points.
        pointMidGoalA = new Vector2(pointGoalA1.x + (pointGoalA2.x - pointGoalA1.x) / 2f, 
                                    pointGoalA1.y + (pointGoalA2.y - pointGoalA1.y) / 2f);
        pointMidGoalB = new Vector2(pointGoalB1.x + (pointGoalB2.x - pointGoalB1.x) / 2f, 
                                    pointGoalB1.y + (pointGoalB2.y - pointGoalB1.y) / 2f);
        mGoalWidth = Vector2.Distance(pointGoalA1, pointGoalA2);
        // Width is the top-to-bottom distance along the left edge, and length is the left-to-right
        // distance along the top edge. mFieldWidth2 is the signed y difference, positive when the
        // top-left corner is above the bottom-left.
        mFieldWidth = Vector2.Distance(pointFieldTopLeft, pointFieldBottomLeft);
        mFieldLength = Vector2.Distance(pointFieldTopLeft, pointFieldTopRight);
        mFieldWidth2 = pointFieldTopLeft.y - pointFieldBottomLeft.y; // Alway positive
    }

    public Vector2 GetPointShoot(GameSide side)
    {
        // Shot targets lie in front of a goal mouth. With length 80 and width 40, x is offset 8 to
        // 10 units and y up to 1.6 units either way; for side A the x offset is negated before
        // being added to goal A's midpoint.
        float distanceRate = mFieldLength / 8f;
        float distanceRateX = distanceRate * UnityEngine.Random.Range(0.8f, 1f);
        float distanceRateY = (mFieldWidth / 20f) * UnityEngine.Random.Range(-0.8f,0.8f);

        if (side == GameSide.A)
        {
            distanceRateX *= -1f;
            return pointMidGoalA + new Vector2(distanceRateX, distanceRateY);
        }

        return pointMidGoalB + new Vector2(distanceRateX, distanceRateY);
    }

    public Vector2 GetPointMidGoal(GameSide side)
    {
        if (side == GameSide.A)
        {
            return pointMidGoalA;
        }
        return pointMidGoalB;
    }
}
