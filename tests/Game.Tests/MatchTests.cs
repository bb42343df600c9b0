/*
 * Runs AI-against-AI matches on the Host's MatchScene and checks the result scene, the restarts
 * the builder records, and single rulings on the ball. The whole-match test plays up to 1500
 * simulated seconds, then compares the goal restarts per side with the final score. Out waits for
 * play to resume, takes the ball from its holder, places it and names the last toucher. It then
 * steps frames until MatchSceneScript rules the ball out of play, so each call tests one ruling.
 * The last test calls the ball's pass maths and the shot helpers directly.
 */
using System.IO;
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The match on the Host's MatchScene, AI against AI.</summary>
	public class MatchTests
	{
		/// <summary>
		/// The build mode is static, so it is set only around Start and cleared afterwards.
		/// </summary>
		static Runner Start()
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			MatchSceneBuilder.Mode = GameMode.MODE_TEST;
			var runner = new Runner(new StringWriter());
			runner.Start("MatchScene");
			MatchSceneBuilder.Mode = null;
			return runner;
		}

		[Fact]
		public void WholeMatchEndsInResultSceneWithTheGoalsSeen()
		{
			Runner r = Start();
			// Stops as soon as the scene changes, at most after 1500 simulated seconds.
			r.RunFor(1500f, () => Engine.CurrentScene != "MatchScene");
			Assert.Equal("ResultScene", Engine.CurrentScene);
			var goals = MatchSceneBuilder.Restarts.Where(s => s.mType == BallOutFieldType.GOAL_CHEERING).ToList();
			// Side A's goal restarts must match mGoal1, and side B's must match mGoal2.
			Assert.Equal(goals.Count(s => s.mSide == GameSide.A), ResultScene.matchScrore.mGoal1);
			Assert.Equal(goals.Count(s => s.mSide == GameSide.B), ResultScene.matchScrore.mGoal2);
			Assert.Contains(MatchSceneBuilder.Restarts, s => s.mType == BallOutFieldType.HALF_TIME);
			Assert.True(ResultScene.matchScrore.mPass1 + ResultScene.matchScrore.mPass2 > 0);
		}

		/// <summary>Waits for play to resume, then puts the ball at p as last touched by side and lets MatchSceneScript judge.</summary>
		static BallOutFieldStatus Out(Runner r, Vector2 p, GameSide side)
		{
			MatchSceneScript m = MatchSceneScript.Instance;
			// Allows up to 100 half-second runs, 50 s in all, for the previous restart to end. The
			// extra 1.1 s then lets play settle before the ball is moved.
			for (int i = 0; i < 100 && m.mIsBallOutField; i++) r.RunFor(0.5f);
			Assert.False(m.mIsBallOutField);
			r.RunFor(1.1f);
			BallScript ball = m.mGameStats.GetBallScript();
			m.mGameStats.GetPlayer(ball.playerPossesed)?.GetComponent<BasePlayerScript>().LostBall();
			ball.SetBallPosition2(p);
			// The first player of the given side counts as the last to touch the ball, which
			// decides who restarts.
			m.SetLastTouchBall((side == GameSide.A ? m.mGameStats.mLstGoPlayerSideA : m.mGameStats.mLstGoPlayerSideB)[0].GetComponent<BasePlayerScript>());
			// At most ten frames are allowed for the ruling. If none comes, the returned status is
			// the previous one.
			for (int i = 0; i < 10 && !m.mIsBallOutField; i++) Engine.Frame(r.Dt);
			return m.mBallOutFieldStatus;
		}

		[Fact]
		public void BallOverALineOrIntoAGoalGivesItsRestart()
		{
			Runner r = Start();
			// w is the side line, and x lies one unit beyond GoalLineX(8); both signs of x are
			// used.
			float w = MatchSceneBuilder.HalfWidth, x = MatchSceneBuilder.GoalLineX(8) + 1;
			BallOutFieldStatus s = Out(r, new Vector2(5, w + 1), GameSide.A);
			// Last touched by A over the side line, the ball gives B a throw-in and is set back
			// inside.
			Assert.Equal((BallOutFieldType.THROW_IN, GameSide.B), (s.mType, s.mSide));
			Assert.True(s.mBallPos.y < w);
			s = Out(r, new Vector2(x, 8), GameSide.A);
			// When A sends the ball over the +x line, B gets a goal kick. Over the -x line it is a
			// corner for B.
			Assert.Equal((BallOutFieldType.GOAL_KICK, GameSide.B), (s.mType, s.mSide));
			s = Out(r, new Vector2(-x, 8), GameSide.A);
			Assert.Equal((BallOutFieldType.CORNER_KICK, GameSide.B), (s.mType, s.mSide));
			int goals = MatchSceneScript.Instance.mMatchScore.mGoal1;
			// A ball just inside the goal, at GoalLineX(0) + 0.5 and y 0.5, counts as A's goal and
			// raises mGoal1 by one.
			s = Out(r, new Vector2(MatchSceneBuilder.GoalLineX(0) + 0.5f, 0.5f), GameSide.A);
			Assert.Equal((BallOutFieldType.GOAL_CHEERING, GameSide.A), (s.mType, s.mSide));
			Assert.Equal(goals + 1, MatchSceneScript.Instance.mMatchScore.mGoal1);
		}

		[Fact]
		public void PassesFlyAndBounceOnTheirLineAndShotsAreJudgedAtTheOpponentGoal()
		{
			Start().RunFor(1f);
			MatchSceneScript m = MatchSceneScript.Instance;
			BallScript ball = m.mGameStats.GetBallScript();
			ball.LowPass(null, Vector2.zero, new Vector2(10, 0), 1f);
			// A low pass from the origin to (10, 0) in 1 s bounces on along its line to about
			// (14.94, 0). Its curve reaches (10, 0) at 1 s, checked to one decimal.
			Assert.True(Vector2.Distance(new Vector2(14.94f, 0), ball.mPointBounceTo) < 0.05f, "bounces to " + ball.mPointBounceTo);
			Assert.Equal(1f, ball.bezierEquation.GetTimeToGoFromStartToAPoint(new Vector2(10, 0)), 1);
			// without the kick animation, a high pass is high and a pass is low
			PlayerScript ps = m.mGameStats.mLstWrapperPlayerA[3].mPs;
			m.aiTeamA.TeamMakeHighPass(ps, new Vector2(10, 5), false);
			Assert.Equal(MatchNetworkProcessor.BALLFLY_TYPE_PASS_HIGH, ball.mTypePass);
			m.aiTeamA.TeamMakePass(ps, new Vector2(10, 5), false);
			Assert.Equal(MatchNetworkProcessor.BALLFLY_TYPE_PASS_LOW, ball.mTypePass);

			// From x = 10, A's opponent goal is GoalLineX(0) - 10 away.
			Assert.Equal(MatchSceneBuilder.GoalLineX(0) - 10, m.mGameStats.DistanceToOpponentGoal(GameSide.A, new Vector2(10, 0)), 1);
			// A power shot is allowed from (20, 0) at (45, 0). Shots toward -x, from (-10, 0) at
			// (-30, 0) or from (10, 0) at the origin, are not.
			Assert.True(Utils.IsOkForPowerShot(new Vector2(20, 0), new Vector2(45, 0), GameSide.A));
			Assert.False(Utils.IsOkForPowerShot(new Vector2(-10, 0), new Vector2(-30, 0), GameSide.A));
			Assert.False(Utils.IsOkForPowerShot(new Vector2(10, 0), new Vector2(0, 0), GameSide.A));
		}
	}
}
