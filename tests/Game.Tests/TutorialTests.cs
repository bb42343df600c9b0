/*
 * Each test opens one drill with Open, plays input strings through Do, and reads the outcome as
 * the ball-out status type on MatchSceneScript.Instance. Retry and Next then check the panel's
 * button text and the hint of the drill that follows. Open sets MatchSceneBuilder.Mode before
 * Start and clears it right after, and it fixes the runner seed at 2.
 */
using System.IO;
using Host;
using Host.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The tutorial drills on the Host's MatchScene, played with the player's input: each is failed with the wrong
	/// input and repeated, then passed with the right one and goes on.</summary>
	public class TutorialTests
	{
		const string Start = "click=Canvas/PanelTutorial(Clone)/ButtonStart", Slide = "click=Canvas/GameController/ButtonShootSlide";
		/// <summary>
		/// Right ends with a colon so that each test appends its own last value, for example Right
		/// + "1".
		/// </summary>
		const string Up = "drag=Canvas/GameController@190,160:190,210:2.5", Right = "drag=Canvas/GameController@190,160:240,160:";
		/// <summary>
		/// This is a property, so each access reads the current Instance again after a new Start.
		/// </summary>
		static MatchSceneScript M { get { return MatchSceneScript.Instance; } }

		/// <summary>Starts the tutorial (welcome, then the dribble drill) and opens the given drill from the pause menu.</summary>
		static Runner Open(string button, GameMode mode = GameMode.MODE_TUTORIAL)
		{
			// Each test gets a new temporary prefs file.
			PlayerPrefs.FilePath = Path.GetTempFileName();
			MatchSceneBuilder.Mode = mode;
			var r = new Runner(new StringWriter()) { Seed = 2 };
			r.Start("MatchScene");
			// Clearing the mode right after Start keeps it from applying to a later Start.
			MatchSceneBuilder.Mode = null;
			// In any mode other than the tutorial, Open returns without clicking anything.
			if (mode != GameMode.MODE_TUTORIAL) return r;
			// Two Start clicks pass the welcome and then begin the dribble drill.
			Do(r, "wait=1", Start, "wait=1", Start, "wait=0.5");
			// Every drill except Dribble is reached from the pause menu list. The button name is
			// appended to "Button", so "Pass" gives ButtonPass.
			if (button != "Dribble") Do(r, "click=Canvas/GameController/ButtonPause", "click=Canvas/PanelListTutorial(Clone)/Button" + button, "wait=1", Start, "wait=0.5");
			return r;
		}

		static void Do(Runner r, params string[] items) { foreach (string i in items) r.Apply(i); }
		static string Panel(string child) { return GameObject.Find("Canvas/PanelTutorial(Clone)/" + child).GetComponent<Text>().text; }
		/// <summary>
		/// Runs three seconds and returns null if the drill has not ended.
		/// </summary>
		static BallOutFieldType? Result(Runner r) { r.RunFor(3f); return M.mBallOutFieldStatus?.mType; }
		/// <summary>Slides until the drill ends: the loose ball goes to whoever reaches it first, and on a short fall the holder takes it back.</summary>
		static BallOutFieldType? Slides(Runner r)
		{
			// Makes at most five slides, each followed by three seconds, and stops as soon as a
			// status is set. It returns null if none is set after five tries.
			for (int i = 0; i < 5 && M.mBallOutFieldStatus == null; i++) { Do(r, Slide); r.RunFor(3f); }
			return M.mBallOutFieldStatus?.mType;
		}

		/// <summary>After a failed try: the message asks to retry, and the retry shows the drill's hint and hand again and reloads it.</summary>
		static void Retry(Runner r, string hint, string hand)
		{
			Assert.Equal("Retry", Panel("ButtonStart/Text"));
			Do(r, Start, "wait=4");
			Assert.Equal(hint, Panel("TxtContent"));
			// If no HandTutorial exists, the ?. yields null, which matches a hand of null.
			Assert.Equal(hand, Object.FindObjectOfType<HandTutorial>()?.GetComponent<Animator>().CurrentState);
			Do(r, Start, "wait=0.5");
		}

		static void Next(Runner r, string hint)
		{
			Assert.Equal("Next", Panel("ButtonStart/Text"));
			Do(r, Start, "wait=4");
			Assert.Equal(hint, Panel("TxtContent"));
		}

		[Fact]
		public void DribbleToTheCheckpointPassesAfterARunOffTheFieldFails()
		{
			Runner r = Open("Dribble");
			Do(r, Up);
			Assert.Equal(BallOutFieldType.THROW_IN, Result(r));
			Retry(r, "Drag your finger on left side to move", "Mover");
			Do(r, "drag=Canvas/GameController@190,160:240,166:1.2");
			Assert.Equal(BallOutFieldType.SUCCESS_TUTORIAL, Result(r));
			Next(r, "Tap for pass. Hold for long pass");
		}

		[Fact]
		public void PassToTheMatePassesAfterARunOffTheFieldFails()
		{
			Runner r = Open("Pass");
			// The pass drill has exactly three players across both sides.
			Assert.Equal(3, M.mGameStats.mLstGoPlayerSideA.Count + M.mGameStats.mLstGoPlayerSideB.Count);
			Do(r, Up);
			Assert.Equal(BallOutFieldType.THROW_IN, Result(r));
			Retry(r, "Tap for pass. Hold for long pass", "1click");
			Do(r, "click=Canvas/GameController/ButtonPassSwitch");
			Assert.Equal(BallOutFieldType.SUCCESS_TUTORIAL, Result(r));
			Next(r, "Swipe on right side to shoot");
		}

		[Fact]
		public void ShotIntoTheGoalPassesAfterARunPastTheLimitFails()
		{
			Runner r = Open("Shoot");
			Do(r, "drag=Canvas/GameController@190,160:240,145:1.5");
			Assert.Equal(BallOutFieldType.FAIL_TUTORIAL, Result(r));
			Retry(r, "Swipe on right side to shoot", "Swiper");
			// A drag followed at once by a Slide click ends with a goal.
			Do(r, "drag=Canvas/GameController@190,160:240,140:0.8", Slide);
			Assert.Equal(BallOutFieldType.GOAL_CHEERING, Result(r));
			Next(r, "Swipe on right side to slide");
		}

		[Fact]
		public void SlideOnTheHolderPassesAfterAShoulderPushFailsAndEndsInTheSummary()
		{
			Runner r = Open("Slide");
			// A one-unit push to the right reaches the holder with a shoulder push, which fails
			// the slide drill.
			Do(r, "wait=2", Right + "1");
			Assert.Equal(BallOutFieldType.FAIL_TUTORIAL, Result(r));
			Retry(r, "Swipe on right side to slide", "Swiper");
			Assert.Equal(BallOutFieldType.SUCCESS_TUTORIAL, Slides(r));
			Assert.Equal("Done", Panel("ButtonStart/Text"));
			Do(r, Start, "wait=0.5");
			Assert.Equal("Home", GameObject.Find("Canvas/PanelTutSummary(Clone)/ButtonHome/Text").GetComponent<Text>().text);
			Do(r, "click=Canvas/PanelTutSummary(Clone)/ButtonHome", "wait=0.5");
			Assert.Equal("HomeScene", Engine.CurrentScene);
		}

		[Fact]
		public void ShoulderPushOnTheHolderPassesAfterASlideFails()
		{
			Runner r = Open("Push");
			// A drag to the right is followed by slides, which fail the push drill.
			Do(r, Right + "0.8");
			Assert.Equal(BallOutFieldType.FAIL_TUTORIAL, Slides(r));
			// The push drill shows no hand, so null is expected.
			Retry(r, "Move player close to opponent's player controlling ball. Player will make shoulder push", null);
			Do(r, "wait=2", Right + "2.5");
			Assert.Equal(BallOutFieldType.SUCCESS_TUTORIAL, Result(r));
			Next(r, "Swipe on right side to slide");
		}

		[Fact]
		public void HelpInTheMatchPauseMenuOpensTheSummaryThatOnlyCloses()
		{
			Runner r = Open(null, GameMode.MODE_REAL_PLAY);
			Do(r, "wait=1", "click=Canvas/GameController/ButtonPause", "click=Canvas/PanelPause(Clone)/ButtonHelp", "wait=0.5");
			Assert.Equal("Close", GameObject.Find("Canvas/PanelTutSummary(Clone)/ButtonHome/Text").GetComponent<Text>().text);
			// While the summary is open, the game is paused.
			Assert.Equal(0f, Time.timeScale);
			Do(r, "click=Canvas/PanelTutSummary(Clone)/ButtonHome", "wait=0.5");
			Assert.Null(GameObject.Find("Canvas/PanelTutSummary(Clone)"));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("MatchScene", Engine.CurrentScene);
		}
	}
}
