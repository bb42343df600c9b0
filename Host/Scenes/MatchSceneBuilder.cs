/*
 * Builds the match scene in code: field markers computed from the slanted goal-line formula, the
 * ball and its shadow, two goals with three net triggers each, a stadium of field sprites, a
 * canvas with HUD and controls, and the script objects that run the match. Build first empties the
 * static Restarts list. MatchWatch, added to SceneScripts, then appends each new restart status it
 * sees on MatchSceneScript.Instance and logs goals and end-of-half panels. Report reads the live
 * score and that list to print a summary. Mode and InputGiven are static and are read only inside
 * Build, so they must be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The match: field markers under Football/Waypoints (an 84 x 28 field centred on the kick-off spot, its goal lines slanted by the view),
	/// ball, goals with their net triggers, camera, HUD and controller on the Canvas, SceneScripts with
	/// MatchSceneScript. Prefabs are in MatchPrefabs.cs.</summary>
	public partial class MatchSceneBuilder : SceneBuilder
	{
		/// <summary>
		/// Half-extents of the field in world units. Slant is how far goal line B moves in, from x
		/// = 42 at y = -14 to x = 39 at y = 14.
		/// </summary>
		public const float HalfLength = 42f, HalfWidth = 14f, HalfGoal = 3f, Slant = 3f;
		/// <summary>
		/// Linear in y, from HalfLength at the bottom side line to HalfLength - Slant at the top.
		/// Examples: y = -14 gives 42, y = 0 gives 42 - 3 * 14 / 28 = 40.5, and y = 14 gives 39.
		/// Side A uses the negated x.
		/// </summary>
		public static float GoalLineX(float y) { return HalfLength - Slant * (y + HalfWidth) / (2 * HalfWidth); }
		/// <summary>--mode: null = TEST when the match is the first scene and no input is given, else REAL_PLAY.</summary>
		public static GameMode? Mode;
		/// <summary>
		/// Together with Time.frameCount, decides between test mode and real play when Mode is
		/// null.
		/// </summary>
		public static bool InputGiven;
		/// <summary>The restarts seen in the last match, by type, in order.</summary>
		public static readonly List<BallOutFieldStatus> Restarts = new List<BallOutFieldStatus>();

		public override string Name { get { return "MatchScene"; } }
		public override float DefaultSeconds { get { return 1500f; } }

		public override void Build()
		{
			// Restarts is static and outlives a match, so it is cleared here to make Report count
			// only this match's restarts.
			Restarts.Clear();
			Camera cam = MainCamera(Constants.CAMERA_DEFAULT);
			cam.gameObject.AddComponent<CameraControler>();

			Transform football = Obj("Football").transform;
			Transform wp = Obj("Waypoints", football).transform;
			float L = HalfLength, W = HalfWidth, G = HalfGoal;
			// The far side line is shorter (the view looks down the field): goal line B runs from x = L at the
			// bottom to L - Slant at the top; everything A is the mirror image.
			Vector2 B(float inside, float y) { return new Vector2(GoalLineX(y) - inside, y); }
			// Mirrors B across x = 0. For example, GoalKickB = B(3, 0) = (40.5 - 3, 0) = (37.5,
			// 0), so GoalKickA = (-37.5, 0).
			Vector2 A(float inside, float y) { Vector2 b = B(inside, y); return new Vector2(-b.x, y); }
			// Each entry becomes a child of Waypoints at its computed position. The Vp markers sit
			// outside the field: 3 beyond each side line and 4 beyond each goal line's bottom
			// corner.
			var marks = new Dictionary<string, Vector2>
			{
				["FieldTopLeft"] = A(0, W), ["FieldTopRight"] = B(0, W), ["FieldBottomLeft"] = A(0, -W), ["FieldBottomRight"] = B(0, -W),
				["GoalA1"] = A(0, G), ["GoalA2"] = A(0, -G), ["GoalB1"] = B(0, G), ["GoalB2"] = B(0, -G),
				["GoalKickA"] = A(3, 0), ["GoalKickB"] = B(3, 0), ["CoverGoalA"] = A(1, 0), ["CoverGoalB"] = B(1, 0),
				["GoalKeeperTopA"] = A(1, G), ["GoalKeeperBottomA"] = A(1, -G), ["GoalKeeperTopB"] = B(1, G), ["GoalKeeperBottomB"] = B(1, -G),
				["KickOff"] = Vector2.zero, ["GoOut"] = new Vector2(0, W + 1),
				["VpTop"] = new Vector2(0, W + 3), ["VpBottom"] = new Vector2(0, -W - 3), ["VpLeft"] = new Vector2(-L - 4, 0), ["VpRight"] = new Vector2(L + 4, 0),
				["BoxTopA"] = A(13, 9), ["BoxBottomA"] = A(13, -9), ["BoxTopB"] = B(13, 9), ["BoxBottomB"] = B(13, -9),
			};
			foreach (var m in marks) Obj(m.Key, wp, m.Value.x, m.Value.y);

			// The shadow is built before the ball because the ball's BallScript is handed a
			// reference to it.
			GameObject shadow = Obj("BallShadow", football);
			shadow.tag = Constants.TAG_BALL_SHADOW;
			shadow.AddComponent<SpriteRenderer>().sprite = UnityEngine.Sprite.Placeholder("ball_shadow");
			shadow.AddComponent<BallShadowScript>();
			Add<CircleCollider2D>(shadow, c => { c.isTrigger = true; c.radius = 0.2f; });
			// Kinematic with zero gravity, so physics never moves the shadow; its trigger collider
			// only reports overlaps.
			Add<Rigidbody2D>(shadow, r => { r.isKinematic = true; r.gravityScale = 0; });
			GameObject ball = Obj("Ball", football);
			ball.tag = Constants.TAG_BALL;
			ball.AddComponent<SpriteRenderer>().sprite = UnityEngine.Sprite.Placeholder("ball");
			Add<BallScript>(ball, b => b.goBallShadow = shadow);
			// The last argument is the sign of x, so goal A sits on the left goal line and goal B
			// on the right.
			Goal(football, GameSide.A, -1);
			Goal(football, GameSide.B, 1);

			GameObject stadium = Obj("Stadium", football);
			GameObject left = Obj("LeftSide", stadium.transform), right = Obj("RightSide", stadium.transform);
			// Each half gets two SpriteRenderer children, Field0 and Field1, both at the centre of
			// that half (x = -21 or 21). FieldBySeason receives the two side parents.
			for (int i = 0; i < 2; i++)
			{
				Obj("Field" + i, left.transform, -L / 2, 0).AddComponent<SpriteRenderer>();
				Obj("Field" + i, right.transform, L / 2, 0).AddComponent<SpriteRenderer>();
			}
			Add<FieldBySeason>(stadium, f => { f.mGoLeftSide = left; f.mGoRightSide = right; });

			GameObject test = Obj("TestWaypoints");
			// Test markers: Point1 at (30, 4) and Point2 on goal line B at y = 1, where
			// GoalLineX(1) = 42 - 3 * 15 / 28 ≈ 40.39.
			Obj("Point1", test.transform, L - 12, 4);
			Obj("Point2", test.transform, GoalLineX(1), 1);
			test.AddComponent<TestAbc>();
			Obj("Environments");

			BuildCanvas();

			GameObject pool = Obj("GameObjectPool");
			// Each path in PoolPaths is loaded with Resources.Load and appended in order to the
			// pool's prefab list.
			Add<GameObjectPool>(pool, p => p.objectPrefabs.AddRange(PoolPaths.Select(path => Resources.Load<GameObject>(path))));

			GameObject scripts = Obj("SceneScripts");
			Add<WeatherMatchScript>(scripts, w => { w.mGoField = stadium; w.mWeather = Weather.FINE; });
			// An explicit Mode wins. Otherwise MODE_TEST is chosen only when no frame has run yet
			// (frameCount 0, so the match is the first scene) and no input was given; in every
			// other case the mode is MODE_REAL_PLAY.
			Add<MatchSceneScript>(scripts, s => s.mGameMode = Mode ?? (Time.frameCount == 0 && !InputGiven ? GameMode.MODE_TEST : GameMode.MODE_REAL_PLAY));
			scripts.AddComponent<MatchWatch>();
			// Each of these builders adds to the same SceneScripts object, after MatchSceneScript
			// is already on it.
			BuildControls(scripts); BuildSkills(scripts); BuildWeather(scripts); BuildTutorial(scripts); BuildOnline(scripts);
		}

		/// <summary>A goal on goal line s (-1 A, +1 B): three triggers behind the line, inside the net (top side, back, bottom side).</summary>
		static void Goal(Transform football, GameSide side, float s)
		{
			// depth is how far the net reaches behind the goal line.
			float depth = 1.5f, G = HalfGoal;
			// The goal root sits on its goal line at y = 0, at x = ±40.5.
			GameObject goal = Obj("Goal" + side, football, s * GoalLineX(0), 0);
			// Local x of ±0.75, so the point is halfway into the net on that side.
			GameObject blow = Obj("PointBlowUp", goal.transform, s * depth / 2, 0);
			Add<GoalScript>(goal, g => { g.mSide = side; g.mPointBlowUp = blow; });
			// Each trigger's x follows GoalLineX at the trigger's own height, so the net keeps the
			// slant of the goal line.
			void Part(string name, GoalColliderPart part, float y, float back, float w, float h)
			{
				// Created at a world position under football, then reparented with
				// worldPositionStays = true, so the computed world x survives the goal root's
				// offset.
				GameObject go = Obj(name, football, s * (GoalLineX(y) + back), y);
				go.transform.SetParent(goal.transform, true);
				Add<BoxCollider2D>(go, c => { c.isTrigger = true; c.size = new Vector2(w, h); });
				Add<GoalTriggerScript>(go, t => { t.mSide = side; t.mGoalPart = part; });
			}
			// Side net at y = 3, 0.95 behind the line. For goal B: GoalLineX(3) ≈ 40.18, so x ≈
			// 41.13, with a 1.5 x 0.3 box.
			Part("TopPart", GoalColliderPart.TopPart, G, depth / 2 + 0.2f, depth, 0.3f);
			// Back of the net, 1.5 behind the line at y = 0 (x = 42 for goal B), 0.3 wide and 6
			// tall to span the goal mouth.
			Part("MidPart", GoalColliderPart.MidPart, 0, depth, 0.3f, G * 2);
			// Mirror of TopPart at y = -3. For goal B: GoalLineX(-3) ≈ 40.82, so x ≈ 41.77.
			Part("BottomPart", GoalColliderPart.BottomPart, -G, depth / 2 + 0.2f, depth, 0.3f);
		}

		static void BuildCanvas()
		{
			// The canvas is sized 1280 x 720, so the offsets below are measured from its centre:
			// ±640 horizontally and ±360 vertically.
			Canvas canvas = Canvas();
			((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);
			Transform ct = canvas.transform;
			canvas.gameObject.AddComponent<CanvasScript>();
			Image dark = Img("PanelDarkShot", ct);
			// The dark panel starts fully transparent (alpha 0).
			dark.color = new Color(0, 0, 0, 0);

			// The HUD sits near the top edge; the time text is 30 below the score and the team
			// names are 200 to either side.
			GameObject hud = UI("Hud", ct, 0, 330);
			Add<HudDisplay>(hud, h =>
			{
				h.goLblScore = Txt("TxtScore", hud.transform, "0 - 0").gameObject;
				h.goLblTime = Txt("TxtTime", hud.transform, "00:00", 0, -30).gameObject;
				h.goLblTeam1 = Txt("TxtTeam1", hud.transform, "", -200).gameObject;
				h.goLblTeam2 = Txt("TxtTeam2", hud.transform, "", 200).gameObject;
			});

			GameObject gc = UI("GameController", ct);
			GameController c = gc.AddComponent<GameController>();
			GameObject pad = UI("KnobController", gc.transform, -450, -200);
			pad.AddComponent<Image>();
			GameObject knob = UI("Knob", pad.transform);
			knob.AddComponent<Image>();
			knob.AddComponent<KnobController>();
			GameObject gauge = UI("GaugeSwipe", gc.transform, 0, -250);
			Image fg = Img("Foreground", gauge.transform);
			Add<GaugeSwipe>(gauge, g => { g.goMaster = gauge; g.goGaugeForeground = fg.gameObject; });
			GameObject debug = UI("PanelDebug", gc.transform);
			// The controller's references are assigned after all the children exist.
			c.mGoKnob = knob;
			c.tmpPad = pad;
			c.mGoGaugeSwipe = gauge;
			c.mPanelDebug = debug;
			c.mTxtDebug = Txt("TxtDebug", debug.transform).gameObject;
			c.mTxtFps = Txt("TxtFps", gc.transform, "", 600, 330).gameObject;
			// The whistle image starts at y = 500, the same height as PointHideWhistle and above
			// the 360 top edge. PointShowWhistle at y = 200 is on screen.
			c.mPointShowWhistle = UI("PointShowWhistle", gc.transform, 0, 200);
			c.mPointHideWhistle = UI("PointHideWhistle", gc.transform, 0, 500);
			c.mGoWhistle = Img("Whistle", gc.transform, "whistle", 0, 500).gameObject;
			// Click handlers are named by string on GameController, with no argument.
			Btn("ButtonPause", gc.transform, c, "ButtonPauseClick", null, 600, 300);
			// The Text child of each action button is kept on the controller, apart from the
			// button itself.
			c.mGoTxtPassSwitch = Txt("Text", Btn("ButtonPassSwitch", gc.transform, c, "ButtonPassSwitchClick", null, 450, -250).transform, "Pass").gameObject;
			c.mGoTxtShootSlide = Txt("Text", Btn("ButtonShootSlide", gc.transform, c, "ButtonShootSlideClick", null, 560, -150).transform, "Shoot").gameObject;
			Btn("ButtonSkill", gc.transform, c, "ButtonSkillClick", null, 560, -300);
			Btn("ButtonBanzai", gc.transform, c, "ButtonBanzaiClick", null, 340, -300);
			Img("PanelWeather", gc.transform);
		}

		public override void Report(TextWriter w)
		{
			// Prints nothing when there is no match script or no score yet.
			MatchSceneScript m = MatchSceneScript.Instance;
			MatchScore s = m == null ? null : m.mMatchScore;
			if (s == null) return;
			float pos = s.mPossesion1 + s.mPossesion2;
			// Team A's share is truncated to an int, and team B is printed as 100 - p1, so the two
			// always add to 100. For example, possession 2 and 1 gives 66% and 34%. With no
			// possession at all, the row prints "-".
			int p1 = pos > 0 ? (int)(s.mPossesion1 * 100 / pos) : 0;
			// The phase is "full time" when the current restart status is END_MATCH. Otherwise it
			// comes from mFirstHalf.
			w.WriteLine("match (" + m.mGameMode + "): " + s.mTeamName1 + " " + s.mGoal1 + " - " + s.mGoal2 + " " + s.mTeamName2
				+ (m.mBallOutFieldStatus != null && m.mBallOutFieldStatus.mType == BallOutFieldType.END_MATCH ? ", full time" : m.mFirstHalf ? ", first half" : ", second half")
				+ ", clock " + m.mMatchCountTime.ToString("F0") + " s");
			w.WriteLine("             " + "team A".PadRight(10) + "team B");
			w.WriteLine("goals        " + s.mGoal1.ToString().PadRight(10) + s.mGoal2);
			w.WriteLine("shots        " + s.mShot1.ToString().PadRight(10) + s.mShot2);
			w.WriteLine("passes       " + s.mPass1.ToString().PadRight(10) + s.mPass2);
			w.WriteLine("possession   " + (pos > 0 ? (p1 + "%").PadRight(10) + (100 - p1) + "%" : "-"));
			// Only these five types are listed. Each count is the number of entries in Restarts
			// with that type, so other types never show.
			w.WriteLine("restarts: " + string.Join(", ", new[] { BallOutFieldType.KICK_OFF, BallOutFieldType.THROW_IN, BallOutFieldType.CORNER_KICK, BallOutFieldType.GOAL_KICK, BallOutFieldType.GOAL_CHEERING }
				.Select(t => t + " " + Restarts.Count(r => r.mType == t))));
			ReportControls(w);
		}
	}

	/// <summary>Watches MatchSceneScript for each new restart, prints the goals and the end-of-half panel as they come.</summary>
	public class MatchWatch : MonoBehaviour
	{
		/// <summary>
		/// The last restart status seen, compared with == against the current one to detect a new
		/// restart.
		/// </summary>
		BallOutFieldStatus mLast;
		/// <summary>
		/// The panel already logged, so each PanelEndRound instance is logged once.
		/// </summary>
		PanelEndRound mPanel;

		void Update()
		{
			MatchSceneScript m = MatchSceneScript.Instance;
			// Searched every frame, whether or not a match script exists.
			PanelEndRound panel = FindObjectOfType<PanelEndRound>();
			if (panel != null && panel != mPanel)
			{
				mPanel = panel;
				string T(GameObject go) { return go.GetComponent<Text>().text; }
				UnityEngine.Debug.Log((panel.mFirstHalf ? "Half time" : "Full time") + " panel: " + T(panel.mGoTxtTeam1) + " " + T(panel.mGoTxtGoal1) + " - " + T(panel.mGoTxtGoal2) + " " + T(panel.mGoTxtTeam2)
					+ ", shots " + T(panel.mGoTxtShot1) + "/" + T(panel.mGoTxtShot2) + ", passes " + T(panel.mGoTxtPass1) + "/" + T(panel.mGoTxtPass2)
					+ ", possession " + T(panel.mGoTxtPossesion1) + "/" + T(panel.mGoTxtPossesion2));
			}
			// A status replaced more than once between two frames is recorded only as the last
			// value.
			if (m == null || m.mBallOutFieldStatus == null || m.mBallOutFieldStatus == mLast) return;
			mLast = m.mBallOutFieldStatus;
			// Appended in the order seen, which gives Report its counts.
			MatchSceneBuilder.Restarts.Add(mLast);
			if (mLast.mType == BallOutFieldType.GOAL_CHEERING)
				UnityEngine.Debug.Log("GOAL for side " + mLast.mSide + ": " + m.mMatchScore.mGoal1 + " - " + m.mMatchScore.mGoal2 + " (HUD clock " + m.mMatchCountTime.ToString("F0") + " s of play)");
		}
	}
}
