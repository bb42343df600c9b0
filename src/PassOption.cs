/*
 * One candidate pass receiver, with its angle in radians and distance from the controlling player;
 * the score and its text are left unset by the constructor.
 */
using UnityEngine;

public class PassOption
{
	public GameObject mGoPlayer;
	public float mAngleRadToControllingPlayer;
	public float mDistToControllingPlayer;
	public float mScore;
	public string mStrScore = string.Empty;
	
	public PassOption(GameObject goPlayer, float angleRad, float dist)
	{
		mGoPlayer = goPlayer;
		mAngleRadToControllingPlayer = angleRad;
		mDistToControllingPlayer = dist;
	}
}
