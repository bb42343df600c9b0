/*
 * Drives the goalkeeper held in mGs from one-off commands and turns them into per-frame movement.
 * Each command method records a state and its target, and most of them end any running ability
 * first. Update then advances that state once per frame. The wall, dash and fly commands instead
 * install an ability object. While that ability is not done, Update runs only the ability and
 * skips the state machine. When the ability finishes, whatever state was last recorded resumes.
 * Walk and run states fall back to rest, with the idle animation, once GoalKeeperScript reports
 * arrival. mGs is hidden from the inspector, so other code must assign it before Update runs.
 */
using UnityEngine;


public class GoalKeeperControllerScript : MonoBehaviour
{	
	/// <summary>
	/// STATE_REST has no case in Update's switch, so in rest the controller moves nothing and
	/// leaves the current animation alone.
	/// </summary>
	private const int STATE_REST = 1;
	private const int STATE_WALK_TO = 2;
	private const int STATE_RUN_TO = 21;
	private const int STATE_RUN_BY_CONTROLLER = 22;

	[HideInInspector]
	public GoalKeeperScript 	mGs;
	private int mControllerState = STATE_REST;
	/// <summary>
	/// Ability currently in charge. While its mDone is false, Update hands it every frame and the
	/// state machine waits.
	/// </summary>
	private BaseAbility 		mAbility;
	private Vector2 			mPointRunTo;
	private Vector2				mPointWalkTo;
	private float				mAngleRadRun;


	void Start () 
	{
		
	}

	public void PossesBall(bool byHand) //Kickoff receiver
	{	
		BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
		mGs.PossesBall (byHand);
	}

	public void Idle(Vector2 pointIdle)
	{
		// Forcing the running ability done lets the new state take effect on the next Update
		// instead of being starved by the ability.
		if(mAbility != null && mAbility.mDone == false)
		{
			mAbility.ForceDone();
		}

		mControllerState = STATE_REST;
	}


	public void RunToPoint(Vector2 pointRunTo)
	{
		if(mAbility != null && mAbility.mDone == false)
		{
			mAbility.ForceDone();
		}

		mControllerState = STATE_RUN_TO;
		mPointRunTo = pointRunTo;
	}

	/// <summary>
	/// mGs.RunToPoint returns true only on arrival. It returns false without moving while an action
	/// animation plays, so the keeper waits in this state until that animation changes.
	/// </summary>
	private void UpdateRunToPoint(float deltaTime)
	{
		if(mGs.RunToPoint (mPointRunTo, deltaTime) == true)
		{
			mControllerState = STATE_REST;
			mGs.AniIdle();
		}
	}

	public void WalkToPoint(Vector2 pointWalkTo)
	{
		if(mAbility != null && mAbility.mDone == false)
		{
			mAbility.ForceDone();
		}

		mControllerState = STATE_WALK_TO;
		mPointWalkTo = pointWalkTo;
	}

	private void UpdateWalkToPoint(float deltaTime)
	{
		if(mGs.WalkToPoint (mPointWalkTo, deltaTime) == true)
		{
			mControllerState = STATE_REST;
			mGs.AniIdle();
		}
	}

	public void MakeWallSummon(Vector2 postion)
	{
		weldarel.GGSoundManager.getInstance().playSFX("skill_wall");
		// mAbility is replaced without ending an earlier ability, and mControllerState is kept, so
		// the previous walk, run or controller state resumes once this ability reports done.
		mAbility = new WallSummonAbility(gameObject, true);
	}

	public void DashToPlayer(int playerIdBeDash)
	{
		GameObject goPlayerBeDash = MatchSceneScript.Instance.mGameStats.GetPlayer (playerIdBeDash);
		mAbility = new GkDashAbility(mGs.gameObject, goPlayerBeDash, true);
	}

	public void FlyToBall(GkFlyToBallInfo flyInfo)
	{
		mAbility = new GkFlyAbility(mGs.gameObject, flyInfo, true);
	}

	public void MakeAnimation(int aniId)
	{
		if(mAbility != null && mAbility.mDone == false)
		{
			mAbility.ForceDone();
		}

		mControllerState = STATE_REST;
		mGs.PlayAnimation (aniId);
	}

	/// <summary>
	/// The keeper is snapped to posCurrent and the angle stored for per-frame movement. A NaN angle
	/// means stand still: the idle animation starts here, and UpdateRunByController then does
	/// nothing.
	/// </summary>
	public void RunByController(Vector2 posCurrent, float angleRad)
	{
		if(mAbility != null && mAbility.mDone == false)
		{
			mAbility.ForceDone();
		}

		mControllerState = STATE_RUN_BY_CONTROLLER;
		mAngleRadRun = angleRad;
		mGs.SetPlayerPosition (posCurrent);
		if(float.IsNaN (angleRad))
		{
			mGs.AniIdle();
		}
	}

	/// <summary>
	/// Moves speed * deltaTime along the stored angle with no penalty-box limit. For example, angle
	/// π, speed 4 and deltaTime 0.02 give a step of (-0.08, ~0), and the keeper faces left.
	/// </summary>
	private void UpdateRunByController(float deltaTime)
	{
		if(float.IsNaN (mAngleRadRun) == true)
		{
			return;
		}

		mGs.AniRun();
		
		float speed = mGs.GetSpeedPure ();
		float moveDistFrame = speed * deltaTime;
		Vector2 posCurrent = mGs.GetCurrentPosition ();
		float moveMoveDistFrameX = Mathf.Cos (mAngleRadRun) * moveDistFrame;
		float moveMoveDistFrameY = Mathf.Sin (mAngleRadRun) * moveDistFrame;
		Vector2 posNew = new Vector2 (posCurrent.x + moveMoveDistFrameX, posCurrent.y + moveMoveDistFrameY);
		// A purely vertical step (dx of 0) counts as facing right.
		if(moveMoveDistFrameX < 0)
		{
			mGs.FaceLeft();
		}
		else
		{
			mGs.FaceRight();
		}
		mGs.SetPlayerPosition (posNew);
	}



	void Update () 
	{
		float deltaTime = Time.deltaTime;

		// Abilities take priority over the state machine; the early return skips the switch for
		// that frame.
		if (mAbility != null && mAbility.mDone == false)
		{
			mAbility.PerformAbility (deltaTime);
			return;
		}

		switch (mControllerState) 
		{
			case STATE_WALK_TO:
				UpdateWalkToPoint(deltaTime);
				break;

			case STATE_RUN_TO:
				UpdateRunToPoint(deltaTime);
				break;

			case STATE_RUN_BY_CONTROLLER:
				UpdateRunByController(deltaTime);
				break;
		}
			
	}





















}
