/*
 * Computes points on a quadratic Bezier path from pointFrom to pointTo, bent by pointControl,
 * together with a straight "shadow" line joining the two ends. Curve points use (1-t)²·P0 +
 * 2(1-t)t·C + t²·P1. Going from an x coordinate back to t is a coarse forward scan in 0.03 steps.
 * The timing methods multiply that t by mDuration, so time is taken as linear in t, not in arc
 * length.
 */
using UnityEngine;
using System.Collections.Generic;


public class BezierEquation {

	public Vector2 pointFrom = Vector2.zero;
    public Vector2 pointTo = Vector2.zero;
	Vector2 pointControl = Vector2.zero;

	public float mDuration;

	/// <summary>
	/// Built once in the constructor from the two end points; assigning new public end fields later
	/// does not rebuild it.
	/// </summary>
	LineEquation shadowLineEquation;

	 public BezierEquation(Vector2 from, Vector2 to, Vector2 controlPoint , float duration)
    {

        pointFrom = from;
        pointTo = to;
		pointControl = controlPoint;

		mDuration = duration;


		shadowLineEquation = new LineEquation (pointFrom, pointTo);

    }

	public Vector2 GetShadowLineIntersectionPoint(Vector2 linePoint1 , Vector2 linePoint2)
	{
		
		LineEquation line = new LineEquation (linePoint1, linePoint2);

		return shadowLineEquation.GetIntersectionPoint (line);	
	}


	/// <summary>
	/// Returns (tTo - tFrom) * mDuration, which is negative when aPointTo comes earlier along the
	/// path. Example: mDuration 2 with t going from 0.3 to 0.6 gives 0.6.
	/// </summary>
	public float GetTimeToBezierGo( Vector2 aPointFrom , Vector2 aPointTo)
	{
		// A point at the path's end finds no t before the search runs out (float.MaxValue): it is
		// the end, t = 1.
		float tFrom = Mathf.Min (GetTFromXBezier (aPointFrom.x), 1f);

		float tTo = Mathf.Min (GetTFromXBezier (aPointTo.x), 1f);

		float dt = tTo - tFrom;


		return mDuration*dt;
	}


	public float GetTimeToGoFromStartToAPoint( Vector2 pointCheck)
	{
		float t = Mathf.Min (GetTFromXBezier (pointCheck.x), 1f);

		return mDuration * t;
	}

	public GameDirection GetDirection()
	{
		return (pointFrom.x < pointTo.x) ? GameDirection.Right : GameDirection.Left;

	}

	public Vector2 GetBezierPointFromT(float t)
	{
        float startX = pointFrom.x;
		float startY = pointFrom.y;

        float finishX = pointTo.x;
        float finishY = pointTo.y;

		float controlX = pointControl.x;
		float controlY = pointControl.y;

		if (t > 1)
			t = 1;

		if (t < 0)
			t = 0;


		float pointX = (1 - t) * (1 - t) * startX + 2 * (1 - t) * t * controlX + t * t * finishX;

		float pointY = (1 - t) * (1 - t) * startY + 2 * (1 - t) * t * controlY + t * t * finishY;

		return new Vector2( pointX , pointY);
	}

	public Vector2 GetBezierPointFromShadowPoint(Vector2 shadowPoint)
	{
		float disStartToShadow = Vector2.Distance(shadowPoint , pointFrom);
		float disShadowToFinish = Vector2.Distance (shadowPoint, pointTo);
		float disByLineDraw = Vector2.Distance (pointFrom, pointTo);

		// The point is accepted only when it is closer than the chord length to both ends.
		// Otherwise Utils.VECTOR2_NULL is returned, while a failed t search returns Vector2.zero,
		// so callers get two different no-result values.
		if (disStartToShadow < disByLineDraw && 
		    disShadowToFinish < disByLineDraw) {
			
			float startX = pointFrom.x;
			float startY = pointFrom.y;
			
			float finishX = pointTo.x;
			float finishY = pointTo.y;
			
			float controlX = pointControl.x;
			float controlY = pointControl.y;
			
			
			float t = GetTFromXBezier (shadowPoint.x);
			
			if (t == float.MaxValue) {
				return Vector2.zero;
			}
			
			float pointX = (1 - t) * (1 - t) * startX + 2 * (1 - t) * t * controlX + t * t * finishX;
			
			float pointY = (1 - t) * (1 - t) * startY + 2 * (1 - t) * t * controlY + t * t * finishY;
			
			return new Vector2 (pointX, pointY);
			
			
		} 				   
		
		return Utils.VECTOR2_NULL;
		
	}

	/// <summary>
	/// t outside [0, 1] returns null instead of being clamped. Otherwise it returns two items: the
	/// curve point first, then the shadow-line point with the same x.
	/// </summary>
	public List<Vector2> GetPointsFromT(float t)
	{
        if (t < 0 || t > 1)
        {
            return null;
        }

        float pointX = (1 - t) * (1 - t) * pointFrom.x + 2 * (1 - t) * t * pointControl.x + t * t * pointTo.x;
        float pointY = (1 - t) * (1 - t) * pointFrom.y + 2 * (1 - t) * t * pointControl.y + t * t * pointTo.y;

		Vector2 vPointBezier = new Vector2(pointX , pointY);

		float yShadow = shadowLineEquation.GetYFromX (pointX);

		Vector2 vPointShadow = new Vector2 (pointX, yShadow);

		return new List<Vector2>{ vPointBezier, vPointShadow};

    }

    float GetTFromXShadow(float x)
    {


        float step = 0.03f;

        float startX = pointFrom.x;
        float finishX = pointTo.x;
        float controlX = pointControl.x;


        float t = 0;

        float dis = 1000;

        while (t < 1)
        {

            float currentT = t;

            float checkX = (1 - currentT) * (1 - currentT) * startX + 2 * (1 - currentT) * currentT * controlX + currentT * currentT * finishX;


            // Same scan as GetTFromXBezier, except it compares the x of where a line built from
            // the curve's x meets the shadow line.
            LineEquation lineCheck = new LineEquation(0,checkX);

            Vector2 vPoint =  lineCheck.GetIntersectionPoint(shadowLineEquation);

            float checkShadowX = vPoint.x;

            float disNew = Mathf.Abs(checkShadowX - x);

            if (disNew < dis)
            {
                dis = disNew;
            }
            else
            {
                currentT -= step;

                return currentT;
            }

            t += step;
        }

        return float.MaxValue;
    }

    /// <summary>
    /// Tries t = 0, 0.03, 0.06, … and stops at the first step whose x distance is not smaller than
    /// the previous one, returning the step before it. Example: start 0, control 5, finish 10 gives
    /// x = 10t; for x = 3 the distance bottoms out near t = 0.3 and grows at 0.33, so about 0.3 is
    /// returned.
    /// </summary>
    float GetTFromXBezier(float x)
    {
        


        float step = 0.03f;

        float startX = pointFrom.x;
        float finishX = pointTo.x;
        float controlX = pointControl.x;


        float t = 0;

        float dis = 1000;

        while ( t < 1 )
        {

            float currentT = t;

            float checkX = (1 - currentT) * (1 - currentT) * startX + 2 * (1 - currentT) * currentT * controlX + currentT * currentT * finishX;

            float disNew = Mathf.Abs(checkX - x);

            if (disNew < dis)
            {
                dis = disNew;
            }
            else
            {
                currentT -= step;

                return currentT;
            }

            t += step;
        }

       
        // Reached only when the distance kept shrinking through the last step below t = 1, as
        // happens for a target at the finish x.
        return float.MaxValue;
    }
}
