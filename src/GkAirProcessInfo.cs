/*
 * Holds where the goalkeeper runs for an air ball and a Bezier point; mTimeWait stays 0.1.
 */
using UnityEngine;

public class GkAirProcessInfo
{	
	public Vector2 mPointRunTo = Utils.VECTOR2_NULL;	
	public float mTimeWait = 0.1f;	
	public Vector2 mPointBezier = Vector2.zero;
	
	public GkAirProcessInfo(Vector2 pointRunTo, Vector2 pointBezier)
	{		
		this.mPointRunTo = pointRunTo;				
		this.mPointBezier = pointBezier;		
	}
}
