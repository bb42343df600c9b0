/*
 * The wrappers cache a player's or goalkeeper's script and AI components. ControllerAction records
 * one pending decision (dribble, run forward or dash) with its target point, and accumulates the
 * time spent in dribble or run forward.
 */
using UnityEngine;

public class PlayerWrapper{
	public PlayerScript mPs;
	public FieldPlayerAI mAi;
	public GameObject mGoPlayer;

	public PlayerWrapper(GameObject go){
		mGoPlayer = go;
		mPs = go.GetComponent<PlayerScript> ();
		mAi = go.GetComponent<FieldPlayerAI> ();
	}
}

public class GkWrapper{
	public GoalKeeperScript mGs;
	public GoalKeeperAI mAi;
	public GameObject mGoGk;
	
	public GkWrapper(GameObject go){
		mGoGk = go;
		mGs = go.GetComponent<GoalKeeperScript> ();
		mAi = go.GetComponent<GoalKeeperAI> ();
	}
}

public class ControllerAction {
	
	/// <summary>
	/// These values sit in the 1 to 4 range that HasTakeAction tests, and -1 means no action.
	/// </summary>
	public const int ACTION_DRIBBLE = 1;
	public const int ACTION_RUN_FORWARD = 2;
	public const int ACTION_DASH = 4;
	
	public int mAction = -1;
	public Vector2 mPointDashTo = Vector2.zero;
	public Vector2 mPointDribbleTo = Vector2.zero;
	public float mTimeRunForward;
	public float mTimeDribble;
	
	public GameObject mGoOpponentDribble;

	public ControllerAction(){
		
	}
	
	/// <summary>
	/// Restarts the run-forward timer. DecideToDribble does not reset the dribble timer.
	/// </summary>
	public void DecideRunForward(){
		mTimeRunForward = 0;
		mAction = ACTION_RUN_FORWARD;
	}
	
	public void DecideToDribble(Vector2 pointDribbleTo){
		mPointDribbleTo = pointDribbleTo;
		mAction = ACTION_DRIBBLE;
	}
	
	public void DecideToDash (Vector2 pointDashTo){
		mPointDashTo = pointDashTo;
		mAction = ACTION_DASH;
	}
	
	public bool HasTakeAction(){
		return mAction >= ACTION_DRIBBLE && mAction <= ACTION_DASH;
	}

	public void Reset(){
		mAction = -1;
	}

	/// <summary>
	/// Only dribble and run forward accumulate time; dash and no action add nothing.
	/// </summary>
	public void CountActionTime(float deltaTime){
		switch (mAction){
		case (ACTION_DRIBBLE):
			mTimeDribble += deltaTime;
			break;
		case (ACTION_RUN_FORWARD):
			mTimeRunForward += deltaTime;
			break;
		}
	}
}
