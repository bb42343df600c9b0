/*
 * Remembers, for each wait position, the points a player may walk to while waiting, and answers a
 * nearby wait position with a random one of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaitPointCacher  {

    List<WaitPointData> mLstWaitData = new List<WaitPointData>();

    public WaitPointCacher()
    {
    }

    public Vector2 GetPointWalkOnWait(Vector2 pointWait)
    {
        // Entries are tried in insertion order and the first strictly closer than this distance
        // wins, even if a later one is nearer; no match gives Utils.VECTOR2_NULL.
        float min_dis = 1.9499999f;

        foreach (WaitPointData wpData in mLstWaitData)
        {
            float dis = Vector2.Distance(pointWait, wpData.mPointWait);
            if (dis < min_dis)
            {
                return wpData.GetRandomWalkPoint();
            }
        }


        return Utils.VECTOR2_NULL;
    }

    public void AddCache(WaitPointData wpData)
    {
        mLstWaitData.Add(wpData);
    }

    public int GetCacheSize()
    {
        return mLstWaitData.Count;
    }
    
}

public class WaitPointData
{
    public Vector2 mPointWait;
    public List<Vector2> mLstPointWalkOnWait;
    public WaitPointData(Vector2 pointWait,List<Vector2> lstPointWalk)
    {
        this.mPointWait = pointWait;
        this.mLstPointWalkOnWait = lstPointWalk;
    }

    public Vector2 GetRandomWalkPoint()
    {
        // An empty list also yields Utils.VECTOR2_NULL, the same result as a cache miss.
        if (mLstPointWalkOnWait.Count > 0)
        {
            int r = Utils.GetRandomInt(0, mLstPointWalkOnWait.Count - 1);
            return mLstPointWalkOnWait[r];
        }
        return Utils.VECTOR2_NULL;
    }

}
