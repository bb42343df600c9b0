using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Special shots and abilities on the Host's MatchScene (AI against AI), set up once play has started.</summary>
	public class SkillsTests
	{
		static Runner mRunner;

		static GameStats Match(int skillId = -1)
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			MatchSceneBuilder.Mode = GameMode.MODE_TEST;
			MatchSceneBuilder.SkillId = skillId;
			try
			{
				mRunner = new Runner(new StringWriter()) { Seed = 5 };
				mRunner.Start("MatchScene");
				mRunner.RunFor(1f);
				for (int i = 0; i < 40 && MatchSceneScript.Instance.mIsBallOutField; i++) mRunner.RunFor(0.5f);
				mRunner.RunFor(1f);
			}
			finally { MatchSceneBuilder.Mode = null; MatchSceneBuilder.SkillId = -1; }
			return MatchSceneScript.Instance.mGameStats;
		}

		static void Run(float seconds, Func<bool> stop = null) { mRunner.RunFor(seconds, stop); }

		/// <summary>Puts the loose ball and the camera at (x, y), so that the players there are on screen (off screen the AI steps 5 times a second).</summary>
		static void Look(GameStats gs, float x, float y)
		{
			gs.GetPlayerHasBall()?.GetComponent<BasePlayerScript>().LostBall();
			gs.GetBallScript().SetBallPosition2(new Vector2(x, y));
			Camera.main.transform.position = new Vector3(x, y, Camera.main.transform.position.z);
			Run(0.15f);
		}

		static PlayerScript Player(GameStats gs, GameSide side, int i, float x, float y, bool ball = false)
		{
			PlayerScript ps = (side == GameSide.A ? gs.mLstWrapperPlayerA : gs.mLstWrapperPlayerB)[i].mPs;
			ps.SetPlayerPosition(new Vector2(x, y));
			if (side == GameSide.A) ps.FaceRight(); else ps.FaceLeft();
			ps.mIsOutView = false;
			if (ball) { ps.PossesBall(); gs.GetBallScript().SetBallPosition2(ps.GetCurrentPosition() + ps.GetLocalPointKeepBall()); }
			return ps;
		}

		/// <summary>Fires skill id from (15, 0) at goal B and returns the ball's path until the shot is done or near the goal.</summary>
		static List<Vector2> Shoot(int id, out BallScript ball)
		{
			GameStats gs = Match();
			ball = gs.GetBallScript();
			Look(gs, 15, 0);
			gs.GetPlayerHasBall()?.GetComponent<BasePlayerScript>().LostBall();
			foreach (PlayerWrapper w in gs.mLstWrapperAllPlayer.Where(w => Mathf.Abs(w.mPs.GetCurrentPosition().y) < 6))
				w.mPs.SetPlayerPosition(new Vector2(w.mPs.GetCurrentPosition().x, w.mPs.GetCurrentPosition().y < 0 ? -12 : 12));
			ball.SetBallPosition2(new Vector2(15, 0));
			ball.PerformSpecialShot(new Vector2(45, 0), id);
			var path = new List<Vector2> { ball.GetBallPosition() };
			for (int i = 0; i < 200 && !ball.mSpecialShot.mDone && ball.GetBallPosition().x < 36; i++)
			{
				Engine.Frame(mRunner.Dt);
				path.Add(ball.GetBallPosition());
			}
			return path;
		}

		[Fact]
		public void SpecialShotsFlyTheirOwnPaths()
		{
			// banana: one curve to the side, the ball hidden under its effect
			List<Vector2> p = Shoot(Skill.SHOOT_BANANA, out BallScript ball);
			Assert.IsType<BananaShot>(ball.mSpecialShot);
			Assert.True(p.Max(q => Mathf.Abs(q.y)) > 0.5f && (p.All(q => q.y > -0.3f) || p.All(q => q.y < 0.3f)));
			Assert.False(ball.GetComponent<SpriteRenderer>().enabled);
			// zig-zag: swings to both sides of the line
			p = Shoot(Skill.SHOOT_ZIG_ZAG, out ball);
			Assert.IsType<ZigZagShot>(ball.mSpecialShot);
			Assert.True(p.Max(q => q.y) > 0.4f && p.Min(q => q.y) < -0.4f);
			Assert.IsType<GkFlyAbility>(MatchSceneScript.Instance.mGameStats.mWrapperGkB.mAi.mAbility);
			Assert.Null(MatchSceneScript.Instance.mGameStats.mWrapperGkA.mAi.mAbility);
			// poison: straight on, faster and faster
			p = Shoot(Skill.SHOOT_POISON, out ball);
			Assert.IsType<AcceleratorShot>(ball.mSpecialShot);
			Assert.True((p[p.Count - 1] - p[p.Count - 2]).magnitude > 3 * (p[2] - p[1]).magnitude);
			// its effect, stopped with the shot and then reset as a new shot does, stays on
			Run(3f, () => ball.mSpecialShot.mDone);
			ShootEffectController fx = UnityEngine.Object.FindObjectsOfType<ShootEffectController>().First(e => e.name == "ParticlePoison");
			fx.Reset();
			Run(4.5f);
			Assert.True(fx.gameObject.activeSelf);
			// illusion: decoy balls jitter round the hidden ball
			p = Shoot(Skill.SHOOT_ILLUSION, out ball);
			IllusionBall[] decoys = UnityEngine.Object.FindObjectsOfType<IllusionBall>();
			Assert.Equal(3, decoys.Length);
			Assert.Contains(decoys, d => d.transform.localPosition != Vector3.zero);
			Assert.False(ball.GetComponent<SpriteRenderer>().enabled);
			// air rip: rises 2.6 above its line and hangs there before it dives
			p = Shoot(Skill.SHOOT_AIR_RIP, out ball);
			Vector2 top = p.OrderByDescending(q => q.y).First();
			Assert.True(top.y > 2f && p.Count(q => q == top) > 30);
		}

		[Fact]
		public void DribbleAbilitiesCarryTheBallPastTheDefender()
		{
			GameStats gs = Match();
			Look(gs, 0, 0);
			PlayerScript att = Player(gs, GameSide.A, 4, 0, 0, true), def = Player(gs, GameSide.B, 4, 1.2f, 0.3f);
			Engine.Frame(mRunner.Dt);
			att.mAi.PerformDashDribbleAbility(def.gameObject);
			Run(0.2f);
			Assert.Contains(def.mCurrentAnimation, new[] { PlayerScript.ANIMATION_FALL_BACK, PlayerScript.ANIMATION_FALL_DOWN });
			Run(0.8f);
			Assert.True(att.GetCurrentPosition().x > 5 && att.IsHasBall());

			Look(gs, -10, 5);
			att = Player(gs, GameSide.A, 5, -10, 5, true);
			Engine.Frame(mRunner.Dt);
			att.mAi.PerformBlinkDribbleAbility();
			Run(0.8f);
			Assert.Equal(-6f, att.GetCurrentPosition().x, 1);
			Assert.True(Vector2.Distance(gs.GetBallScript().GetBallPosition(), att.GetCurrentPosition()) < 1f);

			// a defender who comes near late in the run still sees the whole blink
			Look(gs, -25, 10);
			att = Player(gs, GameSide.A, 6, -35, 10, true);
			foreach (PlayerWrapper w in gs.mLstWrapperPlayerB) w.mPs.SetPlayerPosition(new Vector2(38, -10));
			Engine.Frame(mRunner.Dt);
			att.mAi.PerformBlinkDribbleAbility(gs.mLstWrapperPlayerB[4].mGoPlayer);
			Run(3.3f);
			float x = att.GetCurrentPosition().x;
			Player(gs, GameSide.B, 4, x + 4f, att.GetCurrentPosition().y).mAi.mAiStyle = AiStyle.STAY_STILL_ALWAYS;
			Run(1.5f);
			Assert.True(att.GetCurrentPosition().x > x + 4f, "from " + x + " to " + att.GetCurrentPosition().x);

			// a dash that meets a defender getting up from a slide is cancelled: the dasher falls, and both play on
			Look(gs, 10, -5);
			def = Player(gs, GameSide.B, 3, 11.2f, -3);
			def.mAi.PerformNormalSlideAbility(-Mathf.PI / 2);
			Run(1.2f);
			att = Player(gs, GameSide.A, 3, def.GetCurrentPosition().x - 1f, def.GetCurrentPosition().y, true);
			Engine.Frame(mRunner.Dt);
			att.mAi.PerformDashDribbleAbility(def.gameObject);
			Run(0.2f);
			Assert.Equal(PlayerScript.ANIMATION_FALL_BACK, att.mCurrentAnimation);
			Run(1.5f);
			Assert.False(att.IsOnActionAnimation() || def.IsOnActionAnimation(), att.mCurrentAnimation + " " + def.mCurrentAnimation);
		}

		[Fact]
		public void SuperSlideStunsTheBallCarrierAndTakesTheBall()
		{
			GameStats gs = Match();
			Look(gs, 5, 2);
			PlayerScript att = Player(gs, GameSide.B, 3, 5, 2, true), tackler = Player(gs, GameSide.A, 3, 3, 2);
			Engine.Frame(mRunner.Dt);
			tackler.mAi.PerformSuperSlideAbility(att.gameObject, Skill.SLIDE_BIG_FOOT);
			Run(1f, () => att.mAi.mAbility is FallStunAbility);
			Assert.IsType<FallStunAbility>(att.mAi.mAbility);
			Assert.False(att.IsHasBall());
			Assert.NotNull(GameObject.Find("Football/Skill_Bigfoot"));
			float x = att.GetCurrentPosition().x;
			Run(0.1f);
			Assert.True(gs.GetBallScript().mPointTo.x > x + 1f);
			Run(1f);
			Assert.True(att.GetCurrentPosition().x > x + 1.5f);
			// ended early while the stars show, the ability takes them away
			Func<int> stars = () => Engine.SceneObjects().Count(g => g.name == "Stuna(Clone)");
			int n = stars();
			Assert.True(n > 0);
			att.mAi.mAbility.ForceDone();
			Engine.Frame(mRunner.Dt);
			Assert.Equal(n - 1, stars());
		}

		[Fact]
		public void KeeperWallSendsTheShotBackAndKeeperDashTakesTheBall()
		{
			GameStats gs = Match();
			GoalKeeperScript gk = gs.mWrapperGkB.mGs;
			BallScript ball = gs.GetBallScript();
			Look(gs, 34, 0.5f);
			gs.mWrapperGkB.mAi.WallSummon();
			ball.ShootLow(null, new Vector2(30, 0.5f), new Vector2(45, 0.5f), 1f);
			Run(0.8f);
			Assert.True(ball.mPointTo.x < gk.GetCurrentPosition().x - 15);
			Assert.Equal("Skill_Wall1", gk.GetComponentInChildren<SkillCaller>().mEffect.name);

			Run(2f);
			Look(gs, gk.GetCurrentPosition().x - 2, 0);
			PlayerScript att = Player(gs, GameSide.A, 6, gk.GetCurrentPosition().x - 2, 0, true);
			Engine.Frame(mRunner.Dt);
			gs.mWrapperGkB.mAi.DashToOpponent(att.gameObject);
			Run(0.4f);
			Assert.False(att.IsHasBall());
			Assert.True(ball.mPointTo.x < att.GetCurrentPosition().x - 2);
		}
	}
}
