/*
 * Holds one shared grid of SupportPoint positions covering the field and filters them by each
 * point's mScore, which this class never writes. Init must run before the queries, and calling it
 * again appends a second grid because the list is never cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupportPointMng {

    public List<SupportPoint> mLstPoint = new List<SupportPoint>();
    public SupportPointMng()
    {

    }

    private static SupportPointMng _instance = new SupportPointMng();

    public static SupportPointMng Instance
    {
        get
        {
            return _instance;
        }
    }

    public void Init(Waypoints wayPoints)
    {
		// The grid step is the field width over 12, used for both columns and rows; e.g. width 24
		// with left x 0 and right x 24 gives x = 0, 2, ..., 22, because the strict comparisons
		// leave out points on the right and bottom edges.
		float oneMeterWidth= wayPoints.mFieldWidth / 12;
		Vector2 campFieldTopLeft = wayPoints.pointFieldTopLeft;
		
		float startPointX =  campFieldTopLeft.x;
		float startPointY = campFieldTopLeft.y;
		
		while (startPointY > wayPoints.pointFieldBottomLeft.y)
		{
			
			while (startPointX < wayPoints.pointFieldTopRight.x)
            {
                var point = new SupportPoint(new Vector2(startPointX,  startPointY));
                mLstPoint.Add(point);

                startPointX += oneMeterWidth;
			}
            // Each row restarts at the left edge, one step lower.
            startPointX = campFieldTopLeft.x;
            startPointY -= oneMeterWidth;
		}
    }

    public List<SupportPoint> GetPoints(float minScore)
    {
        List<SupportPoint> lstRet = new List<SupportPoint>();

        foreach (SupportPoint point in mLstPoint)
        {
            if (point.mScore >= minScore)
            {
                lstRet.Add(point);
            }
        }

        return lstRet;

    }
    public List<Vector2> GetListTopPoint(float minScoreAllow)
    {
        List<Vector2> lstRet = new List<Vector2>();

        foreach (SupportPoint point in mLstPoint)
        {
            if (point.mScore >= minScoreAllow)
            {
                lstRet.Add(point.mPoint);
            }
        }

        return lstRet;
    }
    /// <summary>
    /// Indexes of qualifying points are gathered, one is picked with Utils.GetRandomInt, and null
    /// is returned when no point reaches minScoreAllow.
    /// </summary>
    public SupportPoint GetRandomPoint(float minScoreAllow,bool log = false)
    {
        List<int> lstIndex = new List<int>();
        int index = 0;
        foreach (SupportPoint point in mLstPoint)
        {
            if (point.mScore >= minScoreAllow)
            {
                lstIndex.Add(index);
            }
            index++;
        }
        if (log)
        {
        }
        if (lstIndex.Count > 0)
        {
            int pick = Utils.GetRandomInt(0, lstIndex.Count - 1);
            int pointIndex = lstIndex[pick];
            return mLstPoint[pointIndex];
        }
        return null;

    }


}
