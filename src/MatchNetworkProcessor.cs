/*
 * Keeps two game clients in step during a networked match. It turns local player, keeper, ball and
 * set-piece events into numbered packets and replays the other client's packets on the local
 * scene. Each packet is an ActionProto whose service number names the event and whose data is a
 * CommonVector of floats. Each send method writes the floats in a fixed order and the matching
 * receive case reads them back by index, so the two must change together. ReceivePacket, hooked to
 * NetworkStatic by the constructor, routes each service to one of four ProcessPacket methods,
 * which find their target through wrapper lists that SetListPlayers fills.
 */
using System.Collections.Generic;
using com.proto;
using UnityEngine;

public class MatchNetworkProcessor
{
	/// <summary>
	/// These re-expose BallScript's fly-type codes so callers of BallFly can pick the int for slot
	/// 6 of the ball_fly vector. The receiving ball_fly case hands that slot to
	/// BallScript.BezierFly as an int.
	/// </summary>
	public const int BALLFLY_TYPE_PASS_LOW = BallScript.TYPE_PASS_LOW;
	public const int BALLFLY_TYPE_PASS_HIGH = BallScript.TYPE_PASS_HIGH;
	public const int BALLFLY_TYPE_HIGH_SHOOT = BallScript.TYPE_HIGH_SHOOT;
	public const int BALLFLY_TYPE_LOW_SHOOT = BallScript.TYPE_LOW_SHOOT;
	/// <summary>
	/// Wrappers for the field players of both teams, filled by SetListPlayers and searched by
	/// mPlayerId in every player receive case.
	/// </summary>
	List<PlayerScriptWrapper> mLstPlayerScriptWrapper = new List<PlayerScriptWrapper>();
	/// <summary>
	/// Wrappers for the two keepers, team A first, then team B.
	/// </summary>
	List<GkScriptWrapper> mLstGkScriptWrapper = new List<GkScriptWrapper>();
	public MatchNetworkProcessor()
	{
		// The callbacks are hooked only when the shared NetworkStatic instance exists at
		// construction; otherwise incoming packets never reach this object.
		if (NetworkStatic.instance != null) {
			NetworkStatic.instance.conectionResult = ConnectionResult;
			NetworkStatic.instance.receivePacket = ReceivePacket;
		}
	}

	/// <summary>
	/// Rebuilds both lookup lists from scratch, so a second call replaces the lists rather than
	/// appending to them. Team A's field players go in first, then team B's, and the keepers follow
	/// the same A-then-B order. Lookups return the first wrapper whose id matches, so with
	/// duplicate ids the earlier entry wins. Call this before packets arrive, or every lookup
	/// misses and each packet is only logged.
	/// </summary>
	public void SetListPlayers(TeamMembers tmA, TeamMembers tmB){
		mLstPlayerScriptWrapper.Clear ();
		mLstGkScriptWrapper.Clear ();
		foreach (GameObject goPlayer in tmA.mLstGoPlayers) {
			PlayerScript ps = goPlayer.GetComponent<PlayerScript> ();
			PlayerControllerScript pc = goPlayer.GetComponent<PlayerControllerScript> ();
			PlayerScriptWrapper psWrapper = new PlayerScriptWrapper(ps, pc);
			mLstPlayerScriptWrapper.Add (psWrapper);
		}
		foreach (GameObject goPlayer in tmB.mLstGoPlayers) {
			PlayerScript ps = goPlayer.GetComponent<PlayerScript> ();
			PlayerControllerScript pc = goPlayer.GetComponent<PlayerControllerScript> ();
			PlayerScriptWrapper psWrapper = new PlayerScriptWrapper(ps, pc);
			mLstPlayerScriptWrapper.Add (psWrapper);
		}
		GameObject goGkA = tmA.mGoGoalKeeper;
		GameObject goGkB = tmB.mGoGoalKeeper;
		// Both keepers go through one loop by way of a two-item list, so each is wrapped from its
		// keeper script and keeper controller pair.
		List<GameObject> lstGkGo = new List<GameObject> ();
		lstGkGo.Add (goGkA);
		lstGkGo.Add (goGkB);
		foreach (GameObject goPlayer in lstGkGo) {
			GoalKeeperScript gs = goPlayer.GetComponent<GoalKeeperScript> ();
			GoalKeeperControllerScript gc = goPlayer.GetComponent<GoalKeeperControllerScript> ();
			GkScriptWrapper gsWrapper = new GkScriptWrapper(gs, gc);
			mLstGkScriptWrapper.Add (gsWrapper);
		}
	}
	/// <summary>
	/// Linear scan over the field-player wrappers that returns the first id match, or null. The
	/// receive cases check for null and log instead of acting.
	/// </summary>
	PlayerScriptWrapper GetPsWrapper(int playerId){
		foreach (PlayerScriptWrapper psWrapper in mLstPlayerScriptWrapper) {
			if (psWrapper.mPlayerId == playerId) {
				return psWrapper;
			}
		}
		return null;
	}
	/// <summary>
	/// Guards every receive case. A null list, or one shorter than count, makes the case break out
	/// with no action and no log, while extra trailing numbers are ignored. For example, a
	/// player_position vector of [5, 1.5] fails HasParams(list, 3) and is dropped.
	/// </summary>
	static bool HasParams(List<float> lstParam, int count){
		return lstParam != null && lstParam.Count >= count;
	}
	/// <summary>
	/// Same first-match scan as GetPsWrapper, but over the keeper wrappers.
	/// </summary>
	GkScriptWrapper GetGsWrapper(int playerId){
		foreach (GkScriptWrapper gsWrapper in mLstGkScriptWrapper) {
			if (gsWrapper.mPlayerId == playerId) {
				return gsWrapper;
			}
		}
		return null;
	}
	public void ConnectionResult(int result){
		if (result == 1) {
		} else if (result == 2){
		}
	}

	/// <summary>
	/// Replays a field player's action from the other client. Each case parses the CommonVector,
	/// reads the player id from slot 0, finds the wrapper and calls the matching method on its
	/// controller mPc. A player that is not found is logged and the packet dropped.
	/// </summary>
	void ProcessPacketPlayer(ActionProto action){
		switch (action.service) {
		case (int)NetworkMessageService.player_facing:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstDirParam = p.lstNumber;
				if (!HasParams (lstDirParam, 2)) break;
				// Ids and enum values travel as floats. Integers up to 16,777,216 convert exactly,
				// and the cast back to int truncates toward zero.
				int playerId = (int)lstDirParam[0];
				int idDirection = (int)lstDirParam[1];
				// Direct cast back from the int that PlayerSetFacing wrote with (int)direction, so
				// both clients must share the GameDirection numbering.
				GameDirection direction = (GameDirection)idDirection;

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Opp Player " + playerId + " - set facing: " + direction);
						psWrapper.mPc.SetFacing (direction);
				} else {
					Debug.Log ("-------- Set Direction - Player Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_position:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstPosParam = p.lstNumber;
				if (!HasParams (lstPosParam, 3)) break;
				int playerId = (int)lstPosParam[0];

				// Slots 1 and 2 hold x and y, in the order PlayerSetPosition wrote them.
				Vector2 pos = new Vector2 (lstPosParam[1], lstPosParam[2]);

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Opp Player " + playerId + " - set postion at: " + pos);
						psWrapper.mPc.SetPosition (pos);
				} else {
					Debug.Log ("-------- Set Position - Player Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_action_fall:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstFallParam = p.lstNumber;
				if (!HasParams (lstFallParam, 2)) break;
				int playerId = (int)lstFallParam[0];
				int fallStyleInt = (int)lstFallParam[1];
				// Only 0 maps to FallStyle.NONE. Any other number arrives as FALL_BACK, whatever
				// FallStyle PlayerFall sent.
				FallStyle fallStyle = fallStyleInt == 0 ? FallStyle.NONE : FallStyle.FALL_BACK;

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Opp Player " + playerId + " - fall");
						psWrapper.mPc.FallOff (fallStyle);
				} else {
					Debug.Log ("-------- Slide - Player Opp fall not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_action_jump_avoid:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstJumpParam = p.lstNumber;
				if (!HasParams (lstJumpParam, 2)) break;
				int playerId = (int)lstJumpParam[0];
				int jumpDirection = (int)lstJumpParam[1];
				// The int PlayerJumpAvoid sends is read as a two-way flag, not cast back: 0 gives
				// Left and any other value gives Right.
				GameDirection direction = jumpDirection == 0 ? GameDirection.Left : GameDirection.Right;

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Opp Player " + playerId + " - jump avoid");
						psWrapper.mPc.JumpAvoid (direction);
				} else {
					Debug.Log ("-------- Slide - Player Opp jump not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_action_slide:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstSlideParam = p.lstNumber;
				if (!HasParams (lstSlideParam, 3)) break;
				int playerId = (int)lstSlideParam[0];
				// Slot 1 is the id of the player being slid at, as PlayerMakeSlide wrote it.
				// HasParams still demands three numbers, so the sender must keep slot 2 filled.
				int playerBeSlide = (int)lstSlideParam[1];
				int slideSkill = (int)lstSlideParam[2];

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Opp Player " + playerId + " - slide");
						psWrapper.mPc.SlideToPlayer (playerBeSlide);
				} else {
					Debug.Log ("-------- Slide - Player Opp slide not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_action_slide_non_target:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstSlideParam = p.lstNumber;
				if (!HasParams (lstSlideParam, 3)) break;
				int playerId = (int)lstSlideParam[0];
				// Slot 1 stays a float because it is an angle, not an id, and it goes to
				// SlideNonTarget as is.
				float angleSlide = lstSlideParam[1];
				int slideSkill = (int)lstSlideParam[2];

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Opp Player " + playerId + " - slide non target");
						psWrapper.mPc.SlideNonTarget (angleSlide);
				} else {
					Debug.Log ("-------- Slide - Player Opp slide not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_action_slide_be_hit:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstBeSlideParam = p.lstNumber;
				if (!HasParams (lstBeSlideParam, 1)) break;
				// Here slot 0 names the player being hit, not the one sliding. PlayerBeSlideHit
				// sends only that id, and the local copy of that player plays the hit.
				int playerBeSlide = (int)lstBeSlideParam[0];

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerBeSlide);
				if (psWrapper != null) {
						Debug.Log ("-------- Mate Player " + playerBeSlide + " - be slide hit");
						psWrapper.mPc.BeSlideHit ();
				} else {
					Debug.Log ("-------- Slide Hit - Player Mate be hit not found:" + playerBeSlide);
				}
			}
			break;
		case (int)NetworkMessageService.player_action_slide_avoid:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstBeAvoidParam = p.lstNumber;
				if (!HasParams (lstBeAvoidParam, 1)) break;
				// Same one-id layout as the hit case, sent by PlayerShouldAvoidSlide; the named
				// player is told to avoid the slide.
				int playerBeSlide = (int)lstBeAvoidParam[0];

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerBeSlide);
				if (psWrapper != null) {
						Debug.Log ("-------- Mate Player " + playerBeSlide + " - need avoid slide");
						psWrapper.mPc.AvoidSlide ();
				} else {
					Debug.Log ("-------- Slide Hit - Player Mate be hit not found:" + playerBeSlide);
				}
			}
			break;
		case (int)NetworkMessageService.player_try_catch_ball:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstTryCatchParam = p.lstNumber;
				if (!HasParams (lstTryCatchParam, 1)) break;
				int playerId = (int)lstTryCatchParam[0];

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Receive Opp Player " + playerId + " - try catch ball");
						psWrapper.mPc.TryCatchBall ();
				} else {
					Debug.Log ("-------- Try catch ball - Player Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_idle:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstIdleParam = p.lstNumber;
				// The idle, wait-run and run-to packets share the id, x, y layout, so these three
				// cases differ only in which controller method they call.
				if (!HasParams (lstIdleParam, 3)) break;
				int playerId = (int)lstIdleParam[0];

				Vector2 posIdle = new Vector2 (lstIdleParam[1], lstIdleParam[2]);

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
					psWrapper.mPc.Idle (posIdle);
				} else {
					Debug.Log ("-------- Idle - Player Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_wait_run_to_point:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstWaitRunToParam = p.lstNumber;
				if (!HasParams (lstWaitRunToParam, 3)) break;
				int playerId = (int)lstWaitRunToParam[0];

				Vector2 posRunTo = new Vector2 (lstWaitRunToParam[1], lstWaitRunToParam[2]);

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
					psWrapper.mPc.WaitRunToPoint (posRunTo);
				} else {
					Debug.Log ("-------- WaitRun - Player Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_run_to_point:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstRunToParam = p.lstNumber;
				if (!HasParams (lstRunToParam, 3)) break;
				int playerId = (int)lstRunToParam[0];

				Vector2 posRunTo = new Vector2 (lstRunToParam[1], lstRunToParam[2]);

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						psWrapper.mPc.RunToPoint (posRunTo);
				} else {
					Debug.Log ("-------- Runto - Player Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_run_by_controller:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstRunParam = p.lstNumber;
				// Five numbers: id, current x and y, controller angle in radians, and stamina
				// rate. The two-argument PlayerRunByController fills the angle with NaN, which is
				// passed through here unchanged.
				if (!HasParams (lstRunParam, 5)) break;
				int playerId = (int)lstRunParam[0];

				Vector2 posCurrent = new Vector2 (lstRunParam[1], lstRunParam[2]);
				float angleInRadController = lstRunParam[3];
				float rateStamina = lstRunParam[4];

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						psWrapper.mPc.RunByController (posCurrent, angleInRadController, rateStamina);
				} else {
					Debug.Log ("-------- Runbycontroller - Player Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.player_animation:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstAniParam = p.lstNumber;
				// Four numbers: id, animation id, then x and y. The keeper animation packet
				// carries no position and needs only two numbers.
				if (!HasParams (lstAniParam, 4)) break;
				int playerId = (int)lstAniParam[0];

				int animationId = (int)lstAniParam[1];
				Vector2 position = new Vector2 (lstAniParam[2], lstAniParam[3]);

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Receive Opp Player " + playerId + " - make animation :" + animationId);
						psWrapper.mPc.MakeAnimation (animationId, position);
				} else {
					Debug.Log ("-------- Player Make ANi - Player Opp not found:" + playerId);
				}
			}
			break;
		}
	}
	/// <summary>
	/// Keeper counterpart of ProcessPacketPlayer. It uses the same parse, HasParams guard and id in
	/// slot 0, but looks up the keeper wrappers and calls the keeper controller mGc.
	/// </summary>
	void ProcessPacketGk(ActionProto action){
		switch (action.service) {
		case (int)NetworkMessageService.gk_wall_summon:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstWallParam = p.lstNumber;
				if (!HasParams (lstWallParam, 3)) break;
				int playerId = (int)lstWallParam[0];

				Vector2 position = new Vector2 (lstWallParam[1], lstWallParam[2]);

				GkScriptWrapper gsWrapper = GetGsWrapper (playerId);
				if (gsWrapper != null) {
						Debug.Log ("-------- Receive Opp Gk " + playerId + " - make wall summon :" + position);
						gsWrapper.mGc.MakeWallSummon (position);
				} else {
					Debug.Log ("-------- Gk Make wall - Gk Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.gk_animation:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstAniParam = p.lstNumber;
				if (!HasParams (lstAniParam, 2)) break;
				int playerId = (int)lstAniParam[0];

				int animationId = (int)lstAniParam[1];

				GkScriptWrapper gsWrapper = GetGsWrapper (playerId);
				if (gsWrapper != null) {
						Debug.Log ("-------- Receive Opp Gk " + playerId + " - make animation :" + animationId);
						gsWrapper.mGc.MakeAnimation (animationId);
				} else {
					Debug.Log ("-------- Gk Make ANi - Gk Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.gk_run_by_controller:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstRunParam = p.lstNumber;
				// Four numbers, one fewer than the field-player run packet, because keepers carry
				// no stamina rate.
				if (!HasParams (lstRunParam, 4)) break;
				int playerId = (int)lstRunParam[0];

				Vector2 posCurrent = new Vector2 (lstRunParam[1], lstRunParam[2]);
				float angleInRadController = lstRunParam[3];

				GkScriptWrapper gsWrapper = GetGsWrapper (playerId);
				if (gsWrapper != null) {
						gsWrapper.mGc.RunByController (posCurrent, angleInRadController);
				} else {
					Debug.Log ("-------- Gk Runbycontroller - Player Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.gk_idle:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstIdleParam = p .lstNumber;
				if (!HasParams (lstIdleParam, 3)) break;
				int gkId = (int)lstIdleParam[0];

				Vector2 posIdle = new Vector2 (lstIdleParam[1], lstIdleParam[2]);

				GkScriptWrapper gsWrapper = GetGsWrapper (gkId);
				if (gsWrapper != null) {
					gsWrapper.mGc.Idle (posIdle);
				} else {
					Debug.Log ("-------- Idle - Gk Opp not found:" + gkId);
				}
			}
			break;
		// GkWalkToPosition sends this service, and it is replayed as WalkToPoint rather than as a
		// run.
		case (int)NetworkMessageService.gk_witdraw_back_point:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstWalkToParam = p.lstNumber;
				if (!HasParams (lstWalkToParam, 3)) break;
				int gkId = (int)lstWalkToParam[0];

				Vector2 posWalkTo = new Vector2 (lstWalkToParam[1], lstWalkToParam[2]);

				GkScriptWrapper gsWrapper = GetGsWrapper (gkId);
				if (gsWrapper != null) {
					gsWrapper.mGc.WalkToPoint (posWalkTo);
				} else {
					Debug.Log ("-------- Walk To - Gk Opp not found:" + gkId);
				}
			}
			break;
		case (int)NetworkMessageService.gk_run_to_point:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstRunToParam =  p.lstNumber;
				if (!HasParams (lstRunToParam, 3)) break;
				int gkId = (int)lstRunToParam[0];

				Vector2 posRunTo = new Vector2 (lstRunToParam[1], lstRunToParam[2]);

				GkScriptWrapper gsWrapper = GetGsWrapper (gkId);
				if (gsWrapper != null) {
						Debug.Log ("-------- Receive Opp gk " + gkId + " - run to :" + posRunTo);
						gsWrapper.mGc.RunToPoint (posRunTo);
				} else {
					Debug.Log ("-------- Runto - Gk Opp not found:" + gkId);
				}
			}
			break;
		case (int)NetworkMessageService.gk_action_dash:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstDashParam =  p.lstNumber;
				if (!HasParams (lstDashParam, 2)) break;
				int gkIdDash = (int)lstDashParam[0];
				// Slot 1 is the field player the keeper dashes at, passed to DashToPlayer as an
				// id.
				int playerBeDash = (int)lstDashParam[1];

				GkScriptWrapper gsWrapper = GetGsWrapper (gkIdDash);
				if (gsWrapper != null) {
						Debug.Log ("-------- Opp Gk " + gkIdDash + " - dash");
						gsWrapper.mGc.DashToPlayer (playerBeDash);
				} else {
					Debug.Log ("-------- Slide - Gk Opp dash not found:" + gkIdDash);
				}
			}
			break;
		case (int)NetworkMessageService.gk_action_fly:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstFlyParam =  p.lstNumber;
				// Six numbers in GkMakeFly's order: keeper id, point x and y, time to reach goal,
				// wait time, and a 1 or 0 fly-up flag.
				if (!HasParams (lstFlyParam, 6)) break;
				int gkIdFly = (int)lstFlyParam[0];


				Vector2 point = new Vector2 (lstFlyParam[1], lstFlyParam[2]);
				float timeReachGoal = lstFlyParam[3];
				float timeWait = lstFlyParam[4];
				// Only exactly 1 counts as true, matching the 1 : 0 that GkMakeFly writes.
				bool flyUp = lstFlyParam[5] == 1;

				// The fly info is built before the lookup, so it is made even when the keeper is
				// not found.
				GkFlyToBallInfo info = new GkFlyToBallInfo(point,timeReachGoal, timeWait, flyUp);

				GkScriptWrapper gsWrapper = GetGsWrapper (gkIdFly);
				if (gsWrapper != null) {
						Debug.Log ("-------- Opp Gk " + gkIdFly + " - fly");
						gsWrapper.mGc.FlyToBall (info);
				} else {
					Debug.Log ("-------- Slide - Gk Opp fly not found:" + gkIdFly);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Replays ball state from the other client. Some cases act on the ball through
	/// MatchSceneScript.Instance.mGameStats rather than on the wrappers, and the possession cases
	/// can send packets back.
	/// </summary>
	void ProcessPacketBall(ActionProto action){
		switch (action.service) {
		case (int)NetworkMessageService.ball_fly:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstBallFlyParam = p.lstNumber;
				// Nine numbers: acting player id, start x and y, end x and y, duration, fly type,
				// and control point x and y. BallFly writes the control point last even though its
				// parameter list puts it before duration.
				if (!HasParams (lstBallFlyParam, 9)) break;
				int playerIdAction = (int)lstBallFlyParam[0];
				Vector2 startPoint = new Vector2 (lstBallFlyParam [1], lstBallFlyParam [2]);
				Vector2 endPoint = new Vector2 (lstBallFlyParam [3], lstBallFlyParam [4]);
				float duration = lstBallFlyParam [5];
				int flyType = (int)lstBallFlyParam [6];
				Vector2 pointControl = new Vector2 (lstBallFlyParam [7], lstBallFlyParam [8]);

				GameStats gameStat = MatchSceneScript.Instance.mGameStats;
				// The actor is looked up through GameStats, not the wrapper lists. ps stays null
				// when no object has that id, and it is still handed to BezierFly.
				GameObject goPlayerAction = gameStat.GetPlayer (playerIdAction);
				BasePlayerScript ps = null;
				if (goPlayerAction != null) {
					ps = goPlayerAction.GetComponent<BasePlayerScript> ();
				}
				BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
				// Whoever holds the ball locally is told it lost the ball before the flight
				// starts.
				int playerPossesed = ball.playerPossesed;
				GameObject goPlayerPossessed = gameStat.GetPlayer (playerPossesed);
				if (goPlayerPossessed != null) {
					BasePlayerScript psPossessed = goPlayerPossessed.GetComponent<BasePlayerScript> ();
					psPossessed.LostBall ();
				}
				ball.BezierFly (ps, startPoint, endPoint, duration, flyType, false, false, pointControl.x, pointControl.y);
			}
			break;

		case (int)NetworkMessageService.ball_be_possessed:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstBallPossesParam = p.lstNumber;
				if (!HasParams (lstBallPossesParam, 2)) break;
				int playerId = (int)lstBallPossesParam [0];
				// byHand is true only for exactly 1, matching the 1 : 0 encoding in
				// BallBePossessed.
				bool byHand = lstBallPossesParam [1] == 1;
				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);

				if (psWrapper != null) {
						Debug.Log ("-------- Opp Player " + playerId + " - posses the ball");
						psWrapper.mPc.PossesBall (byHand);
				} else {
					Debug.Log ("-------- Posses ball - Player Opp not found:" + playerId);
				}
			}
			break;
		// Same two-number layout as ball_be_possessed, but BallBePossessedByGk sends it and the id
		// is looked up among the keepers.
		case (int)NetworkMessageService.gk_ball_be_possessed:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstBallPossesParam = p.lstNumber;
				if (!HasParams (lstBallPossesParam, 2)) break;
				int playerId = (int)lstBallPossesParam [0];
				bool byHand = lstBallPossesParam [1] == 1;
				GkScriptWrapper gsWrapper = GetGsWrapper (playerId);

				if (gsWrapper != null) {
						Debug.Log ("-------- Opp Gk " + gsWrapper + " - posses the ball");
						gsWrapper.mGc.PossesBall (byHand);
				} else {
					Debug.Log ("-------- Posses ball - Gk Opp not found:" + playerId);
				}
			}
			break;
		case (int)NetworkMessageService.ball_set_position:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstBallSetParam = p.lstNumber;
				// Two numbers only, because the ball position packet carries no player id.
				if (!HasParams (lstBallSetParam, 2)) break;
				Vector2 pos = new Vector2 (lstBallSetParam [0], lstBallSetParam [1]);
				BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
				ball.StopFlying ();
				ball.SetBallPosition (pos);
			}

			break;

		case (int)NetworkMessageService.ball_posession_check:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstBallPossesChangeParam = p.lstNumber;
				if (!HasParams (lstBallPossesChangeParam, 1)) break;
				// Slot 0 is the holder the other client believes has the ball.
				int playerId = (int)lstBallPossesChangeParam [0];
				BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
				int playerPossesed = ball.playerPossesed;
				// Acts only when the two clients disagree and the local holder id is not negative.
				// Example: the remote says 7 and the local ball says 3, so the check runs. If the
				// local ball says 7 or -1, nothing happens.
				if (playerPossesed != playerId && playerPossesed >= 0) {
					Debug.Log ("----------- Not sync ball possesion - make check");
					PlayerScriptWrapper psWrapperAuthority = GetPsWrapper (playerId);
					PlayerScriptWrapper psWrapperPossesed = GetPsWrapper (playerPossesed);
					// Both players must be field players in the wrapper list; otherwise the case
					// logs the pair of ids and stops.
					if (psWrapperAuthority == null || psWrapperPossesed == null) {
						Debug.Log ("-------- Possession check - Player not found:" + playerId + " / " + playerPossesed);
						break;
					}
					GameObject goPlayerAuthority = psWrapperAuthority.mPc.gameObject;
					GameObject goPlayerPossesed = psWrapperPossesed.mPc.gameObject;
					PlayerScript psAuthority = goPlayerAuthority.GetComponent<PlayerScript> ();
					PlayerScript psPossesed = goPlayerPossesed.GetComponent<PlayerScript>();
					// CheckWinAirBall picks between the two players, and the local holder keeps
					// the ball only if the returned id is its own. With remote 7 and local 3, a
					// result of 3 keeps the ball with 3 and sends BallPossesionChange(3) so the
					// other client switches. Any other result gives the ball to 7 here.
					bool isPossesedWin = PlayerPointComparator.CheckWinAirBall(goPlayerPossesed, goPlayerAuthority) == psPossesed.mPlayerId;
					if (!isPossesedWin) {
						psAuthority.PossesBall (false);
					} else {
						BallPossesionChange (psPossesed.mPlayerId);
					}
				}
			}
			break;

		// Applies a possession change the other client decided, such as the one the check case
		// sends when its local holder wins.
		case (int)NetworkMessageService.ball_posession_change:
			{
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstBallPossesChangeParam = p.lstNumber;
				if (!HasParams (lstBallPossesChangeParam, 1)) break;
				int playerId = (int)lstBallPossesChangeParam [0];

				BallScript ball = MatchSceneScript.Instance.mGameStats.GetBallScript ();
				// Read before PossesBall runs, so it still names the earlier holder whatever that
				// call changes on the ball.
				int playerPossessedBefore = ball.playerPossesed;

				PlayerScriptWrapper psWrapper = GetPsWrapper (playerId);
				if (psWrapper != null) {
						Debug.Log ("-------- Change Possession Player to Opp: " + playerId);
						psWrapper.mPc.PossesBall (false);
						
						PlayerScriptWrapper psWrapperPossesBefore = GetPsWrapper (playerPossessedBefore);
						if (psWrapperPossesBefore != null) {
							// The earlier holder is asked to fall with FallOff(NONE, false). Only
							// when it returns a real fall style is that fall sent back through
							// PlayerFall, so the other client shows it too.
							FallStyle fs = psWrapperPossesBefore.mPs.FallOff (FallStyle.NONE, false);
							if (fs != FallStyle.NONE) {
								PlayerFall (playerPossessedBefore, fs);
							}
						}
				} else {
					Debug.Log ("-------- Change Possession - Player Opp not found:" + playerId);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Replays set-piece and match-flow events. Side ints are cast straight back to GameSide, so
	/// both clients must share its numbering. No wrapper lookup is involved, and all the work goes
	/// to MatchSceneScript.Instance.
	/// </summary>
	void ProcessPacketMatch(ActionProto action){
		switch (action.service) {
		case (int)NetworkMessageService.match_bof_cheering:
			{
				Debug.Log("---------- Network: Receive bof cheering");
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstCheeringParam = p.lstNumber;
				// One number, the side. Goal kick uses the same layout, while corner kick and
				// throw-in add a point in slots 1 and 2.
				if (!HasParams (lstCheeringParam, 1)) break;
				int sideInt = (int)lstCheeringParam [0];
				GameSide side = (GameSide)sideInt;

				MatchSceneScript.Instance.SetOutFieldGoalCheering (side);
			}
			break;
		case (int)NetworkMessageService.match_bof_goal_kick:
			{
				Debug.Log("---------- Network: Receive bof goal kick");
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstGoalKickParam = p.lstNumber;
				if (!HasParams (lstGoalKickParam, 1)) break;
				int sideInt = (int)lstGoalKickParam [0];
				GameSide side = (GameSide)sideInt;

				MatchSceneScript.Instance.SetOutFieldGoalKick (side);
			}
			break;
		case (int)NetworkMessageService.match_bof_corner_kick:
			{
				Debug.Log("---------- Network: Receive bof corner kick");
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstCornerParam = p.lstNumber;
				if (!HasParams (lstCornerParam, 3)) break;
				int sideInt = (int)lstCornerParam [0];
				GameSide side = (GameSide)sideInt;
				Vector2 pointCorner = new Vector2 (lstCornerParam [1], lstCornerParam [2]);
				MatchSceneScript.Instance.SetOutFieldCornerKick (side, pointCorner);
			}
			break;
		case (int)NetworkMessageService.match_bof_throw_in:
			{
				Debug.Log("---------- Network: Receive bof throw in");
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstThrowInParam = p.lstNumber;
				if (!HasParams (lstThrowInParam, 3)) break;
				int sideInt = (int)lstThrowInParam [0];
				GameSide side = (GameSide)sideInt;
				Vector2 pointThrowIn = new Vector2 (lstThrowInParam [1], lstThrowInParam [2]);
				MatchSceneScript.Instance.SetOutFieldThrowIn (side, pointThrowIn);
			}
			break;
		case (int)NetworkMessageService.match_bof_kick_off:
			{
				Debug.Log("---------- Network: Receive bof kick off");
				CommonVector p = CommonProto.parse<CommonVector> (action.data);
				List<float> lstKickOffParam = p.lstNumber;
				// Two numbers: the side and a start-now flag that is true only for exactly 1, as
				// MatchBofKickOff writes it.
				if (!HasParams (lstKickOffParam, 2)) break;
				int sideInt = (int)lstKickOffParam [0];
				int startNowInt = (int)lstKickOffParam [1];
				bool startNow = startNowInt == 1;
				GameSide side = (GameSide)sideInt;

				MatchSceneScript.Instance.SetOutFieldKickOff (side, startNow);
			}
			break;
		case (int)NetworkMessageService.match_bof_wait_action:
			{
				Debug.Log("---------- Network: Receive continue bof");
				// This service carries an empty vector and reads nothing from it, so it needs no
				// HasParams guard.
				MatchSceneScript.Instance.ContinueMatchFromBof ();
			}
			break;

		case (int)NetworkMessageService.match_loading_finish:
			{
				Debug.Log ("--------- SERVER got confirm loading finish from CLIENT");
				// The loading-finish packet carries no numbers; receiving it only sets this flag
				// on the scene.
				MatchSceneScript.Instance.mOpponentFinishLoading = true;
			}
			break;
		}
	}
	/// <summary>
	/// Entry point for every incoming packet. It parses the outer ActionProto and hands it, by
	/// service number, to one of four handlers, which parse action.data themselves. A service in
	/// none of the groups falls through the switch and is dropped with no log. Adding a service
	/// needs both a label here and a case in the matching handler.
	/// </summary>
	public void ReceivePacket(byte[] data){
		ActionProto action =  CommonProto.parse<ActionProto> (data);

		switch (action.service) {
		case (int)NetworkMessageService.player_try_catch_ball:
		case (int)NetworkMessageService.player_facing:
		case (int)NetworkMessageService.player_idle:
		case (int)NetworkMessageService.player_run_by_controller:
		case (int)NetworkMessageService.player_position:
		case (int)NetworkMessageService.player_animation:
		case (int)NetworkMessageService.player_wait_run_to_point:
		case (int)NetworkMessageService.player_run_to_point:
		case (int)NetworkMessageService.player_action_fall:
		case (int)NetworkMessageService.player_action_slide:
		case (int)NetworkMessageService.player_action_slide_non_target:
		case (int)NetworkMessageService.player_action_slide_be_hit:
		case (int)NetworkMessageService.player_action_slide_avoid:
		case (int)NetworkMessageService.player_action_jump_avoid:
			{
				ProcessPacketPlayer (action);
			}
			break;
		case (int)NetworkMessageService.gk_idle:
		case (int)NetworkMessageService.gk_witdraw_back_point:
		case (int)NetworkMessageService.gk_run_to_point:
		case (int)NetworkMessageService.gk_action_dash:
		case (int)NetworkMessageService.gk_action_fly:
		case (int)NetworkMessageService.gk_run_by_controller:
		case (int)NetworkMessageService.gk_animation:
		case (int)NetworkMessageService.gk_wall_summon:
			{
				ProcessPacketGk (action);
			}
			break;
		case (int)NetworkMessageService.ball_be_possessed:
		case (int)NetworkMessageService.gk_ball_be_possessed:
		case (int)NetworkMessageService.ball_set_position:
		case (int)NetworkMessageService.ball_fly:
		case (int)NetworkMessageService.ball_posession_change:
		case (int)NetworkMessageService.ball_posession_check:
			{
				ProcessPacketBall (action);
			}
			break;
		case (int)NetworkMessageService.match_bof_throw_in:
		case (int)NetworkMessageService.match_bof_corner_kick:
		case (int)NetworkMessageService.match_bof_goal_kick:
		case (int)NetworkMessageService.match_bof_cheering:
		case (int)NetworkMessageService.match_bof_kick_off:
		case (int)NetworkMessageService.match_bof_wait_action:
		case (int)NetworkMessageService.match_loading_finish:
			{
				ProcessPacketMatch (action);
			}
			break;
		}
	}

	//GK packet =============================================
	public void GkIdle(int gkId, Vector2 posIdle){
		// Each send method builds the float list in the exact slot order its receive case reads,
		// wraps it with CommonProto.getAction under its service number, and sends it through
		// NetworkStatic.instance. Here the order is id, x, y, read by the gk_idle case.
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (gkId);
		c.lstNumber.Add (posIdle.x);
		c.lstNumber.Add (posIdle.y);
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_idle,c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void GkRunToPosition(int gkId, Vector2 posRunTo){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (gkId);
		c.lstNumber.Add (posRunTo.x);
		c.lstNumber.Add (posRunTo.y);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_run_to_point ,c);
		Debug.Log ("------------ Send gk: " + gkId + "---- run to:" + posRunTo);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void GkWalkToPosition(int gkId, Vector2 posRunTo){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (gkId);
		c.lstNumber.Add (posRunTo.x);
		c.lstNumber.Add (posRunTo.y);

		// Sent as gk_witdraw_back_point, which the receiver replays with WalkToPoint.
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_witdraw_back_point,c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void GkMakeDash(int gkIdDash, int playerBeDash){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (gkIdDash);
		// The second id names the field player the keeper dashes at, which the receiver passes to
		// DashToPlayer.
		c.lstNumber.Add (playerBeDash);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_action_dash ,c);
		Debug.Log ("------------ Send Gk Dash: " + gkIdDash + "---- to player:" + playerBeDash);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void GkMakeFly(int gkIdFly, GkFlyToBallInfo flyInfo){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (gkIdFly);
		c.lstNumber.Add (flyInfo.mPointBallReachGoal.x);
		c.lstNumber.Add (flyInfo.mPointBallReachGoal.y);
		c.lstNumber.Add (flyInfo.mTimeReachGoal);
		c.lstNumber.Add (flyInfo.mTimeWait);
		// The bool is encoded as 1 or 0, and the receiver treats only 1 as true.
		c.lstNumber.Add (flyInfo.mFlyUp? 1 : 0);
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_action_fly, c);
		Debug.Log ("------------ Send Gk Fly: " + gkIdFly);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void GkRunByController(int playerId, Vector2 posCurrent, float angleRadController){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add (posCurrent.x);
		c.lstNumber.Add (posCurrent.y);
		// There is no stamina slot here, unlike PlayerRunByController, and the receiver checks for
		// four numbers.
		c.lstNumber.Add (angleRadController);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_run_by_controller ,c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void GkMakeAnimation( int playerId, int animationId){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add (animationId);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_animation ,c);
		Debug.Log ("------------ Send Gk make animation: " + playerId + "---- ani id:" + animationId);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void GkMakeWallSummon(int playerId, Vector2 position){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add (position.x);
		c.lstNumber.Add (position.y);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_wall_summon ,c);
		Debug.Log ("------------ Send Gk make wall summon: " + playerId + "---- at pos:" + position);
		NetworkStatic.instance.SendMsg (packet);
	}

	//Player packet ===========================================

	public void PlayerSetPosition(int playerId, Vector2 pos){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add (pos.x);
		c.lstNumber.Add (pos.y);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_position ,c);
		Debug.Log ("------------ Send Set Player position: " + playerId + "---- at pos:" + pos);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void PlayerFall(int playerFall, FallStyle fallStyle){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerFall);
		// The FallStyle goes out as its int value. On receipt, 0 stays NONE and any other value
		// becomes FALL_BACK.
		c.lstNumber.Add ((int)fallStyle);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_action_fall , c);


		Debug.Log ("------------ Send Player Mate Fall: " + playerFall);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void PlayerJumpAvoid(int playerId, GameDirection direction){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		// Sent as (int)direction, but the receiver maps 0 to Left and anything else to Right.
		c.lstNumber.Add ((int)direction);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_action_jump_avoid , c);


		Debug.Log ("------------ Send Player Mate Jump Avoid: " + playerId);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void PlayerBeSlideHit(int playerBeHit){
		CommonVector c = new CommonVector ();
		// Only the id of the player being hit travels; the receiver reads it from slot 0.
		c.lstNumber.Add (playerBeHit);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_action_slide_be_hit, c);


		Debug.Log ("------------ Send Player Opp Be Slide Hit: " + playerBeHit);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void PlayerShouldAvoidSlide(int playerBeSlide){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerBeSlide);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_action_slide_avoid, c);


		Debug.Log ("------------ Send Player Opp should avoid Slide: " + playerBeSlide);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void PlayerMakeSlide(int playerIdSlide, int playerBeSlide, int slideSkill){
		
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerIdSlide);
		c.lstNumber.Add (playerBeSlide);
		// slideSkill fills slot 2 so the receiver's three-number check passes.
		c.lstNumber.Add (slideSkill);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_action_slide, c);
		Debug.Log ("------------ Send Player slide: " + playerIdSlide + "---- to player:" + playerBeSlide);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void PlayerMakeSlideNonTarget(int playerIdSlide, float angleSlide, int slideSkill){
		
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerIdSlide);
		// The angle travels as a plain float in slot 1, with no cast on either side.
		c.lstNumber.Add (angleSlide);
		c.lstNumber.Add (slideSkill);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_action_slide_non_target, c);
		Debug.Log ("------------ Send Player slide: " + playerIdSlide + "---- angle:" + angleSlide);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void PlayerMakeAnimation(int playerId, int animationId, Vector2 position){
		
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		// The animation id comes before the position, because the receiver reads slot 1 as the id
		// and slots 2 and 3 as x and y.
		c.lstNumber.Add (animationId);
		c.lstNumber.Add (position.x);
		c.lstNumber.Add (position.y);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_animation, c);
		Debug.Log ("------------ Send Player make animation: " + playerId + "---- ani id:" + animationId);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void PlayerIdle(int playerId, Vector2 posIdle){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add (posIdle.x);
		c.lstNumber.Add (posIdle.y);
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_idle,c);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void PlayerWaitRunToPosition(int playerId, Vector2 posRunTo){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add (posRunTo.x);
		c.lstNumber.Add (posRunTo.y);

		// Same id, x, y layout as PlayerRunToPosition; only the service number differs, and the
		// receiver calls WaitRunToPoint instead of RunToPoint.
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_wait_run_to_point ,c);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void PlayerRunToPosition(int playerId, Vector2 posRunTo){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add (posRunTo.x);
		c.lstNumber.Add (posRunTo.y);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_run_to_point, c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void PlayerSetFacing(int playerId, GameDirection direction){
		
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add ((int)direction);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_facing ,c);
		Debug.Log ("------------ Send set player: " + playerId + "---- facing:" + direction);
		NetworkStatic.instance.SendMsg (packet);
	}
		
	public void PlayerRunByController(int playerId, Vector2 posCurrent, float angleRadController, float rateStamina){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);
		c.lstNumber.Add (posCurrent.x);
		c.lstNumber.Add (posCurrent.y);
		c.lstNumber.Add (angleRadController);
		// The stamina rate goes last, in slot 4, where the five-number check on the receiver
		// expects it.
		c.lstNumber.Add (rateStamina);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_run_by_controller ,c);
		NetworkStatic.instance.SendMsg (packet);
	}

	// Sent when a slide ends: the player stops (NaN angle) where it stands, its stamina unchanged.
	public void PlayerRunByController(int playerId, Vector2 posCurrent){
		// This reads the current stamina from the registered wrapper's mPs, so playerId must be
		// one that SetListPlayers registered.
		PlayerRunByController (playerId, posCurrent, float.NaN, GetPsWrapper (playerId).mPs.mRateStamina);
	}

	public void PlayerTryCatchBall(int playerId){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerId);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.player_try_catch_ball,c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void MatchBofKickOff(GameSide sideKickOff, bool startNow = false){
		int sideInt = (int)sideKickOff;

		CommonVector c = new CommonVector ();

		c.lstNumber.Add (sideInt);
		// startNow is encoded as 1 or 0, and the receiver treats only 1 as true.
		c.lstNumber.Add (startNow ? 1 : 0);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.match_bof_kick_off, c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void MatchBofThrowIn(GameSide sideThrowIn, Vector2 pointThrowIn){
		int sideInt = (int)sideThrowIn;
		CommonVector c = new CommonVector ();

		// Side first, then the point; corner kick uses the same three-number layout.
		c.lstNumber.Add (sideInt);
		c.lstNumber.Add (pointThrowIn.x);
		c.lstNumber.Add (pointThrowIn.y);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.match_bof_throw_in, c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void MatchBofCornerKick(GameSide sideMakeCorner, Vector2 pointCorner){
		int sideInt = (int)sideMakeCorner;
		CommonVector c = new CommonVector ();

		c.lstNumber.Add (sideInt);
		c.lstNumber.Add (pointCorner.x);
		c.lstNumber.Add (pointCorner.y);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.match_bof_corner_kick, c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void MatchBofCheering(GameSide sideCheering){
		int sideInt = (int)sideCheering;
		CommonVector c = new CommonVector ();

		c.lstNumber.Add (sideInt);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.match_bof_cheering, c);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void MatchBofGoalKick(GameSide sideMakeGoalKick){
		int sideInt = (int)sideMakeGoalKick;
		CommonVector c = new CommonVector ();

		c.lstNumber.Add (sideInt);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.match_bof_goal_kick, c);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void MatchBofContinue(){
		// The vector is empty: the service number alone is the message, and the receiver reads no
		// numbers.
		CommonVector c = new CommonVector ();

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.match_bof_wait_action, c);
		NetworkStatic.instance.SendMsg (packet);
	}

	public void MatchLoadingFinish(){
		CommonVector c = new CommonVector ();

		// Tells the other client that loading is done; its handler sets mOpponentFinishLoading.
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.match_loading_finish, c);
		NetworkStatic.instance.SendMsg (packet);
	}

	//Ball packet
	public void BallSetPosition(Vector2 pos){
		CommonVector c = new CommonVector ();
		// No id is sent; the ball position packet is just x and y, and the receiver stops any
		// flight before placing the ball.
		c.lstNumber.Add (pos.x);
		c.lstNumber.Add (pos.y);
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.ball_set_position,c);
		Debug.Log ("------------ Send Set Ball position --- at pos:" + pos);
		NetworkStatic.instance.SendMsg (packet);
	}
	/// <summary>
	/// Same layout as BallBePossessed, but it is sent under gk_ball_be_possessed so the receiver
	/// looks the id up among the keepers.
	/// </summary>
	public void BallBePossessedByGk(int gkIdPosses, bool byHand = false){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (gkIdPosses);
		c.lstNumber.Add (byHand? 1 : 0);
		Debug.Log ("----------- Send gk posses ball: " + gkIdPosses);
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.gk_ball_be_possessed, c);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void BallBePossessed(int playerIdPosses, bool byHand = false){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerIdPosses);
		c.lstNumber.Add (byHand? 1 : 0);
		Debug.Log ("----------- Send player posses ball: " + playerIdPosses);
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.ball_be_possessed, c);
		NetworkStatic.instance.SendMsg (packet);
	}

	/// <summary>
	/// The ball_posession_check case also sends this when the local holder wins, telling the other
	/// client to hand the ball over.
	/// </summary>
	public void BallPossesionChange(int playerIdPosses){
		CommonVector c = new CommonVector ();
		c.lstNumber.Add (playerIdPosses);
		Debug.Log ("----------- Send player possesion change: " + playerIdPosses);
		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.ball_posession_change, c);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void BallFly(int playerIdAction, Vector2 from, Vector2 to, Vector2 pointControl, float duration, int flyType){
		CommonVector c = new CommonVector ();
		// Slots 7 and 8 hold the control point, after duration and fly type, which is where the
		// ball_fly case reads them.
		c.lstNumber.Add (playerIdAction);
		c.lstNumber.Add (from.x);
		c.lstNumber.Add (from.y);
		c.lstNumber.Add (to.x);
		c.lstNumber.Add (to.y);
		c.lstNumber.Add (duration);
		c.lstNumber.Add (flyType);
		c.lstNumber.Add (pointControl.x);
		c.lstNumber.Add (pointControl.y);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.ball_fly,c);
		NetworkStatic.instance.SendMsg (packet);
	}
	public void BallPossessionCheck(int playerIdPossess){
		CommonVector c = new CommonVector ();
		// The other client compares this id with its own holder and, on a mismatch, settles it
		// through CheckWinAirBall.
		c.lstNumber.Add (playerIdPossess);

		byte[] packet = CommonProto.getAction<CommonVector> ((int)NetworkMessageService.ball_posession_check ,c);
		NetworkStatic.instance.SendMsg (packet);
	}
}
