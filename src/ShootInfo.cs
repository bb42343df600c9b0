/*
 * Target point and flight duration of a shot, with an optional effect id that defaults to -1.
 */
using UnityEngine;

public class ShootInfo
{
	public Vector2 mPointShootTo;
	public float mDuration = 1.0f;	
	public int mShootEffect = -1;
	
	public ShootInfo(Vector2 pointShootTo, float duration, int shootEffect = -1)
	{
		this.mPointShootTo = pointShootTo;
		this.mDuration = duration;		
		this.mShootEffect = shootEffect;
	}
}
