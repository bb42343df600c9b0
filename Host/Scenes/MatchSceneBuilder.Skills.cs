/*
 * Registers the blank skill effect prefabs and adds Skill_Wall1 to the scene's object pool; after
 * that, SkillWatch runs each frame over every outfield player and keeper. On its first update it
 * applies --skill to the player's side. From then on it keeps per-player state: the current
 * ability, the ball's last target, the animation number and the animator state. It fires the
 * effect of any clip listed in SkillEvents once that clip's event time passes. For a special shot
 * it samples the ball every 0.2 s, logs the path and speeds when the shot reports done, then waits
 * up to 3 s for an outcome.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>Skills: the effect prefabs the abilities and special shots load, the skill clip events, --skill, and a watcher that logs them.</summary>
	public partial class MatchSceneBuilder
	{
		/// <summary>--skill ID: every player of the player's team carries only this skill (ids of ConstantsSkill.cs).</summary>
		public static int SkillId = -1;
		/// <summary>
		/// Effects named here get an AutoDestroy, so they remove themselves after 2 s instead of
		/// staying in the scene.
		/// </summary>
		static readonly string[] OneShotEffects = { "ParticlePurpleCharging", "ParticleRedCharging", "ParticleImpact", "AuraFlare",
			"Skill_SlideWolf", "Skill_Sweep_Slide", "Skill_Multi_kicks", "Skill_Bigfoot" };

		partial void RegisterSkillsPrefabs()
		{
			// Takes every path in Effects except those ending in TrailFinger, plus Skill_Wall1.
			// Each loop pass captures its own path, so each factory builds the effect it was
			// registered for.
			foreach (string path in Effects.Where(p => !p.EndsWith("TrailFinger")).Append("Prefabs/Skills/Skill_Wall1"))
				Resources.Register(path, () => SkillEffect(path));
		}

		partial void BuildSkills(GameObject scripts)
		{
			// Skill_Wall1 must already be registered at this point, because the pool gets whatever
			// Resources.Load returns for that path.
			GameObject.Find("GameObjectPool").GetComponent<GameObjectPool>().objectPrefabs.Add(Resources.Load<GameObject>("Prefabs/Skills/Skill_Wall1"));
			scripts.AddComponent<SkillWatch>();
		}

		/// <summary>The blank effect with what each kind carries: one-shot effects leave by themselves, particles sort on
		/// the Effect layer, trails turn with the ball, the illusion bunch holds its decoy balls, the crack trail drops cracks.</summary>
		static GameObject SkillEffect(string path)
		{
			// Every effect's Particle child gets a MeshRenderer, SortingEffect and
			// ForceZeroPosition. The checks below then add parts by the effect's name, and one
			// effect can match more than one of them.
			GameObject go = Effect(path);
			string name = go.name;
			Transform particle = go.transform.Find("Particle");
			particle.gameObject.AddComponent<MeshRenderer>();
			particle.gameObject.AddComponent<SortingEffect>();
			particle.gameObject.AddComponent<ForceZeroPosition>();
			// mReused is set and the lifetime is 2 s, the same for all eight one-shot names.
			if (OneShotEffects.Contains(name)) Add<AutoDestroy>(go, a => { a.mReused = true; a.mLiveTime = 2f; });
			if (name == "Goal_crack") go.AddComponent<GoalEffect>();
			if (name == "BananaEffect" || name == "BallZigZagEffect") go.AddComponent<AngleUpdater>();
			if (name == "ParticleBeamTail") Obj("Beam", go.transform).AddComponent<MeshRenderer>().gameObject.AddComponent<UVTextureScroller>();
			// Adds three decoy sprites, IllusionBall0 to IllusionBall2; WatchShot counts
			// IllusionBall objects to report the decoys.
			if (name == "IllusionBunch")
				for (int i = 0; i < 3; i++) Sprite("IllusionBall" + i, go.transform).AddComponent<IllusionBall>();
			if (name == "GroundCrackTrail")
			{
				// The crack is built without a parent and given to the trail as the object it
				// drops every 0.8 units. It lives 3 s.
				GameObject crack = Sprite("GroundCrack", null);
				Add<AutoDestroy>(crack, a => a.mLiveTime = 3f);
				MyTrailRenderer t = go.GetComponent<MyTrailRenderer>();
				t.mGoTrail = crack;
				t.mGap = 0.8f;
			}
			return go;
		}
	}

	/// <summary>Stands in for the skill clips' events (SkillCaller.PlaySkill), gives the --skill, and logs each ability
	/// and special shot: who, where, the ball's path, and how it ended.</summary>
	public class SkillWatch : MonoBehaviour
	{
		/// <summary>Clip -> (event time, skill effect) of the skill clips.</summary>
		static readonly Dictionary<string, (float time, string skill)> SkillEvents = new Dictionary<string, (float, string)> { ["Skill_defend"] = (0.1f, "Skill_Wall1") };
		/// <summary>
		/// Animation numbers that count as a fall for outfield players; keepers are checked against
		/// ANIMATION_GK_FALL instead.
		/// </summary>
		static readonly int[] Falls = { PlayerScript.ANIMATION_FALL_DOWN, PlayerScript.ANIMATION_FALL_BACK, PlayerScript.ANIMATION_FALL_STUN, PlayerScript.ANIMATION_BURN_OUT };
		/// <summary>
		/// Per-player state: the ability last logged, where it started, the ball target seen last
		/// frame, the animator state, the time spent in it, and the last animation number. A player
		/// not yet seen reads as the default tuple, with null ability, zero vectors and zero time.
		/// </summary>
		readonly Dictionary<BasePlayerScript, (BaseAbility ab, Vector2 from, Vector2 to, string clip, float t, int anim)> mPlayers = new Dictionary<BasePlayerScript, (BaseAbility, Vector2, Vector2, string, float, int)>();
		/// <summary>
		/// Makes the --skill step run once, on the first update that finds match stats.
		/// </summary>
		bool mStarted;
		BaseSpecialShot mShot, mLastShot;
		string mShooter;
		Vector2 mFrom, mTo;
		readonly List<Vector2> mPath = new List<Vector2>();
		readonly List<float> mSpeeds = new List<float>();
		/// <summary>
		/// mOutcome is -1 while a shot is in flight or not yet summarised. After the summary it
		/// counts the seconds spent waiting for a result.
		/// </summary>
		float mSample, mOutcome = -1;
		int mDecoys;
		bool mHidden;
		BallOutFieldStatus mBof;
		BasePlayerScript mLastTouch;

		static void Log(string s) { UnityEngine.Debug.Log(s); }
		static string P(Vector2 v) { return "(" + v.x.ToString("F1") + ", " + v.y.ToString("F1") + ")"; }

		void Update()
		{
			MatchSceneScript m = MatchSceneScript.Instance;
			if (m == null || m.mGameStats == null) return;
			GameStats gs = m.mGameStats;
			if (!mStarted)
			{
				mStarted = true;
				int id = MatchSceneBuilder.SkillId;
				// Only ids above zero apply, so the default -1 leaves every player's skills as
				// they are.
				if (id > 0)
				{
					// Outfield players and keepers of the player's side each get their skill list
					// replaced by the single id.
					foreach (BasePlayerScript p in gs.mLstWrapperAllPlayer.Select(w => (BasePlayerScript)w.mPs).Concat(gs.mLstWrapperAllGk.Select(w => w.mGs)).Where(p => p.mSide == m.mSideOfPlayer))
					{
						p.GetListSkillId().Clear();
						p.GetListSkillId().Add(id);
					}
					Log("[skill] --skill " + id + ": every player of side " + m.mSideOfPlayer + " carries only skill " + id + " (" + weldarel.DataBaseModel.getInstanse().getSkillModel(id)?.skillName + ")");
				}
			}
			// Outfield players and keepers go through the same Watch, each with their AI's current
			// ability.
			foreach (PlayerWrapper w in gs.mLstWrapperAllPlayer) Watch(gs, w.mPs, w.mAi.mAbility);
			foreach (GkWrapper w in gs.mLstWrapperAllGk) Watch(gs, w.mGs, w.mAi.mAbility);
			WatchShot(m, gs.GetBallScript());
		}

		static string Holder(GameStats gs)
		{
			GameObject h = gs.GetPlayerHasBall();
			return h != null ? "held by " + h.name : "loose at " + P(gs.GetBallScript().GetBallPosition());
		}

		void Watch(GameStats gs, BasePlayerScript p, BaseAbility ab)
		{
			int anim = p.mCurrentAnimation;
			mPlayers.TryGetValue(p, out var s);
			Vector2 pos = p.GetCurrentPosition();
			// A different ability object, even of the same type, counts as a new use. Its start
			// position is stored so the done line can show how far the player moved.
			if (ab != null && ab != s.ab)
			{
				string opp = ab.mGoOpponent == null ? "" : " on " + ab.mGoOpponent.name + " at " + P(ab.mGoOpponent.GetComponent<BasePlayerScript>().GetCurrentPosition());
				Log("[skill] " + ab.GetType().Name + ": " + p.name + " at " + P(pos) + opp + ", ball " + Holder(gs));
				s.ab = ab; s.from = pos;
			}
			else if (ab != null && ab.mDone && s.from != Utils.VECTOR2_NULL)
			{
				Log("[skill] " + ab.GetType().Name + " done: " + p.name + " " + P(s.from) + " -> " + P(pos) + ", ball " + Holder(gs));
				s.from = Utils.VECTOR2_NULL;
			}
			BallScript b = gs.GetBallScript();
			// A knock is logged when the ball is in normal flight, its target differs from last
			// frame, and it starts within 2.5 units of the player. The player must also be the
			// last to touch it, unless the ability is a WallSummonAbility.
			if (ab != null && !ab.mDone && b.onAir && !b.mOnSpecialShot && !b.mOnBounce && b.mPointTo != s.to && Vector2.Distance(b.mPointFrom, pos) < 2.5f
				&& (MatchSceneScript.Instance.mPlayerLastTouchBall == p || ab is WallSummonAbility))
				Log("[skill] " + ab.GetType().Name + ": " + p.name + " knocks the ball from " + P(b.mPointFrom) + " to " + P(b.mPointTo));
			s.to = b.mPointTo;
			// Logs only on the frame the animation number changes into a fall, not for every frame
			// the player lies down.
			if (anim != s.anim && (p is GoalKeeperScript ? anim == GoalKeeperScript.ANIMATION_GK_FALL : Falls.Contains(anim))) Log("[skill] " + p.name + " falls at " + P(pos) + (p.IsHasBall() ? "" : ", ball " + Holder(gs)));
			s.anim = anim;
			Animator an = p.goMesh == null ? null : p.goMesh.GetComponent<Animator>();
			string clip = an == null ? null : an.CurrentState;
			// A new animator state restarts the timer at 0. That frame does not count toward the
			// event time.
			if (clip != s.clip) { s.clip = clip; s.t = 0; }
			else if (clip != null && SkillEvents.TryGetValue(clip, out var e) && s.t <= e.time && (s.t += Time.deltaTime) > e.time)
			{
				p.GetComponentInChildren<SkillCaller>().PlaySkill(e.skill);
				Log("[skill] " + p.name + " plays the effect " + e.skill + " at " + P(pos));
			}
			mPlayers[p] = s;
		}

		void WatchShot(MatchSceneScript m, BallScript b)
		{
			Vector2 pos = b.GetBallPosition();
			// A shot is new when the ball's special shot object differs from the last one seen. A
			// shot that already ended is not picked up again.
			if (b.mSpecialShot != null && b.mSpecialShot != mLastShot)
			{
				mShot = mLastShot = b.mSpecialShot;
				// Takes as kicker the outfield player nearest the ball, adding 100 to the distance
				// of anyone whose mKickType is not 99. So a player with 99 ranks ahead of any
				// other within 100 units.
				PlayerScript kicker = m.mGameStats.mLstWrapperAllPlayer.Select(w => w.mPs).OrderBy(q => (q.mKickType == 99 ? 0 : 100) + Vector2.Distance(q.GetCurrentPosition(), pos)).First();
				mShooter = kicker.name;
				mFrom = pos; mTo = b.mPointTo;
				mPath.Clear(); mSpeeds.Clear(); mPath.Add(pos);
				mSample = 0; mHidden = false; mOutcome = -1; mBof = m.mBallOutFieldStatus; mLastTouch = m.mPlayerLastTouchBall;
				mDecoys = FindObjectsOfType<IllusionBall>().Length;
				string fx = string.Join(", ", FindObjectsOfType<MasterFollower>().Where(f => f.gameObject.activeInHierarchy && Vector2.Distance(f.transform.localPosition, pos) < 6f).Select(f => f.name));
				// Reads the kicker's private mSpecialShootId by reflection to name the skill.
				int id = (int)typeof(PlayerScript).GetField("mSpecialShootId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(kicker);
				Log("[shot] " + mShot.GetType().Name + " (skill " + id + " " + weldarel.DataBaseModel.getInstanse().getSkillModel(id)?.skillName + ") by " + mShooter + " from " + P(mFrom) + " to " + P(mTo)
					+ (fx.Length > 0 ? ", effect " + fx : "") + (mDecoys > 0 ? ", " + mDecoys + " illusion balls fly with it" : ""));
			}
			if (mShot == null) return;
			if (!mShot.mDone)
			{
				// Once the ball sprite is seen disabled in flight, the flag stays set for the rest
				// of the shot.
				mHidden |= !b.GetComponent<SpriteRenderer>().enabled;
				mSample += Time.deltaTime;
				if (mSample >= 0.2f)
				{
					// Speed is the distance since the last sample divided by the time since it.
					// Example: 3 units in 0.2 s gives 15.
					mSpeeds.Add(Vector2.Distance(pos, mPath[mPath.Count - 1]) / mSample);
					mPath.Add(pos); mSample = 0;
				}
				return;
			}
			if (mOutcome < 0)
			{
				mPath.Add(pos);
				Vector2 d = (mTo - mFrom).normalized;
				// The largest perpendicular distance of any sample from the line mFrom to mTo,
				// using a 2D cross product with the unit direction. Example: from (0,0) to (10,0),
				// the point (5,2) gives 2. If mTo equals mFrom the direction is zero, so the
				// result is 0.
				float off = mPath.Max(q => Mathf.Abs((q - mFrom).x * d.y - (q - mFrom).y * d.x));
				var steps = mPath.Select(P).ToList();
				// Consecutive equal points print once. A point that occurs more than once anywhere
				// in the path gets x and its total count.
				Log("[shot] " + mShot.GetType().Name + " path: " + string.Join(" ", steps.Where((q, i) => i == 0 || q != steps[i - 1]).Select(q => q + (steps.Count(x => x == q) > 1 ? " x" + steps.Count(x => x == q) : ""))));
				Log("[shot] " + mShot.GetType().Name + " ends at " + P(pos) + ": farthest " + off.ToString("F1") + " off the straight line, speed "
					+ (mSpeeds.Count > 0 ? mSpeeds.First().ToString("F1") + " -> " + mSpeeds.Last().ToString("F1") + " (max " + mSpeeds.Max().ToString("F1") + ")" : "-")
					+ (mHidden ? ", ball sprite hidden in flight" : ""));
				mOutcome = 0;
			}
			mOutcome += Time.deltaTime;
			BasePlayerScript last = m.mPlayerLastTouchBall;
			GameObject holder = m.mGameStats.GetPlayerHasBall();
			string result = null;
			// Checks in order: a new out-of-field status, then a keeper holding the ball, then a
			// keeper newly last to touch it. If none applies within 3 s after the shot ends, the
			// line reports no goal.
			if (m.mBallOutFieldStatus != mBof && m.mBallOutFieldStatus != null)
				result = m.mBallOutFieldStatus.mType == BallOutFieldType.GOAL_CHEERING ? "GOAL for side " + m.mBallOutFieldStatus.mSide : "out of play: " + m.mBallOutFieldStatus.mType;
			else if (holder != null && holder.tag == Constants.TAG_GOAL_KEEPER) result = "SAVED: caught by " + holder.name;
			else if (last != mLastTouch && last.tag == Constants.TAG_GOAL_KEEPER) result = "SAVED: parried by " + last.name;
			else if (mOutcome > 3f) result = "no goal, ball " + Holder(m.mGameStats);
			if (result == null) return;
			Log("[shot] " + mShot.GetType().Name + " by " + mShooter + ": " + result);
			// Clearing mShot stops the outcome checks until a different special shot appears.
			mShot = null;
		}
	}
}
