/*
 * Runs the lucky wheel, cast-money, tips and map scenes through the Host Runner, each on a fresh
 * prefs file. Start does not run the scene on, so tests first set UserModel fields such as spins,
 * stamina and diamonds, then run a little so the screens read them. Each test then presses buttons
 * or drags through Apply, and checks texts, the current scene, UserModel and what PlayerPrefs
 * saved. The tips carousel is read through TipWatch.Dots as one character per tip, with o on the
 * current one.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Host.Scenes;
using UnityEngine;
using UnityEngine.UI;
using weldarel;
using Xunit;

namespace Game.Tests
{
	/// <summary>The lucky wheel, the cast-money offers, the tips carousel and the story map, run through the Host's scenes.</summary>
	public class ScreensTests
	{
		static Runner Start(string scene)
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			var runner = new Runner(new StringWriter());
			runner.Start(scene);
			return runner;
		}
		static string Text(string path) { return Runner.Find(path).GetComponent<Text>().text; }

		[Fact]
		public void NewDayGivesOneSpinThatStopsOnItsPrizeAndSavesIt()
		{
			Runner r = Start("LuckySpinScene");
			UserModel u = UserModel.GetInstance();
			// The last spin was a day ago and no spins are left, so the new day gives one, shown
			// as x 1.
			u.wheelCount = 0; u.stamina = 5; u.lastTimeLucky = DateTime.Now.AddDays(-1);
			WheelScene.enableButtonSpin = true;
			// Seed 3 makes the wheel stop on piece 3, whose prize is one stamina.
			UnityEngine.Random.InitState(3);
			r.RunFor(0.1f);
			Assert.Equal("x 1", Text("Canvas/LabelSpinTimes"));
			r.Apply("click=Canvas/ButtonSpin");
			r.RunFor(3);
			// The button is off while the wheel turns and back on by 10 s.
			Assert.False(WheelScene.enableButtonSpin);
			r.RunFor(7);
			Assert.True(WheelScene.enableButtonSpin);
			Assert.Equal(3, LuckySpinSceneBuilder.PieceUnderPointer());
			Assert.Equal("bg_3", Runner.Find("Canvas/Wheel/GroupWheelPiece").transform.GetChild(2).GetComponent<Image>().sprite.name);
			Assert.Equal("x 1 stamina", Text("PopupGiftSpin(Clone)/Gift"));
			// Stamina goes from 5 to 6 and the spent spin leaves 0, both saved. The default of -1
			// tells a missing key apart from a saved 0.
			Assert.Equal(6, PlayerPrefs.GetInt("user_stamina"));
			Assert.Equal(0, PlayerPrefs.GetInt("user_wheelCount", -1));
		}

		/// <summary>
		/// Two diamonds are short of the three needed, so the buy button sends the player to
		/// IAPScene and nothing is spent. With five, three are spent for 3 spins and two remain.
		/// </summary>
		[Theory]
		[InlineData(2, "IAPScene", 0, 2)]
		[InlineData(5, "LuckySpinScene", 3, 2)]
		public void NoSpinLeftOpensBuyThatTradesThreeDiamondsOrSendsToShop(int diamonds, string scene, int spins, int diamondsAfter)
		{
			Runner r = Start("LuckySpinScene");
			UserModel u = UserModel.GetInstance();
			u.wheelCount = 0; u.diamond = diamonds; u.lastTimeLucky = DateTime.Now;
			WheelScene.enableButtonSpin = true;
			r.RunFor(0.1f);
			r.Apply("click=Canvas/ButtonSpin");
			r.Apply("click=PopupBuySpin(Clone)/ButtonBuy");
			Assert.Equal(scene, Engine.CurrentScene);
			Assert.Equal(spins, u.wheelCount);
			Assert.Equal(diamondsAfter, u.diamond);
		}

		[Fact]
		public void CastMoneyListsSixOffers()
		{
			Runner r = Start("CastMoneyScene");
			r.RunFor(0.1f);
			CellDiamondCastMoney[] cells = Runner.Find("Canvas/Popup_Cast/Grid").GetComponentsInChildren<CellDiamondCastMoney>();
			Assert.Equal(new[] { "10", "20", "50", "100", "200", "500" }, cells.Select(c => c.Diamond.text));
			// The last offer, 500 diamonds, gives 750,000$.
			Assert.Equal("750,000$", cells[5].Money.text);
		}

		[Fact]
		public void TipsMoveOnePerButtonOrSwipeAndStopAtTheEnds()
		{
			Runner r = Start("TipScene");
			Transform panel = null;
			// The panel is looked up on the first call and kept for later calls.
			string Dots() { return TipWatch.Dots(panel ??= Runner.Find("Canvas/PanelTips").transform); }
			r.RunFor(0.7f);
			r.Apply("click=Canvas/PanelTips/ButtonLeft");
			// Pressing left on the first tip changes nothing.
			Assert.Equal("o..........", Dots());
			r.Apply("click=Canvas/PanelTips/ButtonRight");
			r.RunFor(0.7f);
			Assert.Equal(".o.........", Dots());
			Assert.Equal("Tap and hold \"Pass\" to make long pass", Text("Canvas/PanelTips/TxtTip"));
			// A drag from x 900 to 500 moves to the next tip, and the reverse drag moves back one.
			r.Apply("drag=Canvas/PanelTips@900,300:500,300");
			r.RunFor(0.7f);
			Assert.Equal("..o........", Dots());
			r.Apply("drag=Canvas/PanelTips@500,300:900,300");
			r.RunFor(0.7f);
			Assert.Equal(".o.........", Dots());
			// Ten steps right from the second tip would pass the end, so the carousel stops on the
			// eleventh and last tip.
			for (int i = 0; i < 10; i++) { r.Apply("click=Canvas/PanelTips/ButtonRight"); r.RunFor(0.7f); }
			Assert.Equal("..........o", Dots());
		}

		[Fact]
		public void MapShowsChaptersAndAnOpenStageLeadsToItsMatch()
		{
			Runner r = Start("MapScene");
			UserModel u = UserModel.GetInstance();
			// Chapter 1 at stage 1, with 5 stamina and nothing unlocked in advance.
			u.currentMap = 1; u.currentMision = 1; u.stamina = 5; u.unlockAll = false;
			r.RunFor(0.1f);
			Assert.Equal("Stage 1-7", Text("Map1(Clone)/Panel_Item/Item7/Name"));
			Assert.Equal("Stage 2-1", Text("Map2(Clone)/Panel_Item/Item1/Name"));
			r.Apply("click=Canvas/MileStones/MileStone10");
			// Milestone 10 is refused with a toast while the team is below level 10.
			Assert.Equal("Upgrade your team to level 10 to unlock this Skill!", Text("Toast(Clone)/Text"));
			r.Apply("click=Map1(Clone)/Panel_Item/Item1");
			Assert.Equal("Map 1 - Stage 1: Stage 1-1", Text("PopupConfirm(Clone)/TextDes"));
			r.Apply("click=PopupConfirm(Clone)/ButtonOk");
			Assert.Equal("MatchScene", Engine.CurrentScene);
			Assert.Equal("Stage 1-1", MapScene.currentMission.missionName);
			// Opening the stage costs one stamina, 5 to 4, and the new value is saved.
			Assert.Equal(4, PlayerPrefs.GetInt("user_stamina"));
		}

		[Fact]
		public void LockedStageSaysSoAndOpensNothing()
		{
			Runner r = Start("MapScene");
			UserModel u = UserModel.GetInstance();
			u.currentMap = 1; u.currentMision = 1; u.stamina = 5; u.unlockAll = false;
			r.RunFor(0.1f);
			// A locked stage shows a sprite whose name ends in 0.
			Assert.EndsWith("0", Runner.Find("Map2(Clone)/Panel_Item/Item1/Stage").GetComponent<Image>().sprite.name);
			r.Apply("click=Map2(Clone)/Panel_Item/Item1");
			Assert.Equal("This stage is not opened yet", Text("Toast(Clone)/Text"));
			Assert.Null(GameObject.Find("PopupConfirm(Clone)"));
			// A locked stage costs no stamina.
			Assert.Equal(5, u.stamina);
		}

		/// <summary>
		/// With 20 diamonds, the confirm popup buys 5 stamina for all 20. With 19, the stamina
		/// popup opens and nothing changes.
		/// </summary>
		[Theory]
		[InlineData(20, "PopupConfirm(Clone)", 5, 0)]
		[InlineData(19, "PopupStamina(Clone)", 0, 19)]
		public void NoStaminaAsksToBuyWithDiamondsElseOpensStaminaPopup(int diamonds, string popup, int stamina, int diamondsAfter)
		{
			Runner r = Start("MapScene");
			UserModel u = UserModel.GetInstance();
			u.currentMap = 1; u.currentMision = 1; u.stamina = 0; u.diamond = diamonds; u.unlockAll = false;
			r.RunFor(0.1f);
			r.Apply("click=Map1(Clone)/Panel_Item/Item1");
			r.Apply("click=" + popup + "/ButtonOk");
			Assert.Equal(stamina, u.stamina);
			Assert.Equal(diamondsAfter, u.diamond);
		}
	}
}
