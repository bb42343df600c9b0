using System;
using System.IO;
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using weldarel;
using Xunit;

namespace Game.Tests
{
	/// <summary>The weather panel's choice and the weather it gives the next match, on the Host's MatchScene (AI against AI).</summary>
	public class WeatherTests
	{
		/// <summary>Starts a first match as the QA team (the panel shows).</summary>
		static void Qa(Action<Runner> body)
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			MatchSceneBuilder.Mode = GameMode.MODE_TEST;
			var r = new Runner(new StringWriter());
			r.Start("MatchScene");
			UserModel.GetInstance().nameTeam = "qa_team_1";
			try { body(r); }
			finally { MatchSceneBuilder.Mode = null; }
		}

		static WeatherMatchScript Script() { return GameObject.Find("SceneScripts").GetComponent<WeatherMatchScript>(); }

		[Fact]
		public void RainClickedOnThePanelRainsNextMatchWithPuddlesTrailsCloudsAndLightning()
		{
			Qa(r =>
			{
				r.RunFor(0.1f);
				r.Apply("click=Canvas/PanelWeatherSelect/ButtonRain");
				Assert.Equal((true, global::Weather.RAINY), (StaticData.setWeather, StaticData.matchWeather));
				r.Seed = 3;
				r.Start("MatchScene");
				r.RunFor(1.5f);
				Assert.Equal(global::Weather.RAINY, Script().mWeather);
				Assert.All(GameObject.Find("Football/Stadium/LeftSide").GetComponentsInChildren<SpriteRenderer>(), s => Assert.StartsWith("field_rain", s.sprite.name));
				Assert.NotNull(GameObject.Find("Football/Stadium/WaterDecor(Clone)"));

				// a puddle under a running player: he is in the water and leaves a trail; out of it the trail stops
				WaterPuddle puddle = UnityEngine.Object.FindObjectOfType<WaterPuddle>();
				PlayerScript ps = MatchSceneScript.Instance.mGameStats.mLstWrapperAllPlayer[0].mPs;
				for (int i = 0; i < 20; i++) { puddle.transform.position = ps.transform.position; Engine.Frame(r.Dt); }
				Assert.True(ps.mShowWaterTrail);
				Assert.True(ps.mWaterTrail.GetComponent<WaterTrail>().mParticle.activeSelf);
				puddle.transform.position = new Vector3(100, 100, 0);
				Engine.Frame(r.Dt);
				Assert.False(ps.mShowWaterTrail);
				Assert.False(ps.mWaterTrail.GetComponent<WaterTrail>().mParticle.activeSelf);

				// clouds come on their timer and strike players with lightning
				bool cloud = false, struck = false;
				for (int i = 0; i < 3600 && !struck; i++)
				{
					Engine.Frame(r.Dt);
					cloud |= UnityEngine.Object.FindObjectOfType<CloudLightning>() != null;
					struck |= UnityEngine.Object.FindObjectOfType<FadeOut>() != null && MatchSceneScript.Instance.mGameStats.mLstWrapperAllPlayer.Any(p => p.mAi.mAbility is FireBurnAbility);
				}
				Assert.True(cloud, "no cloud");
				Assert.True(struck, "no strike");
				r.RunFor(1f);
				Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "Ev_thunder");
			});
		}

		[Fact]
		public void WithNoChoiceEachMatchPlaysTheWeatherThePanelCycledToBeforeIt()
		{
			Qa(r =>
			{
				var seen = Enumerable.Range(0, 5).Select(i => { if (i > 0) r.Start("MatchScene"); r.RunFor(0.1f); return Script().mWeather; }).ToArray();
				Assert.Equal(new[] { global::Weather.FINE, global::Weather.RAINY, global::Weather.SNOWY, global::Weather.WINDY, global::Weather.RAINY }, seen);
			});
		}
	}
}
