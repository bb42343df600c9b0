/*
 * Collects the points of one swipe and turns them into a shot. Only the first and last points
 * count: they give a direction angle. That angle goes to Utils.CalculateShootInfo with the
 * shooter's shot rating, the gauge value and the shooter's position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeData
{
	private List<Vector2> mLstSwipePoint = new List<Vector2>(); 
	
	public void AddSwipePoint(Vector2 point)
	{
		mLstSwipePoint.Add(point);
	}
	
	public bool IsSwipeValid()
	{
		// A single point, such as a tap, gives no shot vector.
		if (mLstSwipePoint == null || mLstSwipePoint.Count < 2)
		{
			return false;
		}
		
		return true;
	}
	

	
	public ShootInfo CalculateTheShoot(GameObject goPlayerShoot, float gauge)
	{	
		// This needs only one point, not two. A one-point swipe gives a zero vector, and Atan2(0,
		// 0) returns 0, an angle along +x.
		if (mLstSwipePoint == null || mLstSwipePoint.Count < 1)
		{
			return null;
		}
			
		
		Vector2 lastPoint = mLstSwipePoint[mLstSwipePoint.Count - 1];
		Vector2 firstPoint = mLstSwipePoint[0];
		
		Vector2 vecShoot = lastPoint - firstPoint;
		
		float angleRad = Mathf.Atan2(vecShoot.y, vecShoot.x);		
		PlayerScript ps = goPlayerShoot.GetComponent<PlayerScript>();
		ShootInfo shootInfo = Utils.CalculateShootInfo(ps.GetStatsPointShoot(), gauge, ps.GetCurrentPosition(), Vector2.zero, angleRad);
		
		return shootInfo;
	}
}
