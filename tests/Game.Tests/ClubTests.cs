/*
 * Drives the club screens through the Host Runner, then checks what they show and what UserModel
 * and the prefs file hold afterwards. Each test points PlayerPrefs.FilePath at a new temp file.
 * Run writes the prefs text into it, stores the match score in ResultScene's static field, starts
 * the scene and gives it 0.2 s of play. Passing null as prefs keeps the file the previous run
 * left, which is how saving across runs is checked.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using weldarel;
using Xunit;

namespace Game.Tests
{
	/// <summary>The club screens run from the Host: team formation, profiles and upgrade, result popups, avatar.</summary>
	public class ClubTests
	{
		/// <summary>A new start of the game on the prefs file (written first, unless null), after a match that ended in score.</summary>
		static Runner Run(string scene, string prefs = "", MatchScore score = null)
		{
			// The default writes an empty file, while null leaves whatever the last run saved
			// there.
			if (prefs != null) File.WriteAllText(PlayerPrefs.FilePath, prefs);
			var runner = new Runner(new StringWriter());
			ResultScene.matchScrore = score;
			runner.Start(scene);
			// A short run lets the scene's start-up finish before the test reads its texts.
			runner.RunFor(0.2f);
			return runner;
		}

		static string Text(string path) { return Runner.Find(path).GetComponent<Text>().text; }

		[Fact]
		public void NextFormationIsSavedOnLeavingAndShownOnTheNextRun()
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			Runner r = Run("MyClubScene");
			r.Apply("click=TabFormation");
			r.RunFor(0.1f);
			// An empty prefs file gives the 4-4-2 formation, and ButtonNext moves on to 4-3-3.
			Assert.Equal("4-4-2", Text("TextFormation"));
			r.Apply("click=ButtonNext");
			r.Apply("click=ButtonView");
			Assert.Equal("4-3-3", Text("TextFormation"));
			// After ButtonView the slot label shows a player's strength instead of a name, here
			// the second player's.
			Assert.Equal("" + UserModel.GetInstance().listPlayer[1].getStrength(), Text("Formation/Slot2/Player/Name"));
			r.Apply("click=ButtonBack");
			Assert.Equal("HomeScene", Engine.CurrentScene);

			// Same file as before: the 4-3-3 saved on leaving is loaded again, and the slot shows
			// the name Ben.
			r = Run("MyClubScene", null);
			r.Apply("click=TabFormation");
			r.RunFor(0.1f);
			Assert.Equal("4-3-3", Text("TextFormation"));
			Assert.Equal("Ben", Text("Formation/Slot2/Player/Name"));
		}

		[Fact]
		public void UpgradeSpendsGoldAndIsRefusedWhenGoldIsShort()
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			// Team level 2 with 1500 gold: Tom's upgrade costs 1000 and leaves 500, which is too
			// little for Ben's next 1000.
			Run("ProfileScene", "user_teamLevel=2\nuser_gold=1500\n");
			Assert.Equal("Tom", Text("PlayerName"));
			Assert.Equal("1000", Text("ButtonUp/GoldUp"));
			Runner.Click(Runner.Find("ButtonUp"));
			Assert.Equal(500, UserModel.GetInstance().gold);
			Assert.Equal("Level: 2", Text("Level"));
			Assert.Contains("body_2_head", ProfileWearing("Tom"));
			Assert.Contains("hair_7", ProfileWearing("Tom"));

			Runner.Click(Runner.Find("ButtonNext"));
			Assert.Equal("Ben", Text("PlayerName"));
			// When gold is short, the cost is shown in red rich text and the click is refused with
			// a toast.
			Assert.Equal("<color=\"red\">1000</color>", Text("ButtonUp/GoldUp"));
			Runner.Click(Runner.Find("ButtonUp"));
			Assert.Equal(500, UserModel.GetInstance().gold);
			Assert.Equal("Level: 1", Text("Level"));
			Assert.Equal("Not enough gold", Text("Toast(Clone)/Text"));
		}

		[Fact]
		public void UpgradeIsRefusedWhileTheTeamLevelIsNotAbove()
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			// With an empty file the team level is not above the player's, so the button is
			// disabled. Calling upgradePlayer directly is still refused, and the gold stays at
			// 5000.
			Run("ProfileScene");
			Assert.False(Runner.Find("ButtonUp").GetComponent<Button>().interactable);
			Object.FindObjectOfType<ProfileScene1>().upgradePlayer();
			Assert.Equal(5000, UserModel.GetInstance().gold);
			Assert.Equal("Team level require 2", Text("Toast(Clone)/Text"));
		}

		[Fact]
		public void WinningTheLastStageOfAChapterOpensTheNextWithItsPlayers()
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			// My Team wins 3 to 0 on Stage 1-7 at team level 7 and mission 7. Afterwards the
			// expected values are team level 8, map 2, mission 1 and currentMapUnlock 2.
			var score = new MatchScore(2, "Stage 1-7", 1, "My Team", "My Team") { mGoal1 = 0, mGoal2 = 3 };
			Runner r = Run("ResultScene", "user_teamLevel=7\nuser_currentMision=7\n", score);
			Assert.Equal("3", Text("Panel_Result/Goal2"));
			UserModel u = UserModel.GetInstance();
			Assert.Equal((8, 2, 1, 2), (u.teamLevel, u.currentMap, u.currentMision, u.currentMapUnlock));
			// The level-up cells list the squad, and the single CellItem holds Eli, who is opened
			// by a click on his cell.
			Assert.Equal(new[] { "Tom", "Leo", "Jack", "Oscar" }, Object.FindObjectsOfType<CellItemLvlUp>().Select(c => c.mPlayer.playerName));
			CellItem eli = Object.FindObjectOfType<CellItem>();
			Assert.Equal("Eli", eli.mPlayer.playerName);

			Runner.Click(eli.gameObject);
			r.RunFor(0.2f);
			Assert.Equal("ProfileScene", Engine.CurrentScene);
			Assert.Equal("Eli", Text("PlayerName"));
			Assert.Contains("hair_27", ProfileWearing("Eli"));
		}

		[Fact]
		public void ALostMatchChangesNothing()
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			// A 1-1 result leaves the team level at 1 and brings up no level-up popup.
			Run("ResultScene", "", new MatchScore(1, "My Team", 2, "Stage 1-1", "My Team") { mGoal1 = 1, mGoal2 = 1 });
			Assert.Equal(1, UserModel.GetInstance().teamLevel);
			Assert.Null(Object.FindObjectOfType<PopupLvlUp>());
		}

		static string ProfileWearing(string name)
		{
			// First throws if no profile cell carries that name.
			PlayerProfileItem cell = Object.FindObjectsOfType<PlayerProfileItem>().First(p => p.mPlayer.playerName == name);
			return Host.Scenes.ProfileSceneBuilder.Wearing(cell.GetComponentInChildren<AvatarPlayer>().gameObject);
		}
	}
}
