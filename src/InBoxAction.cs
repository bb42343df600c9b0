/*
 * Holds one in-box attacking decision: an action code (-1 when undecided) and the point to run to.
 * Each Decide method sets both. Reset clears only the action and leaves the old point in place.
 * The two pass actions report that support in the box is needed; a direct shot does not.
 */
using UnityEngine;

public class InBoxAction {
	public const int PASS_ACROSS_GOAL = 1;
	public const int PASS_FOR_HEADER = 2;
	public const int MAKE_DIRECT_SHOT = 3;

	public int mAction = -1;
	public Vector2 mPointRunTo = Vector2.zero;

	public void DecideToMakePassAcrossGoal(Vector2 pointRunTo ) {
		mAction = PASS_ACROSS_GOAL;
		mPointRunTo = pointRunTo;
	}

	public void DecideMakeDirectShot( Vector2 pointRunTo ) {
		mAction = MAKE_DIRECT_SHOT;	
		mPointRunTo = pointRunTo;
	}

	public void DecideToMakePassToHeader( Vector2 pointRunTo ) {
		mAction = PASS_FOR_HEADER;
		mPointRunTo = pointRunTo;
	}

	public void Reset() {
		mAction = -1;
	}

	public bool HasDecided() {
		return (mAction == PASS_ACROSS_GOAL) || (mAction == PASS_FOR_HEADER) || (mAction == MAKE_DIRECT_SHOT);
	}

	public bool IsNeedSupportInBox() {
		return (mAction == PASS_ACROSS_GOAL) || (mAction == PASS_FOR_HEADER);
	}
}
