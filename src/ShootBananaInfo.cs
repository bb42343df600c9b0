/*
 * Start point, end point and duration for one banana shot.
 */
using UnityEngine;

public class ShootBananaInfo
{
	public Vector2 pointFrom;
	public Vector2 pointTo;
	public float duration;
	
	public ShootBananaInfo(Vector2 from, Vector2 to, float aDuration)
	{
		this.pointFrom = from;
		this.pointTo = to;
		this.duration = aDuration;
	}
}
