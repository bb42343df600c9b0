using UnityEngine;

/// <summary>
/// The chosen receiver with a position quality of GOOD or BAD.
/// </summary>
public class FindPassResult
{
	public GameObject mGoPlayer;	
	public int mPositionQuality;
	public PassOption mPassOption;
	
	public const int POSITION_QUALITY_GOOD = 1;
	public const int POSITION_QUALITY_BAD = 2;
	// A best pass scoring below this, after its penalties, counts as POSITION_QUALITY_BAD.
	public const float FLT_CHOICE_QUALITY = 0f;
	
	public FindPassResult(GameObject goPlayer, int positionQuality, PassOption passOption)
	{
		mGoPlayer = goPlayer;
		mPositionQuality = positionQuality;
		mPassOption = passOption;
	}
}
