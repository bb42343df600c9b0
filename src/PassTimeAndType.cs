/*
 * Pairs an integer pass type with the duration of that pass.
 */
using UnityEngine;

public class PassTimeAndType
{
	public int type;
	public float duration;
	
	public PassTimeAndType(int type, float duration)
	{
		this.type = type;
		this.duration = duration;
	}
}
