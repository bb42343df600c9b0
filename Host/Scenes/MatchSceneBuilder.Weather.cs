/*
 * Registers blank weather prefabs, puts four of them into the scene's object pool, clears the
 * colour of the screen tint panel and builds the weather selection panel on the canvas.
 * WeatherWatch then polls each frame. On its first update it logs the match weather and field
 * pack. From then on it logs changes to the panel's choice in StaticData and to the tint, children
 * of Environments appearing and leaving, per-player puddle, trail and lightning-stun states
 * through Flag, and each new tornado knock-down read from the tornado's private hit list. ClipEnd
 * stands in for closing animation events with a timer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The weather: the QA panel Canvas/PanelWeatherSelect (started after WeatherMatchScript, so a match plays the weather
	/// chosen before it began and the panel then picks the next one), the effect prefabs with blank art, the pooled
	/// CloudLightning, ParticleFog, Tornado and Ev_thunder, and WeatherWatch.</summary>
	public partial class MatchSceneBuilder
	{
		/// <summary>
		/// Names loaded from Prefabs/MatchScene/ into the pool by BuildWeather, so they must be
		/// registered first.
		/// </summary>
		static readonly string[] WeatherPool = { "CloudLightning", "ParticleFog", "Tornado", "Ev_thunder" };

		partial void RegisterWeatherPrefabs()
		{
			// Decor and particle prefabs are a sprite with a ParticleSystem added.
			foreach (string n in new[] { "WaterDecor", "SnowDecor", "SnowStack", "ParticleRain", "ParticleSnow", "ParticleLeaf" })
				Resources.Register("Prefabs/MatchScene/" + n, () => { GameObject go = Sprite(n, null); go.AddComponent<ParticleSystem>(); return go; });
			foreach (string n in new[] { "WaterPuddle", "WaterPuddle2" })
				Resources.Register("Prefabs/MatchScene/" + n, () =>
				{
					GameObject go = Sprite(n, null);
					go.AddComponent<WaterPuddle>();
					// A trigger collider on a kinematic body with no gravity, so the puddle
					// reports overlaps without being moved by physics.
					Add<CircleCollider2D>(go, c => c.isTrigger = true);
					Add<Rigidbody2D>(go, r => { r.isKinematic = true; r.gravityScale = 0; });
					return go;
				});
			Resources.Register("Prefabs/MatchScene/WaterTrail", () =>
			{
				GameObject go = Obj("WaterTrail"), splash = Obj("Splash", go.transform);
				splash.AddComponent<ParticleSystem>();
				// The splash starts inactive; WeatherWatch treats it as active to report a visible
				// trail.
				splash.SetActive(false);
				Add<WaterTrail>(go, t => t.mParticle = splash);
				return go;
			});
			Resources.Register("Prefabs/MatchScene/CloudLightning", () =>
			{
				GameObject go = Obj("CloudLightning");
				Add<CloudLightning>(go, c =>
				{
					c.mGoShadow = Sprite("Shadow", go.transform);
					c.mGoIdle = Sprite("Cloud", go.transform);
					// The flash is parented to the cloud sprite, so it moves with it.
					c.mGoFlash = Sprite("Flash", c.mGoIdle.transform);
					c.mGoLightning = Obj("Lightning", go.transform);
				});
				return go;
			});
			Resources.Register("Prefabs/MatchScene/ParticleFog", () =>
			{
				GameObject go = Obj("ParticleFog");
				go.AddComponent<ParticleSystem>();
				Add<Fog>(go, f => f.mGoShadow = Sprite("Shadow", go.transform));
				return go;
			});
			Resources.Register("Prefabs/MatchScene/Tornado", () => { GameObject go = Sprite("Tornado", null); go.AddComponent<Tornado>(); return go; });
			Resources.Register("Prefabs/MatchScene/Ev_thunder", () =>
			{
				GameObject go = Sprite("Ev_thunder", null);
				// The fade starts after 0.2 s and lasts 0.4 s, so it is finished at 0.6 s, before
				// ClipEnd sends DestroyMe at 0.7 s.
				Add<FadeOut>(go, f => { f.mDelay = 0.2f; f.mFadeOutDuration = 0.4f; f.mLstSpriteRenderer = new List<SpriteRenderer> { go.GetComponent<SpriteRenderer>() }; });
				go.AddComponent<SelfDestroyScript>();
				Add<ClipEnd>(go, e => { e.mLength = 0.7f; e.mEvent = "DestroyMe"; });
				return go;
			});
		}

		partial void BuildWeather(GameObject scripts)
		{
			// Loads the prefabs registered above and adds them to the pool.
			GameObject.Find("GameObjectPool").GetComponent<GameObjectPool>().objectPrefabs.AddRange(WeatherPool.Select(n => Resources.Load<GameObject>("Prefabs/MatchScene/" + n)));
			// Clears the tint panel's own colour; WeatherWatch reports this panel's colour and
			// whether it is shown.
			GameObject.Find("Canvas/GameController/PanelWeather").GetComponent<Image>().color = new Color(0, 0, 0, 0);
			GameObject panel = UI("PanelWeatherSelect", GameObject.Find("Canvas").transform, -560, 0);
			panel.AddComponent<Image>();
			PanelWeatherSelect p = panel.AddComponent<PanelWeatherSelect>();
			p.mGoSelection = Img("Selection", panel.transform).gameObject;
			p.mBtnSun = Btn("ButtonSun", panel.transform, p, "ButtonSunClick", null, 0, 160).gameObject;
			p.mBtnRain = Btn("ButtonRain", panel.transform, p, "ButtonRainClick", null, 0, 80).gameObject;
			p.mBtnWind = Btn("ButtonWind", panel.transform, p, "ButtonWindClick", null, 0, 0).gameObject;
			p.mBtnFog = Btn("ButtonFog", panel.transform, p, "ButtonFogClick", null, 0, -80).gameObject;
			p.mBtnSnow = Btn("ButtonSnow", panel.transform, p, "ButtonSnowClick", null, 0, -160).gameObject;
			scripts.AddComponent<WeatherWatch>();
		}
	}

	/// <summary>An animation clip's closing event (the clips do not run here): sends mEvent mLength seconds after the object is enabled.</summary>
	public class ClipEnd : MonoBehaviour
	{
		public float mLength;
		public string mEvent;
		float mTime;

		/// <summary>
		/// Resetting on each enable restarts the timer when the object is shown again.
		/// </summary>
		void OnEnable() { mTime = 0; }
		/// <summary>
		/// Once mLength is reached, the message is sent every frame until the object is disabled or
		/// destroyed.
		/// </summary>
		void Update() { if ((mTime += Time.deltaTime) >= mLength) SendMessage(mEvent); }
	}

	/// <summary>Logs the weather: the panel's choice, what the match plays and its field pack, the effects under Environments
	/// as they come and go, players in puddles (speed, trail), struck by lightning or knocked down by a tornado.</summary>
	public class WeatherWatch : MonoBehaviour
	{
		/// <summary>
		/// Reads each tornado's private list of knocked-down player ids by reflection.
		/// </summary>
		static readonly FieldInfo TornadoHits = typeof(Tornado).GetField("mLstPlayerIdPushFall", BindingFlags.Instance | BindingFlags.NonPublic);
		/// <summary>
		/// Each Environments child already logged, with the time it was first seen, for the "gone
		/// after" line.
		/// </summary>
		readonly Dictionary<GameObject, float> mShown = new Dictionary<GameObject, float>();
		readonly HashSet<string> mOn = new HashSet<string>();
		/// <summary>
		/// How many entries of each tornado's hit list have already been logged.
		/// </summary>
		readonly Dictionary<Tornado, int> mHits = new Dictionary<Tornado, int>();
		string mChoice, mTint;
		GameObject mGoTint;
		bool mLogged;

		static string P(Vector3 v) { return "(" + v.x.ToString("F1") + ", " + v.y.ToString("F1") + ")"; }
		static void Log(string s) { UnityEngine.Debug.Log("Weather: " + s); }

		/// <summary>Logs when a state turns on or off, once each way.</summary>
		void Flag(string key, bool on, string onText, string offText)
		{
			// Nothing is logged while the state matches the stored one, so each text prints once
			// per change.
			if (on == mOn.Contains(key)) return;
			if (on) mOn.Add(key); else mOn.Remove(key);
			Log(on ? onText : offText);
		}

		void Update()
		{
			WeatherMatchScript w = GetComponent<WeatherMatchScript>();
			if (!mLogged)
			{
				mLogged = true;
				// Found once, on the first update, and reused in every later frame.
				mGoTint = GameObject.Find("GameController/PanelWeather");
				FieldBySeason f = w.mGoField.GetComponent<FieldBySeason>();
				// Lists the sprite names under mGoLeftSide, with "-" for an empty renderer, then
				// the names of the field's children after the first two.
				Log("the match plays " + w.mWeather + ", field pack " + string.Join(", ", f.mGoLeftSide.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite == null ? "-" : r.sprite.name))
					+ string.Concat(f.transform.Cast<Transform>().Skip(2).Select(t => ", " + t.name)));
			}
			string choice = StaticData.setWeather ? StaticData.matchWeather.ToString() : "none";
			if (choice != mChoice) Log("panel choice (StaticData) " + (mChoice = choice));
			Color c = mGoTint.GetComponent<Image>().color;
			string tint = mGoTint.activeSelf ? "colour " + c.r + "," + c.g + "," + c.b + " alpha " + c.a : "hidden";
			if (tint != mTint) Log("screen tint (GameController/PanelWeather) " + (mTint = tint));

			foreach (Transform t in GameObject.Find("Environments").transform)
				if (t.gameObject.activeInHierarchy && !mShown.ContainsKey(t.gameObject))
				{
					mShown[t.gameObject] = Time.time;
					Log(t.name + " appears at " + P(t.localPosition) + (t.localScale.x != 1 ? " scale " + t.localScale.x.ToString("F1") : ""));
				}
			// Iterates over a copy so entries can be removed inside the loop.
			foreach (GameObject go in mShown.Keys.ToList())
				if (go == null || !go.activeInHierarchy || go.transform.parent == null || go.transform.parent.name != "Environments")
				{
					Log(go.name + " is gone after " + (Time.time - mShown[go]).ToString("F0") + " s");
					mShown.Remove(go);
				}

			MatchSceneScript m = MatchSceneScript.Instance;
			if (m == null || m.mGameStats == null) return;
			foreach (PlayerWrapper pw in m.mGameStats.mLstWrapperAllPlayer)
			{
				PlayerScript ps = pw.mPs;
				string who = "player " + ps.mPlayerId + " (" + ps.mSide + ") at " + P(ps.GetCurrentPosition());
				// Keys include the player id, so each player's puddle, trail and stun states are
				// tracked apart.
				Flag("water" + ps.mPlayerId, ps.mShowWaterTrail, who + " steps into a puddle, speed " + ps.GetSpeedWithPush().ToString("F2"), who + " leaves the puddle, speed " + ps.GetSpeedWithPush().ToString("F2"));
				WaterTrail trail = ps.mWaterTrail == null ? null : ps.mWaterTrail.GetComponent<WaterTrail>();
				Flag("trail" + ps.mPlayerId, trail != null && trail.mParticle.activeInHierarchy, who + " leaves a water trail", who + ": water trail stops");
				// Being struck counts as holding an unfinished FireBurnAbility.
				Flag("stun" + ps.mPlayerId, pw.mAi.mAbility is FireBurnAbility && !pw.mAi.mAbility.mDone, who + " is struck by lightning, stunned", who + " is up again");
			}
			foreach (Tornado t in FindObjectsOfType<Tornado>())
			{
				List<int> hits = (List<int>)TornadoHits.GetValue(t);
				mHits.TryGetValue(t, out int seen);
				// If the list got shorter, it was cleared, so logging starts again from its first
				// entry.
				if (hits.Count < seen) seen = 0;
				// Logs only ids added since the last frame. Example: with 2 seen and 4 now,
				// entries 2 and 3 print.
				for (int i = seen; i < hits.Count; i++) Log("the tornado at " + P(t.transform.localPosition) + " knocks down player " + hits[i]);
				mHits[t] = hits.Count;
			}
		}
	}
}
