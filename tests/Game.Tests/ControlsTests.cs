/*
 * Plays real-play matches on the Host's MatchScene and drives the controlled team through the
 * controller's knob, buttons, keys and pause panel. Start sets the static build mode only while
 * the scene is built and seeds the Runner, so a given seed replays the same match. Until advances
 * time in 0.1 s steps until a condition holds or the limit passes, then asserts it. FocusWithBall
 * uses Until to reach a moment when the focused player holds the ball in play. Some tests place
 * players and the ball by hand before the action they check.
 */
using System;
using System.IO;
using Host;
using Host.Scenes;
using UnityEngine;
using weldarel;
using Xunit;

namespace Game.Tests
{
	/// <summary>The player's team under control in the match: knob, gauge, buttons, keys, the pause panel and its settings.</summary>
	public class ControlsTests
	{
		/// <summary>
		/// Path prefix of the controller's buttons. With its slash trimmed it names the controller
		/// itself, which is the target of knob drags.
		/// </summary>
		const string Gc = "Canvas/GameController/";

		static Runner Start(int seed, string prefs = null)
		{
			// Null gives a new temp file, while passing the same path twice lets a second run read
			// what the first saved.
			PlayerPrefs.FilePath = prefs ?? Path.GetTempFileName();
			MatchSceneBuilder.Mode = GameMode.MODE_REAL_PLAY;
			var r = new Runner(new StringWriter()) { Seed = seed };
			r.Start("MatchScene");
			// Mode is a static of the builder, so it is cleared once the scene is built to keep it
			// from reaching other tests.
			MatchSceneBuilder.Mode = null;
			return r;
		}

		static GameController Controller { get { return UnityEngine.Object.FindObjectOfType<GameController>(); } }
		static GameObject Focus { get { return Controller.mTeamAiUnderControl?.GetFocusPlayer(); } }
		static Vector2 Pos(GameObject go) { return go.GetComponent<BasePlayerScript>().GetCurrentPosition(); }
		static BallScript Ball { get { return MatchSceneScript.Instance.mGameStats.GetBallScript(); } }

		static void Until(Runner r, Func<bool> ok, float seconds = 40f)
		{
			// At most seconds / 0.1 steps are run, so the 3 s limit allows 30 steps.
			for (float t = 0; t < seconds && !ok(); t += 0.1f) r.RunFor(0.1f);
			Assert.True(ok());
		}

		/// <summary>Plays on until the focused player of the controlled team has the ball in play.</summary>
		static GameObject FocusWithBall(Runner r)
		{
			// The out-of-field check keeps restarts, where a player may hold the ball before play
			// resumes, from counting.
			Until(r, () => Focus != null && Focus.GetComponent<BasePlayerScript>().IsHasBall() && !MatchSceneScript.Instance.mIsBallOutField);
			return Focus;
		}

		[Fact]
		public void KnobDragRunsTheFocusedPlayerTheWayOfTheDrag()
		{
			Runner r = Start(4);
			GameObject p = FocusWithBall(r);
			Vector2 from = Pos(p);
			// Drags from (190,160) to (190,260) over 0.6 s. The player must run more than 2 units
			// along +y, drifting sideways less than a quarter of that. Once the drag ends, the pad
			// is hidden and the knob angle is NaN.
			r.Apply("drag=" + Gc.TrimEnd('/') + "@190,160:190,260:0.6");
			Vector2 d = Pos(p) - from;
			Assert.True(d.y > 2f && Mathf.Abs(d.x) < d.y / 4, "ran " + d);
			Assert.False(Controller.tmpPad.activeSelf);
			Assert.True(float.IsNaN(Controller.GetKnobAngle()));
		}

		[Fact]
		public void GaugePassesToAMateAndTheShootButtonShootsAtGoal()
		{
			Runner r = Start(3);
			GameObject p = FocusWithBall(r);
			// Holding the pass button for 0.2 s and letting go makes a pass. The focus then moves
			// to the receiver once he has the ball, and side 1's pass count becomes 1.
			r.Apply("down=" + Gc + "ButtonPassSwitch");
			r.Apply("wait=0.2");
			r.Apply("up=" + Gc + "ButtonPassSwitch");
			Until(r, () => Focus != p && Focus.GetComponent<BasePlayerScript>().IsHasBall(), 3f);
			Assert.Equal(1, MatchSceneScript.Instance.mMatchScore.mPass1);

			GameObject q = Focus;
			PlayerScript ps = q.GetComponent<PlayerScript>();
			// The receiver is put at (28, 0) facing right with the ball at his feet. The shot must
			// then cross x = 36 within HalfGoal + 1 of the centre line.
			ps.SetPlayerPosition(new Vector2(28, 0));
			ps.FaceRight();
			Ball.SetBallPosition(ps.GetWorldSpacePointKeepBall());
			r.Apply("click=" + Gc + "ButtonShootSlide");
			Until(r, () => Ball.GetBallPosition().x > 36, 3f);
			Assert.False(ps.IsHasBall());
			Assert.True(Mathf.Abs(Ball.GetBallPosition().y) < MatchSceneBuilder.HalfGoal + 1, "shot to " + Ball.GetBallPosition());
		}

		[Fact]
		public void InDefenceSwitchChangesTheFocusAndSlideGoesAtTheHolder()
		{
			Runner r = Start(1);
			Until(r, () => Controller.mControlMode == GameController.MODE_DEFENSE);
			GameObject before = Focus;
			// In defence the same button switches the focus to another player instead of passing.
			r.Apply("click=" + Gc + "ButtonPassSwitch");
			Assert.NotEqual(before, Focus);
			GameObject p = Focus;
			GameObject holder = MatchSceneScript.Instance.mGameStats.GetPlayerHasBall();
			float dist = Vector2.Distance(Pos(p), Pos(holder));
			// The S key starts a slide, seen as the Splitball animation, which closes the distance
			// to the ball holder.
			r.Apply("key=S");
			r.RunFor(0.5f);
			Assert.Equal("Splitball", p.GetComponentInChildren<Animator>().CurrentState);
			Assert.True(Vector2.Distance(Pos(p), Pos(holder)) < dist);
		}

		[Fact]
		public void SwitchInDefenceFindsAFieldPlayerWhenTheKeeperOrNobodyHasTheFocus()
		{
			Runner r = Start(1);
			Until(r, () => Controller.mControlMode == GameController.MODE_DEFENSE);
			TeamAI team = Controller.mTeamAiUnderControl;
			// Starting from the keeper, and from an id of -1, the switch must still land on a
			// field player, one with a PlayerScript.
			team.FocusControlToPlayer(MatchSceneScript.Instance.mGameStats.mWrapperGkA.mGs.mPlayerId);
			team.SwitchPlayerFocus();
			Assert.NotNull(Focus.GetComponent<PlayerScript>());
			team.FocusControlToPlayer(-1);
			team.SwitchPlayerFocus();
			Assert.NotNull(Focus.GetComponent<PlayerScript>());
		}

		[Fact]
		public void WithNoAimAPlayerPassesTheWayHeFacesAndDashesFasterThanHeRuns()
		{
			Runner r = Start(1);
			r.RunFor(1f);
			PlayerScript ps = MatchSceneScript.Instance.mGameStats.mLstWrapperPlayerB[2].mPs;
			ps.FaceLeft();
			// Facing left, the pass angle is PI.
			Assert.Equal(Mathf.PI, ps.GetAngleToCheckPass());
			ps.SetPlayerPosition(Vector2.zero);
			ps.DashToPoint(new Vector2(10, 0), 0.1f);
			// A 0.1 s dash from the origin moves the player speed × 1.2 × 0.1 along x, compared to
			// 3 decimal places.
			Assert.Equal(ps.GetSpeedWithPush() * 1.2f * 0.1f, ps.GetCurrentPosition().x, 3);
		}

		[Fact]
		public void GoalKickWaitsForThePlayerUntilAKeyTakesIt()
		{
			Runner r = Start(2);
			FocusWithBall(r);
			MatchSceneScript m = MatchSceneScript.Instance;
			m.SetOutFieldGoalKick(GameSide.A);
			// Fifteen seconds on, the ball is still out with the keeper holding it, so the goal
			// kick waits for the player's key.
			r.RunFor(15f);
			Assert.True(m.mIsBallOutField);
			GameObject gk = m.mGameStats.mWrapperGkA.mGoGk;
			Assert.True(gk.GetComponent<BasePlayerScript>().IsHasBall());
			r.Apply("key=S");
			r.RunFor(0.5f);
			Assert.False(m.mIsBallOutField);
			Assert.False(gk.GetComponent<BasePlayerScript>().IsHasBall());
		}

		[Fact]
		public void PauseStopsTheClockZoomsTheCameraAndBackLeavesForHome()
		{
			Runner r = Start(1);
			MatchSceneScript m = MatchSceneScript.Instance;
			Until(r, () => m.mMatchCountTime > 1f);
			r.Apply("click=" + Gc + "ButtonPause");
			float clock = m.mMatchCountTime;
			r.Apply("wait=2");
			// While paused, the clock does not move over a 2 s wait.
			Assert.Equal(clock, m.mMatchCountTime);
			r.Apply("slider=PanelPause(Clone)/GroupCamera/Slider:1");
			// Slider value 1 gives the largest camera size, and 0 gives the smallest.
			Assert.Equal(PanelPause.MAX_VIEWPORT_SIZE, Camera.main.orthographicSize);
			r.Apply("slider=PanelPause(Clone)/GroupCamera/Slider:0");
			Assert.Equal(PanelPause.MIN_VIEWPORT_SIZE, Camera.main.orthographicSize);
			r.Apply("click=PanelPause(Clone)/ButtonContinue");
			r.Apply("wait=1");
			Assert.True(m.mMatchCountTime > clock);
			r.Apply("click=" + Gc + "ButtonPause");
			r.Apply("click=PanelPause(Clone)/ButtonBack");
			r.Apply("click=PopupConfirm(Clone)/ButtonOk");
			r.RunFor(0.5f);
			Assert.Equal("HomeScene", Engine.CurrentScene);
			// Leaving through the confirm popup reaches HomeScene with the time scale at 1.
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void SettingTogglesLastToTheNextRunAndHideThePad()
		{
			string prefs = Path.GetTempFileName();
			Runner r = Start(1, prefs);
			r.Apply("click=" + Gc + "ButtonPause");
			// Each of the three settings is clicked once, turning music, sound and the pad off.
			foreach (string b in new[] { "ButtonMusic", "ButtonSound", "ToggleDpad" }) r.Apply("click=PanelPause(Clone)/GroupSetting/" + b);

			// A new start on the same prefs file must read all three settings as 0 and show the
			// pad toggle off.
			r = Start(1, prefs);
			Assert.Equal((0, 0, 0), (GGSoundManager.getInstance().isMusicOn, GGSoundManager.getInstance().isSFXOn, UserModel.GetInstance().showDpad));
			r.Apply("click=" + Gc + "ButtonPause");
			Assert.False(GameObject.Find("PanelPause(Clone)/GroupSetting/ToggleDpad").GetComponent<UnityEngine.UI.Toggle>().isOn);
			r.Apply("click=PanelPause(Clone)/ButtonContinue");
			GameObject p = FocusWithBall(r);
			Vector2 from = Pos(p);
			// The drag is fed straight to the controller, 100 pixels to the right. With the pad
			// hidden it never shows, yet the player runs more than 1 unit along +x. OnEndDrag then
			// closes the drag.
			var e = new UnityEngine.EventSystems.PointerEventData { position = new Vector2(190, 160) };
			Controller.OnBeginDrag(e);
			e.position = new Vector2(290, 160);
			Controller.OnDrag(e);
			r.RunFor(0.4f);
			Assert.False(Controller.tmpPad.activeSelf);
			Assert.True(Pos(p).x - from.x > 1f);
			Controller.OnEndDrag(e);
		}
	}
}
