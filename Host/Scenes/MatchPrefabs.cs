using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The prefabs the match loads: players, keepers, the end-of-half panel and the effect objects, with blank art.</summary>
	public partial class MatchSceneBuilder
	{
		/// <summary>Prefabs the scene's GameObjectPool lists (fetched by name without a Resources fallback).</summary>
		static readonly string[] PoolPaths = { "Prefabs/MatchScene/TrailFinger" };
		static readonly string[] Effects =
		{
			"Prefabs/ShotEffect/ParticleDark", "Prefabs/ShotEffect/ParticleRazorDisk", "Prefabs/ShotEffect/ParticleBlackHole", "Prefabs/ShotEffect/ParticleBeamTail",
			"Prefabs/ShotEffect/ParticleLightningBall", "Prefabs/ShotEffect/ParticleRainbow", "Prefabs/ShotEffect/ParticleDirtBlast", "Prefabs/ShotEffect/ParticleDoubleFire",
			"Prefabs/ShotEffect/ParticleElectricityTail", "Prefabs/ShotEffect/ParticleSlash", "Prefabs/ShotEffect/ParticleRingSphere", "Prefabs/ShotEffect/ParticleThorn",
			"Prefabs/ShotEffect/ParticleHypnotize", "Prefabs/ShotEffect/ParticleSpaceThruster", "Prefabs/ShotEffect/ParticleLeavesStorm", "Prefabs/ShotEffect/ParticleStars",
			"Prefabs/ShotEffect/ParticleFireShot", "Prefabs/ShotEffect/ParticleIce", "Prefabs/ShotEffect/ParticleLightRaise", "Prefabs/ShotEffect/ParticleLightning",
			"Prefabs/ShotEffect/ParticlePoison", "Prefabs/ShotEffect/ParticlePurpleCharging", "Prefabs/ShotEffect/ParticlePurpleGlow", "Prefabs/ShotEffect/BananaEffect",
			"Prefabs/ShotEffect/ParticleBallFatUp", "Prefabs/ShotEffect/IllusionBunch", "Prefabs/ShotEffect/ParticleRedCharging", "Prefabs/ShotEffect/ParticleImpact",
			"Prefabs/ShotEffect/GroundCrackTrail", "Prefabs/ShotEffect/BallZigZagEffect",
			"Prefabs/Effect/Fire", "Prefabs/Effect/Ice", "Prefabs/Effect/Posion", "Prefabs/Effect/Thunder",
			"Prefabs/Skills/Dri_wolf/Skill_SlideWolf", "Prefabs/Skills/Skill_bigfeet/Slideup/Skill_Sweep_Slide",
			"Prefabs/Skills/Skill_bigfeet/Voanhcuoc/Skill_Multi_kicks", "Prefabs/Skills/Skill_bigfeet/bigfoot/Skill_Bigfoot",
			"Images/SkillAura/AuraFlare", "Images/MatchScene/GoalBlowUp/Goal_crack", "Models/Stunned/Stuna", "Prefabs/MatchScene/TrailFinger",
		};

		public override void RegisterPrefabs()
		{
			Resources.Register("Prefabs/MatchScene/Player", Player);
			Resources.Register("Prefabs/MatchScene/GoalKeeper", GoalKeeper);
			Resources.Register("Prefabs/MatchScene/PanelEndRound", PanelEndRound);
			Resources.Register("Models/kits_clothes/mapping_styles", () => new SpriteSheet("goal_keeper_1", "goal_keeper_2", "goal_keeper_5", "goal_keeper_6",
				"goal_keeper_10", "goal_keeper_12", "goal_keeper_19", "goal_keeper_19a", "goal_keeper_20", "goal_keeper_21"));
			foreach (string f in new[] { "field_sun", "field_fog", "field_rain", "field_snow", "field_wind" })
				Resources.Register("Images/MatchScene/" + f, () => new SpriteSheet(f + "_0", f + "_1"));
			foreach (string path in Effects) Resources.Register(path, () => Effect(path));
			RegisterControlsPrefabs(); RegisterSkillsPrefabs(); RegisterWeatherPrefabs(); RegisterTutorialPrefabs();
		}

		// Each part of the match that another file adds: its prefabs and its scene objects.
		partial void RegisterControlsPrefabs();
		partial void RegisterSkillsPrefabs();
		partial void RegisterWeatherPrefabs();
		partial void RegisterTutorialPrefabs();
		partial void BuildControls(GameObject scripts);
		partial void BuildSkills(GameObject scripts);
		partial void BuildWeather(GameObject scripts);
		partial void BuildTutorial(GameObject scripts);
		partial void BuildOnline(GameObject scripts);

		static GameObject Sprite(string name, Transform parent, float x = 0, float y = 0, string tag = null)
		{
			GameObject go = Obj(name, parent, x, y);
			go.AddComponent<SpriteRenderer>().sprite = UnityEngine.Sprite.Placeholder(name);
			if (tag != null) go.tag = tag;
			return go;
		}

		/// <summary>The parts both kinds of player have: body with its Animator, guide points, hand, skill caller.</summary>
		static GameObject Body(string name, string tag, out GameObject hand, out GameObject guide)
		{
			GameObject go = Obj(name);
			go.tag = tag;
			GameObject mesh = Sprite("Mesh", go.transform, 0, 0.65f);
			mesh.AddComponent<Animator>();
			mesh.AddComponent<MatchClips>();
			if (tag == Constants.TAG_FIELD_PLAYER) mesh.AddComponent<MeshPlayerScript>().goPlayer = go;
			else mesh.AddComponent<MeshGoalKeeperScript>().goGk = go;
			guide = Obj("PointGuide", go.transform);
			hand = Obj("HandKeepBall", go.transform, 0.25f, 0.9f);
			GameObject skill = Obj("SkillCaller", go.transform);
			Add<SkillCaller>(skill, s => s.mAnimator = skill.AddComponent<Animator>());
			Sprite("Shadow", go.transform, 0, 0, Constants.TAG_PLAYER_SHADOW);
			return go;
		}

		static GameObject Player()
		{
			GameObject go = Body("Player", Constants.TAG_FIELD_PLAYER, out GameObject hand, out GameObject guide);
			Add<CircleCollider2D>(go.transform.Find("Shadow").gameObject, c => { c.isTrigger = true; c.radius = 0.3f; });
			Transform g = guide.transform;
			Obj("PointKeepBall", g, 0.35f, 0);
			Obj("PointHighStop", g, 0.3f, 1.5f);
			Obj("PointChestStop", g, 0.3f, 0.9f);
			Obj("PointHeader", g, 0.2f, 1.4f);
			Obj("PointBicycle", g, 0.1f, 1.2f);
			Obj("PointSlide", g, 0.8f, 0.1f);
			Obj("PointTrail", g, -0.3f, 0);
			GameObject sweat = Obj("Sweat", go.transform, 0, 1.3f);
			sweat.AddComponent<ParticleSystem>();
			GameObject stamina = Sprite("Stamina", go.transform, 0, 1.6f);
			GameObject fgr = Sprite("StaminaFgr", stamina.transform);
			PlayerScript ps = go.AddComponent<PlayerScript>();
			ps.goMesh = go.transform.Find("Mesh").gameObject;
			ps.goGuidePoint = guide;
			ps.mGoHandKeepBall = hand;
			ps.mParticleSweat = sweat;
			ps.mGoStamina = stamina;
			ps.mTransformStaminaFgr = fgr.transform;
			ps.mGoMarkFocus = Sprite("MarkFocus", go.transform);
			ps.mGoMarkAttention = Sprite("MarkAttention", go.transform, 0, 1.8f);
			ps.mGoDirection = Sprite("Direction", go.transform);
			go.AddComponent<FieldPlayerAI>().mPs = ps;
			go.AddComponent<PlayerControllerScript>().mPs = ps;
			return go;
		}

		static GameObject GoalKeeper()
		{
			GameObject go = Body("GoalKeeper", Constants.TAG_GOAL_KEEPER, out GameObject hand, out GameObject guide);
			Obj("PointKeepBallByFoot", guide.transform, 0.3f, 0);
			Transform mesh = go.transform.Find("Mesh");
			Sprite("Body", mesh, 0, 0, Constants.TAG_GK_BODY);
			Sprite("LeftShoulder", mesh, -0.2f, 0.3f, Constants.TAG_GK_LEFT_SHOULDER);
			Sprite("RightShoulder", mesh, 0.2f, 0.3f, Constants.TAG_GK_RIGHT_SHOULDER);
			Sprite("FlyUp", mesh, 0, 0, Constants.TAG_GK_FLY_UP).SetActive(false);
			Sprite("FlyDown", mesh, 0, 0, Constants.TAG_GK_FLY_DOWN).SetActive(false);
			GoalKeeperScript gs = go.AddComponent<GoalKeeperScript>();
			gs.goMesh = mesh.gameObject;
			gs.goGuidePoint = guide;
			gs.mGoHandKeepBall = hand;
			gs.mGoMarkFocus = Sprite("MarkFocus", go.transform);
			gs.mGoMarkAttention = Sprite("MarkAttention", go.transform, 0, 1.8f);
			gs.mGoDirection = Sprite("Direction", go.transform);
			go.AddComponent<GoalKeeperAI>();
			go.AddComponent<GoalKeeperControllerScript>().mGs = gs;
			return go;
		}

		static GameObject PanelEndRound()
		{
			GameObject go = UI("PanelEndRound");
			Img("Background", go.transform);
			PanelEndRound p = go.AddComponent<PanelEndRound>();
			p.mGoImgTitle = Img("ImgTitle", go.transform, null, 0, 250).gameObject;
			GameObject Row(string name, float y, int team) { return Txt("Txt" + name + team, go.transform, "", team == 1 ? -150 : 150, y).gameObject; }
			p.mGoTxtTeam1 = Row("Team", 170, 1); p.mGoTxtTeam2 = Row("Team", 170, 2);
			p.mGoTxtGoal1 = Row("Goal", 100, 1); p.mGoTxtGoal2 = Row("Goal", 100, 2);
			p.mGoTxtPossesion1 = Row("Possesion", 40, 1); p.mGoTxtPossesion2 = Row("Possesion", 40, 2);
			p.mGoTxtShot1 = Row("Shot", -20, 1); p.mGoTxtShot2 = Row("Shot", -20, 2);
			p.mGoTxtPass1 = Row("Pass", -80, 1); p.mGoTxtPass2 = Row("Pass", -80, 2);
			Txt("Text", Btn("ButtonClose", go.transform, p, "BtnCloseClick", null, 0, -200).transform);
			return go;
		}

		/// <summary>An effect object: a particle and a sprite that follow their master and are pooled when done.</summary>
		static GameObject Effect(string path)
		{
			GameObject go = Sprite(path.Substring(path.LastIndexOf('/') + 1), null);
			GameObject particle = Obj("Particle", go.transform);
			particle.AddComponent<ParticleSystem>();
			GameObject flip = Sprite("Sprite", go.transform);
			go.AddComponent<MasterFollower>();
			Add<ShootEffectController>(go, c =>
			{
				c.mLstParticle = new System.Collections.Generic.List<GameObject> { particle };
				c.mLstParticleDestroy = new System.Collections.Generic.List<GameObject>();
				c.mLstSprite = new System.Collections.Generic.List<GameObject> { flip };
				c.mGoDirectionFlip = flip;
			});
			go.AddComponent<SelfDestroyScript>();
			go.AddComponent<MyTrailRenderer>();
			if (path.EndsWith("TrailFinger")) go.AddComponent<TrailFinger>();
			return go;
		}
	}
}

namespace Host.Scenes
{
	/// <summary>What the players' animation clips hold for the scripts: each action clip's length and its events
	/// (the Mesh*Script handlers), sent to the mesh when the Animator's clip reaches them. Loops have no events.</summary>
	public class MatchClips : MonoBehaviour
	{
		static readonly System.Collections.Generic.Dictionary<string, (float time, string fn)[]> Clips = new System.Collections.Generic.Dictionary<string, (float, string)[]>
		{
			["Pass"] = new[] { (0.2f, "KickTheBall"), (0.5f, "PassDone") },
			["Shoot"] = new[] { (0.25f, "KickTheBall"), (0.6f, "ShootDone") },
			["Throw"] = new[] { (0.35f, "KickTheBall"), (0.7f, "PassDone") },
			["Header"] = new[] { (0.3f, "HeaderAvaiable"), (0.9f, "AniHeaderDone") },
			["Backvolley"] = new[] { (0.2f, "BicycleAvaiable"), (0.8f, "AniBicycleDone") },
			["High_receive"] = new[] { (0.3f, "HighStopAvailable"), (0.9f, "AniHighStopDone") },
			["Breaster"] = new[] { (0.3f, "ChestStopAvaiable"), (0.9f, "AniChestStopDone") },
			["Slide_shot"] = new[] { (0.05f, "SlideShotAvailable"), (0.6f, "AniSlideShotDone") },
			["Splitball"] = new[] { (0.5f, "MovingSlideDone"), (0.8f, "AniSlideDone") },
			["Fall_down"] = new[] { (1f, "AniFallDone") },
			["Fall_up"] = new[] { (1f, "AniFallDone") },
			["GK_catchup"] = new[] { (0.15f, "HighCatchAvailable"), (0.7f, "AniHighCatchDone") },
			["GK_catchdown"] = new[] { (0.15f, "LowCatchAvailable"), (0.7f, "AniLowCatchDone") },
			["GK_highpunch"] = new[] { (0.15f, "HighPunchAvailable"), (0.6f, "AniHighPunchDone") },
			["GK_lowpunch"] = new[] { (0.15f, "LowPunchAvailable"), (0.6f, "AniLowPunchDone") },
			["GK_pas"] = new[] { (0.3f, "KickTheBall"), (0.6f, "PassDone") },
			["GK_lowthrow"] = new[] { (0.35f, "KickTheBall"), (0.7f, "PassDone") },
			["GK_highthrow"] = new[] { (0.35f, "KickTheBall"), (0.7f, "PassDone") },
			["Standup"] = new[] { (0.6f, "StandUpDone") },
			["Standup_2"] = new[] { (0.6f, "StandUpDone") },
			["Fall_skill"] = new[] { (1f, "FallDone") },
		};
		Animator mAnimator;
		string mState;
		float mTime;
		int mNext;

		void Awake() { mAnimator = GetComponent<Animator>(); }

		void LateUpdate()
		{
			if (mAnimator.CurrentState != mState) { mState = mAnimator.CurrentState; mTime = 0; mNext = 0; }
			if (mState == null || !Clips.TryGetValue(mState, out var events)) return;
			mTime += Time.deltaTime * mAnimator.speed;
			while (mNext < events.Length && events[mNext].time <= mTime && mAnimator.CurrentState == mState)
				gameObject.SendMessage(events[mNext++].fn, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
