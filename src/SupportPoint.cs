/*
 * A candidate point with a score that the constructor leaves at zero.
 */
using UnityEngine;

public class SupportPoint
{
	public Vector2 mPoint;	
	public float mScore;
	
	public SupportPoint(Vector2 point)
	{
		this.mPoint = point;
	}
}
