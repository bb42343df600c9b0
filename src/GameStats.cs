/*
 * Holds one match's players, goalkeepers, ball and field waypoints, and wraps each player object
 * so its script and AI are fetched only once. The constructor publishes itself through the static
 * instance and derives pass and shot speeds and the two goal lines from the field size. Player
 * lookups search field players before goalkeepers and return the first match, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStats {
	public GameObject mGoBall;
	public List<GameObject> mLstGoPlayerSideA;
	public List<GameObject> mLstGoPlayerSideB;
	private GameObject mGoGoalKeeperA;
	private GameObject mGoGoalKeeperB;

	private List<GameObject> mLstAllPlayer;
	private List<GameObject> mLstAllGoalKeeper;

	public List<PlayerWrapper> mLstWrapperPlayerA;
	public List<PlayerWrapper> mLstWrapperPlayerB;
	public GkWrapper mWrapperGkA;
	public GkWrapper mWrapperGkB;
	public List<PlayerWrapper> mLstWrapperAllPlayer;
	public List<GkWrapper> mLstWrapperAllGk;

	public BallScript mBs;
	public Waypoints mWayPoint;

	public float mTimeFactorPassing;
	public float mTimeFactorShooting;

	public LineEquation mLineEquationGoalA;
	public LineEquation mLineEquationGoalB;

	public static GameStats instance;
	
	public GameStats (List<GameObject> lstPlayerA, List<GameObject> lstPlayerB, GameObject goalKeeperA, GameObject goalKeeperB, GameObject ball, Waypoints waypoints){
		mLstGoPlayerSideA = new List<GameObject> ();
		mLstGoPlayerSideB = new List<GameObject> ();
		mLstAllPlayer = new List<GameObject> ();
		mLstAllGoalKeeper = new List<GameObject> ();
		mGoBall = ball;
		mWayPoint = waypoints;
		// The caller's lists are kept by reference and replace the empty ones made above, so
		// ClearPlayers also empties the caller's lists.
		mLstGoPlayerSideA = lstPlayerA;
		mLstGoPlayerSideB = lstPlayerB;
		mGoGoalKeeperA = goalKeeperA;
		mGoGoalKeeperB = goalKeeperB;
		mLstAllPlayer.AddRange (lstPlayerA);
		mLstAllPlayer.AddRange (lstPlayerB);
		// Either goalkeeper may be null. It is then left out of the keeper lists, and its wrapper
		// stays null.
		if (goalKeeperA != null) {
			mLstAllGoalKeeper.Add(goalKeeperA);
		}
		if (goalKeeperB != null) {
			mLstAllGoalKeeper.Add(goalKeeperB);
		}
		
		GenWrappers ();

		instance = this;

		float fieldLength = waypoints.mFieldLength;
		float fieldWidth = waypoints.mFieldWidth;
		// Speeds are field length divided by the constant along-field time. For example, a length
		// of 100 with a pass time of 2 gives 50, so a 25-unit pass takes 0.5.
		mTimeFactorPassing = fieldLength / Constants.TIME_PASS_ALONG_FIELD;
		mTimeFactorShooting = fieldLength / Constants.TIME_SHOOT_ALONG_FIELD;

		// Goal A lies on the field's left edge and goal B on its right. DistanceToOpponentGoal
		// reads x from these lines at a given y.
		mLineEquationGoalA = new LineEquation (mWayPoint.pointFieldTopLeft, mWayPoint.pointFieldBottomLeft);
		mLineEquationGoalB = new LineEquation (mWayPoint.pointFieldTopRight, mWayPoint.pointFieldBottomRight);
	}

	private void GenWrappers(){
		mLstWrapperPlayerA = new List<PlayerWrapper> ();
		mLstWrapperPlayerB = new List<PlayerWrapper> ();
		mLstWrapperAllPlayer = new List<PlayerWrapper> ();
		mLstWrapperAllGk = new List<GkWrapper> ();
		foreach (GameObject go in mLstGoPlayerSideA) {
			PlayerWrapper wrapper = new PlayerWrapper(go);
			mLstWrapperPlayerA.Add(wrapper);
		}
		foreach (GameObject go in mLstGoPlayerSideB) {
			PlayerWrapper wrapper = new PlayerWrapper(go);
			mLstWrapperPlayerB.Add(wrapper);
		}
		mLstWrapperAllPlayer.AddRange (mLstWrapperPlayerA);
		mLstWrapperAllPlayer.AddRange (mLstWrapperPlayerB);

		if (mGoGoalKeeperA != null) {
			mWrapperGkA = new GkWrapper(mGoGoalKeeperA);
			mLstWrapperAllGk.Add(mWrapperGkA);
		}
		if (mGoGoalKeeperB != null) {
			mWrapperGkB = new GkWrapper(mGoGoalKeeperB);
			mLstWrapperAllGk.Add(mWrapperGkB);
		}
	}

	public void ClearPlayers(){
		mLstAllPlayer.Clear ();
		mLstAllGoalKeeper.Clear ();
		mLstGoPlayerSideA.Clear ();
		mLstGoPlayerSideB.Clear ();
		mLstWrapperPlayerA.Clear ();
		mLstWrapperPlayerB.Clear ();
		mLstWrapperAllPlayer.Clear ();
		mLstWrapperAllGk.Clear ();
	}

	/// <summary>
	/// Passes longer than half the field width become high passes that take 1.3 times as long. For
	/// example, with width 60, factor 50 and distance 40: 40 &gt; 30, so the pass is high and takes
	/// 40 / 50 * 1.3 = 1.04. The width is read through MatchSceneScript's GameStats, not this
	/// object's.
	/// </summary>
	public PassTimeAndType GetTimeToPass(float distance){
		float halfFieldWidth = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldWidth / 2;
		float factor = 1f;
		int type = BallScript.TYPE_PASS_LOW;
		if (distance > halfFieldWidth) {
			factor = 1.3f;
			type = BallScript.TYPE_PASS_HIGH;
		}
		float time = distance / mTimeFactorPassing * factor;
		return new PassTimeAndType (type, time);
	}
	
	public float GetTimeToShoot(float distance){
		return distance / mTimeFactorShooting;
	}
	
	/// <summary>
	/// Measures the horizontal distance to the opponent's goal line at the same y: goal line B
	/// for side A, goal line A for side B.
	/// </summary>
	public float DistanceToOpponentGoal(GameSide playerSide, Vector2 pointCheck){
		float zonePosX = (playerSide == GameSide.A ? mLineEquationGoalB : mLineEquationGoalA).GetXFromY (pointCheck.y);
		float zonePosY = pointCheck.y;
		return Vector2.Distance (pointCheck, new Vector2 (zonePosX, zonePosY));
	}

	/// <summary>
	/// Fetches the BallScript from the ball object on the first call and reuses it after that.
	/// </summary>
	public BallScript GetBallScript(){
		if (mBs == null) {
			mBs = mGoBall.GetComponent<BallScript> ();
		}
		return mBs;
	}

	public GameObject GetPlayer(int playerId){
		foreach (PlayerWrapper playWrapper in mLstWrapperAllPlayer) {
			if(playWrapper.mPs.mPlayerId == playerId){
				return playWrapper.mGoPlayer;
			}
		}
		foreach (GkWrapper gkWrapper in mLstWrapperAllGk) {
			if(gkWrapper.mGs.mPlayerId == playerId){
				return gkWrapper.mGoGk;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first holder found, checking field players first, or null when nobody has the
	/// ball.
	/// </summary>
	public GameObject GetPlayerHasBall(){
		foreach (PlayerWrapper playWrapper in mLstWrapperAllPlayer) {
			if(playWrapper.mPs.IsHasBall()){
				return playWrapper.mGoPlayer;
			}
		}
		foreach (GkWrapper gkWrapper in mLstWrapperAllGk) {
			if(gkWrapper.mGs.IsHasBall()){
				return gkWrapper.mGoGk;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns true as soon as any goalkeeper holds the ball, and false otherwise.
	/// </summary>
	public bool IsGoalKeeperControllBall(){
		bool isGkControllBall = false;
		foreach (GkWrapper gkWrapper in mLstWrapperAllGk) {
			if(gkWrapper.mGs.IsHasBall()){
				return true;
			}
		}
		return isGkControllBall;
	}
}
