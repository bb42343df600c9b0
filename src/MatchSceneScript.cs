using System.Collections.Generic;
using UnityEngine;
using weldarel;

/// <summary>
/// Main script of the match scene, on the object "SceneScripts": reads the field's Waypoints from the
/// markers under "Football/Waypoints" (child name = Waypoints field name without "point"), builds
/// both teams and GameStats, runs the clock and both TeamAIs, and turns the ball leaving the field,
/// goals, half time and full time into restarts (BallOutFieldStatus) that TeamAI carries out.
/// </summary>
public class MatchSceneScript : ADownload
{
	private const float TIME_PAUSE_CHECK_BOF = 1f;	//	after a restart the ball may still lie on a line
	private const float INSET_BOF_POINT = 0.3f;		//	restart spots sit this far inside the lines
	private const int LAYER_ORDER_STEP = 20;

	public static MatchSceneScript Instance;

	public GameMode mGameMode = GameMode.MODE_REAL_PLAY;
	public GameSide mSideOfPlayer = GameSide.A;
	public GameStats mGameStats;
	public GameObject mGoFootball;
	public TeamAI aiTeamA;
	public TeamAI aiTeamB;
	public MatchScore mMatchScore;
	public MatchNetworkProcessor mMatchNetworkProcessor;
	public bool mIsBallOutField = true;				//	no play until the first kick-off
	public BallOutFieldStatus mBallOutFieldStatus;
	public bool mIsFirstGoalKick = true;
	public BasePlayerScript mPlayerLastTouchBall;
	public bool mFirstHalf = true;
	public float mMatchCountTime;
	public float mMatchTimeInMin = Constants.TIME_PER_HALF * 2f;
	public bool mDisableSortLayer;
	public bool mOpponentFinishLoading;

	private Waypoints mWayPoint;
	private GameObject mGoBall;
	private BallScript mBall;
	private GameController mGameController;
	private BaseTutorial mTutorial;
	private bool mWaitKickOff;
	private float mTimePauseCheckBof;
	private List<GameObject> mLstGoSort = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		mGoFootball = GameObject.Find("Football");
		mWayPoint = new Waypoints();
		Transform trWayPoints = mGoFootball.transform.Find("Waypoints");
		foreach (System.Reflection.FieldInfo f in typeof(Waypoints).GetFields()) {
			Transform tr = f.Name.StartsWith("point") ? trWayPoints.Find(f.Name.Substring(5)) : null;
			if (tr != null) {
				f.SetValue(mWayPoint, (Vector2)tr.localPosition);
			}
		}
		mWayPoint.CalculateInfo();
		SupportPointMng.Instance.mLstPoint.Clear();	//	Init appends: one grid per match
		SupportPointMng.Instance.Init(mWayPoint);

		mGoBall = mGoFootball.transform.Find("Ball").gameObject;
		mBall = mGoBall.GetComponent<BallScript>();
		mBall.InitBall(mWayPoint);
		GameObject.Find("Main Camera").GetComponent<CameraControler>().SetTargetToFollow(mGoBall.transform);
		mGameController = GameObject.Find("Canvas/GameController").GetComponent<GameController>();
		if (StaticData.mMultiPlayer) {
			NetworkStatic.Connect();
			mMatchNetworkProcessor = new MatchNetworkProcessor();
		}

		if (mGameMode == GameMode.MODE_TUTORIAL) {
			mMatchScore = new MatchScore(1, UserModel.GetInstance().nameTeam, 2, string.Empty, UserModel.GetInstance().nameTeam);
			ShowPanelTutorial().GetComponent<PanelTutorial>().SetModeMessage(PanelTutorial.GetMsgStart(), PanelTutorial.GetBtnTextStart(), TutorialType.TutorialDribble);
		} else {
			SetUpMatchTeams();
		}
		// Other scripts' Start (the weather's environment) must have run first.
		Invoke("StartMatch", 1f);
	}

	private void StartMatch()
	{
		GetComponent<WeatherMatchScript>().InitWeather(mWayPoint);
		if (mGameMode == GameMode.MODE_TUTORIAL) {
			return;
		}
		if (mMatchNetworkProcessor != null && mSideOfPlayer == GameSide.B) {
			mMatchNetworkProcessor.MatchLoadingFinish();	//	the host (side A) kicks off when it hears this
		} else {
			mWaitKickOff = true;
		}
	}

	private void SetUpMatchTeams()
	{
		UserModel user = UserModel.GetInstance();
		MissionModel mission = MapScene.currentMission;
		if (mission == null) {
			mission = DataBaseModel.getInstanse().getMapModel(user.currentMap).listMission[user.currentMision - 1];
		}
		TeamDetail teamMe = new TeamDetail(1, user.nameTeam, ClothesColor.BLUE, 6);
		teamMe.initTeam(user.getPlayerOnStadium(), user.currentTeamFormation);
		TeamDetail teamOpp = new TeamDetail(2, mission.missionName, ClothesColor.RED, 6);
		teamOpp.initTeam(mission);
		// Online both games build the same two teams (no team exchange here): the player's on A, the opponents on B.
		TeamDetail teamA = mSideOfPlayer == GameSide.A || StaticData.mMultiPlayer ? teamMe : teamOpp;
		TeamDetail teamB = teamA == teamMe ? teamOpp : teamMe;
		mMatchScore = new MatchScore(teamA.mTeamId, teamA.mTeamName, teamB.mTeamId, teamB.mTeamName, user.nameTeam);

		NewTeams(teamA.mTeamName, teamB.mTeamName);
		GameObject goGkA = AddTeam(aiTeamA, teamA, teamA == teamMe);
		GameObject goGkB = AddTeam(aiTeamB, teamB, teamB == teamMe);
		FinishTeams(goGkA, goGkB);
		HudDisplay hud = GameObject.Find("Canvas/Hud").GetComponent<HudDisplay>();
		hud.ShowTeamName(teamA.mTeamName, teamB.mTeamName);
	}

	private void NewTeams(string nameA, string nameB)
	{
		if (mGameStats != null) {
			foreach (GameObject go in mLstGoSort) {
				Destroy(go);
			}
		}
		mLstGoSort.Clear();
		Utils.ClearGenPlayerId();
		aiTeamA = NewTeam(GameSide.A, 1, nameA);
		aiTeamB = NewTeam(GameSide.B, 2, nameB);
	}

	private TeamAI NewTeam(GameSide side, int teamId, string teamName)
	{
		TeamAI team = new TeamAI(side, mWayPoint);
		team.mTeamId = teamId;
		team.mTeamName = teamName;
		team.mGameController = mGameController;
		// Four equal zones from the left goal line: defence, defensive and attacking midfield, attack.
		float x0 = mWayPoint.pointFieldTopLeft.x;
		float len = mWayPoint.mFieldLength / 4f;
		team.mTeamFieldRange = new TeamFieldRange(side, x0, x0 + len, x0 + len * 2f, x0 + len * 3f, x0 + len * 4f);
		return team;
	}

	/// <summary>
	/// Each role's players stand in the middle of their zone, spread evenly across the width.
	/// </summary>
	private GameObject AddTeam(TeamAI team, TeamDetail detail, bool isTeamMe)
	{
		TeamFieldRange tfr = team.mTeamFieldRange;
		AddLine(team, detail, isTeamMe, detail.mlstDfd, FieldPosition.CB, tfr.mFieldDefender);
		AddLine(team, detail, isTeamMe, detail.mlstDmf, FieldPosition.DMF, tfr.mFieldDefenseMf);
		AddLine(team, detail, isTeamMe, detail.mlstAmf, FieldPosition.AMF, tfr.mFieldAttackMf);
		AddLine(team, detail, isTeamMe, detail.mlstForward, FieldPosition.CF, tfr.mFieldForward);
		Vector2 pointCover = team.mSide == GameSide.A ? mWayPoint.pointCoverGoalA : mWayPoint.pointCoverGoalB;
		return AddGoalKeeper(team, detail.mGkInfo, isTeamMe, pointCover);
	}

	private void AddLine(TeamAI team, TeamDetail detail, bool isTeamMe, List<PlayerModel> lst, FieldPosition pos, FieldRange fr)
	{
		for (int i = 0; i < lst.Count; i++) {
			float y = mWayPoint.pointFieldBottomLeft.y + mWayPoint.mFieldWidth2 * (i + 1) / (lst.Count + 1);
			AddPlayer(team, lst[i], isTeamMe, pos, new Vector2(fr.GetXHalfFieldRange(), y), -1, detail.mShirtColor, detail.mShoesColor);
		}
	}

	private PlayerScript AddPlayer(TeamAI team, PlayerModel model, bool isTeamMe, FieldPosition pos, Vector2 point, int playerId, int shirtColor, int shoesColor, int modelId = -1)
	{
		GameObject go = Utils.LoadPrefab("Prefabs/MatchScene/Player", mGoFootball.transform, point);
		go.name = "Player" + team.mSide + mLstGoSort.Count;
		PlayerScript ps = go.GetComponent<PlayerScript>();
		ps.SetSide(team.mSide);
		ps.mFieldPosition = pos;
		ps.SetModel(model, isTeamMe);
		ps.InitPlayer(mWayPoint, mGameMode != GameMode.MODE_TUTORIAL, playerId);	//	match players walk in from pointGoOut
		ps.LoadUniform2(shirtColor, shoesColor, modelId);
		FieldPlayerAI ai = go.GetComponent<FieldPlayerAI>();
		ai.InitAi(mWayPoint, team);
		ai.SetInitPoint(point);
		mLstGoSort.Add(go);
		return ps;
	}

	private GameObject AddGoalKeeper(TeamAI team, PlayerModel model, bool isTeamMe, Vector2 point)
	{
		GameObject go = Utils.LoadPrefab("Prefabs/MatchScene/GoalKeeper", mGoFootball.transform, point);
		go.name = "GoalKeeper" + team.mSide;
		GoalKeeperScript gs = go.GetComponent<GoalKeeperScript>();
		gs.SetSide(team.mSide);
		gs.SetModel(model, isTeamMe);
		gs.InitPlayer(mWayPoint);
		gs.LoadUniform(team.mSide == GameSide.A ? GoalKeeperUniform.BackWhite : GoalKeeperUniform.GreenWhite);
		go.GetComponent<GoalKeeperAI>().InitAi(team);
		mLstGoSort.Add(go);
		return go;
	}

	private void FinishTeams(GameObject goGkA, GameObject goGkB)
	{
		aiTeamA.mTeamAiOpponent = aiTeamB;
		aiTeamB.mTeamAiOpponent = aiTeamA;
		List<GameObject> lstA = new List<GameObject>();
		List<GameObject> lstB = new List<GameObject>();
		foreach (GameObject go in mLstGoSort) {
			if (go.tag == Constants.TAG_FIELD_PLAYER) {
				(go.GetComponent<PlayerScript>().mSide == GameSide.A ? lstA : lstB).Add(go);
			}
		}
		mGameStats = new GameStats(lstA, lstB, goGkA, goGkB, mGoBall, mWayPoint);
		TeamAI teamPlayer = mSideOfPlayer == GameSide.A ? aiTeamA : aiTeamB;
		if (mGameMode != GameMode.MODE_TEST) {
			teamPlayer.SetUnderControl();
		}
		if (mMatchNetworkProcessor != null) {
			TeamMembers tmA = new TeamMembers();
			tmA.mLstGoPlayers.AddRange(lstA);
			tmA.mGoGoalKeeper = goGkA;
			TeamMembers tmB = new TeamMembers();
			tmB.mLstGoPlayers.AddRange(lstB);
			tmB.mGoGoalKeeper = goGkB;
			mMatchNetworkProcessor.SetListPlayers(tmA, tmB);
			teamPlayer.mTeamAiOpponent.SetNetworkPlay();	//	the other side's game moves them
		}
	}

	void Update()
	{
		if (mGameStats == null) {
			return;
		}
		float deltaTime = Time.deltaTime;
		if (mWaitKickOff && (mMatchNetworkProcessor == null || mOpponentFinishLoading)) {
			mWaitKickOff = false;
			SetOutFieldKickOff(GameSide.A, false);
			if (mMatchNetworkProcessor != null) {
				mMatchNetworkProcessor.MatchBofKickOff(GameSide.A, false);
			}
		}
		aiTeamA.UpdateTeamAi(deltaTime);
		aiTeamB.UpdateTeamAi(deltaTime);

		if (!mDisableSortLayer) {
			mLstGoSort.Sort(new GameObjectComparer());
			for (int i = 0; i < mLstGoSort.Count; i++) {
				mLstGoSort[i].GetComponent<BasePlayerScript>().SetLayerOrder(i * LAYER_ORDER_STEP);
			}
		}

		if (mTutorial != null && !mTutorial.mDone) {
			mTutorial.UpdateTutorial(deltaTime);
		}
		if (mIsBallOutField) {
			return;
		}
		if (mPlayerLastTouchBall != null) {
			mMatchScore.AddPossesionTime(mPlayerLastTouchBall.mSide == GameSide.A ? aiTeamA.mTeamId : aiTeamB.mTeamId, deltaTime);
		}
		if (mTimePauseCheckBof > 0f) {
			mTimePauseCheckBof -= deltaTime;
		} else {
			CheckBallOutField();
		}
		if (mGameMode == GameMode.MODE_TUTORIAL || mIsBallOutField) {
			return;
		}

		// The clock runs while the ball is in play; each half is mMatchTimeInMin / 2 minutes.
		mMatchCountTime += deltaTime;
		float timeHalf = mMatchTimeInMin * 60f / 2f;
		if (mMatchCountTime >= timeHalf * (mFirstHalf ? 1f : 2f)) {
			SetOutField(mFirstHalf ? BallOutFieldType.HALF_TIME : BallOutFieldType.END_MATCH, mBall.GetBallPosition(), GameSide.A);
			mEndRoundIsHalf = mFirstHalf;
			mFirstHalf = false;
			Invoke("ShowPanelEndRound", 4f);
		}
	}

	private void CheckBallOutField()
	{
		Waypoints wp = mWayPoint;
		Vector2 p = mBall.goBallShadow.transform.localPosition;
		float top = wp.pointFieldTopLeft.y;
		float bottom = wp.pointFieldBottomLeft.y;
		// The goal lines slant with the view (LineEquation cannot hold them upright): judged by side.
		if (Utils.IsPointInGameField(p)) {
			return;
		}
		bool overLeft = Utils.IsPointAtLeft(wp.pointFieldTopLeft, wp.pointFieldBottomLeft, p);
		bool overRight = !Utils.IsPointAtLeft(wp.pointFieldTopRight, wp.pointFieldBottomRight, p);
		GameSide sideTouch = mPlayerLastTouchBall != null ? mPlayerLastTouchBall.mSide : GameSide.A;
		// Online, each game judges only the balls its own players played, and tells the other.
		if (mMatchNetworkProcessor != null && sideTouch != mSideOfPlayer) {
			return;
		}
		GameSide sideOther = Utils.ReverseGameSide(sideTouch);
		MatchNetworkProcessor mnp = mMatchNetworkProcessor;
		float yInside = p.y > (top + bottom) / 2f ? top - INSET_BOF_POINT : bottom + INSET_BOF_POINT;
		if (!overLeft && !overRight) {
			Vector2 pointThrowIn = new Vector2(p.x, yInside);
			SetOutFieldThrowIn(sideOther, pointThrowIn);
			if (mnp != null) {
				mnp.MatchBofThrowIn(sideOther, pointThrowIn);
			}
			return;
		}
		// Over a goal line: the side defending it is A on the left, B on the right.
		GameSide sideGoalLine = overLeft ? GameSide.A : GameSide.B;
		Vector2 midGoal = wp.GetPointMidGoal(sideGoalLine);
		// The flight's own verdict on this goal (a keeper's parry behind him is no goal); special shots fly their own path.
		GoalShootInfo gsi = sideGoalLine == GameSide.A ? mBall.mGoalShootSideA : mBall.mGoalShootSideB;
		if (Mathf.Abs(p.y - midGoal.y) < wp.mGoalWidth / 2f && mBall.mDistBallToGround <= wp.hGoal && (mBall.mOnSpecialShot || gsi == null || gsi.mIsGoToGoal)) {
			GameSide sideScore = Utils.ReverseGameSide(sideGoalLine);
			mBall.SetMakeGoal(mBall.mDistBallToGround);
			SetOutFieldGoalCheering(sideScore);
			if (mnp != null) {
				mnp.MatchBofCheering(sideScore);
			}
		} else if (sideTouch == sideGoalLine) {
			Vector2 c1 = sideGoalLine == GameSide.A ? wp.pointFieldBottomLeft : wp.pointFieldBottomRight;
			Vector2 c2 = sideGoalLine == GameSide.A ? wp.pointFieldTopLeft : wp.pointFieldTopRight;
			float xLine = Mathf.Lerp(c1.x, c2.x, (yInside - c1.y) / (c2.y - c1.y));
			Vector2 pointCorner = new Vector2(sideGoalLine == GameSide.A ? xLine + INSET_BOF_POINT : xLine - INSET_BOF_POINT, yInside);
			SetOutFieldCornerKick(sideOther, pointCorner);
			if (mnp != null) {
				mnp.MatchBofCornerKick(sideOther, pointCorner);
			}
		} else {
			SetOutFieldGoalKick(sideGoalLine);
			if (mnp != null) {
				mnp.MatchBofGoalKick(sideGoalLine);
			}
		}
	}

	/// <summary>
	/// Stops play with a restart; both teams start their restart routine over.
	/// </summary>
	private void SetOutField(BallOutFieldType type, Vector2 ballPos, GameSide side)
	{
		Debug.Log("------- Ball out field: " + type + " for side " + side + " at " + ballPos + " (" + mMatchScore.mGoal1 + " - " + mMatchScore.mGoal2 + ")");
		mBallOutFieldStatus = new BallOutFieldStatus(type, ballPos, side);
		mIsBallOutField = true;
		aiTeamA.ChangeStateWaitBallOutField();
		aiTeamB.ChangeStateWaitBallOutField();
	}

	/// <summary>
	/// startNow: a kick-off in running play (after a goal), its takers set in place at once; a half's
	/// first kick-off lets the players walk to their places.
	/// </summary>
	public void SetOutFieldKickOff(GameSide side, bool startNow)
	{
		mIsFirstGoalKick = !startNow;
		mBall.ResetGetGoal();
		SetOutField(BallOutFieldType.KICK_OFF, mWayPoint.pointKickOff, side);
	}

	public void SetOutFieldThrowIn(GameSide side, Vector2 pointThrowIn)
	{
		SetOutField(BallOutFieldType.THROW_IN, pointThrowIn, side);
	}

	public void SetOutFieldCornerKick(GameSide side, Vector2 pointCorner)
	{
		SetOutField(BallOutFieldType.CORNER_KICK, pointCorner, side);
	}

	public void SetOutFieldGoalKick(GameSide side)
	{
		SetOutField(BallOutFieldType.GOAL_KICK, side == GameSide.A ? mWayPoint.pointGoalKickA : mWayPoint.pointGoalKickB, side);
	}

	/// <summary>
	/// The goal counts for side; its TeamAI calls the kick-off once the cheering is over.
	/// </summary>
	public void SetOutFieldGoalCheering(GameSide side)
	{
		if (side == GameSide.A) {
			mMatchScore.mGoal1++;
		} else {
			mMatchScore.mGoal2++;
		}
		SetOutField(BallOutFieldType.GOAL_CHEERING, mBall.GetBallPosition(), side);
	}

	public void SetOutFieldStopTutorial(bool success)
	{
		if (mIsBallOutField) {
			return;
		}
		SetOutField(success ? BallOutFieldType.SUCCESS_TUTORIAL : BallOutFieldType.FAIL_TUTORIAL, mBall.GetBallPosition(), GameSide.A);
	}

	/// <summary>
	/// Play goes on; the out-of-field check waits a moment (the ball may still lie on a line) unless
	/// the ball is kicked first (ForceResumeCheckBof).
	/// </summary>
	public void ContinueMatchFromBof()
	{
		if (!mIsBallOutField) {
			return;
		}
		mIsBallOutField = false;
		mTimePauseCheckBof = TIME_PAUSE_CHECK_BOF;
		aiTeamA.ClearTeamBofState();
		aiTeamB.ClearTeamBofState();
	}

	public void ForceResumeCheckBof()
	{
		mTimePauseCheckBof = 0f;
	}

	public void SetLastTouchBall(BasePlayerScript bps)
	{
		if (bps != null) {
			mPlayerLastTouchBall = bps;
		}
	}

	/// <summary>Whether the panel due is the half-time one (a restart from the other side may come in meanwhile).</summary>
	private bool mEndRoundIsHalf;

	private void ShowPanelEndRound()
	{
		GameObject go = Utils.LoadPrefab("Prefabs/MatchScene/PanelEndRound", GameObject.Find("Canvas").transform);
		PanelEndRound panel = go.GetComponent<PanelEndRound>();
		panel.mFirstHalf = mEndRoundIsHalf;
		panel.ShowGameStats(mMatchScore);
		if (mGameMode == GameMode.MODE_TEST) {
			panel.Invoke("BtnCloseClick", 5f);	//	no one clicks in an AI-only match
		}
	}

	public void DelayStartSecondHalf(float delay)
	{
		Invoke("StartSecondHalf", delay);
	}

	private void StartSecondHalf()
	{
		SetOutFieldKickOff(GameSide.B, false);
	}

	public void InstanceWin()
	{
		InstanceResult(true);
	}

	public void InstanceLose()
	{
		InstanceResult(false);
	}

	/// <summary>
	/// Ends the match at once, one goal up or down for the player's team.
	/// </summary>
	private void InstanceResult(bool win)
	{
		if ((mSideOfPlayer == GameSide.A) == win) {
			mMatchScore.mGoal1 = mMatchScore.mGoal2 + 1;
		} else {
			mMatchScore.mGoal2 = mMatchScore.mGoal1 + 1;
		}
		mFirstHalf = mEndRoundIsHalf = false;
		SetOutField(BallOutFieldType.END_MATCH, mBall.GetBallPosition(), GameSide.A);
		Invoke("ShowPanelEndRound", 2f);
	}

	public void showPopupConfirmQuit()
	{
		PopupConfirm popup = showPopup("PopupConfirm").GetComponent<PopupConfirm>();
		popup.textDes.text = "Quit the match?";
		popup.txt_confirms.text = "Quit";
		popup.confirm.onClick.AddListener(() => {
			Time.timeScale = 1f;
			Application.LoadLevel("HomeScene");
		});
	}

	//	=================== Tutorial ===================

	public GameObject ShowPanelTutorial()
	{
		return Utils.LoadPrefab("Prefabs/MatchScene/PanelTutorial", GameObject.Find("Canvas").transform);
	}

	/// <summary>
	/// Back to the state before a kick-off: nothing in play, no drill running.
	/// </summary>
	public void ResetMatchParams()
	{
		mIsBallOutField = true;
		mBallOutFieldStatus = null;
		mPlayerLastTouchBall = null;
		mIsFirstGoalKick = true;
		mTutorial = null;
		mBall.ResetGetGoal();
	}

	public void LoadSpecificTutorial(TutorialType type)
	{
		ResetMatchParams();
		ShowPanelTutorial().GetComponent<PanelTutorial>().SetModeGuide(type);
	}

	/// <summary>
	/// The drill's players (side A, under control) and opponents (side B) replace the field's.
	/// </summary>
	public void LoadTutorial(BaseTutorial tut)
	{
		NewTeams(UserModel.GetInstance().nameTeam, string.Empty);
		AddTutorialPlayers(aiTeamA, tut.mLstPlayerDataMate, tut.mColorPlayer);
		AddTutorialPlayers(aiTeamB, tut.mLstPlayerDataOpponent, tut.mColorOpp);
		GameObject goGkA = tut.mGkDataMate == null ? null : AddGoalKeeper(aiTeamA, null, false, tut.mGkDataMate.mPosition);
		GameObject goGkB = tut.mGkDataOpponent == null ? null : AddGoalKeeper(aiTeamB, null, false, tut.mGkDataOpponent.mPosition);
		FinishTeams(goGkA, goGkB);
		mBall.ResetGetGoal();
		mBall.SetBallPosition2(tut.mBallPosition);
		mBallOutFieldStatus = null;
		mIsBallOutField = false;
		mTimePauseCheckBof = 0f;
		mTutorial = tut;
	}

	private void AddTutorialPlayers(TeamAI team, List<PlayerTutorialInfo> lst, int color)
	{
		foreach (PlayerTutorialInfo info in lst) {
			PlayerScript ps = AddPlayer(team, null, false, info.mFieldPos, info.mPosition, info.mPlayerId, color, color, info.mModelId);
			ps.SetPlayerPoint(ps.mLevel, info.mPointPass, info.mPointDribble, info.mPointShoot, info.mPointTackle);
			ps.GetComponent<FieldPlayerAI>().mAiStyle = info.mAiStyle;
		}
	}
}
