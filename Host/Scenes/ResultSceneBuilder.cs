/*
 * Registers the level-up and unlock popups and their player-cell prefabs, then builds the result
 * screen: a five-row table of team statistics wired to ResultScene and a continue button. When
 * ResultScene.matchScrore is still null, Build first fills it from the user's current map and
 * stage, so the screen has data to show. Report prints the user's progress and one line per
 * level-up or unlock cell found in the scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using weldarel;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The result screen after a match, with the level-up and unlock popups and their player cells.
	/// Started on its own (no match before it), it is given a 2-1 win of the player's team over the furthest stage.</summary>
	public class ResultSceneBuilder : SceneBuilder
	{
		public override string Name { get { return "ResultScene"; } }

		public override void RegisterPrefabs()
		{
			CommonPrefabs.Register();
			// The two popups share a layout: description at the top, a grid, OK at the bottom and
			// close at the top right. They differ only in component and starting text.
			Resources.Register("Prefabs/Scene/PopupLvlUp", () =>
			{
				GameObject p = UI("PopupLvlUp");
				PopupLvlUp s = p.AddComponent<PopupLvlUp>();
				s.textDes = Txt("TextDes", p.transform, "", 0, 200);
				s.gridView = (RectTransform)UI("Grid", p.transform).transform;
				s.confirm = Btn("ButtonOk", p.transform, s, "okClick", null, 0, -250);
				s.cancel = Btn("ButtonClose", p.transform, s, "close", null, 300, 250);
				return p;
			});
			Resources.Register("Prefabs/Scene/PopupUnlockPlayer", () =>
			{
				GameObject p = UI("PopupUnlockPlayer");
				PopupUnlockPlayer s = p.AddComponent<PopupUnlockPlayer>();
				s.textDes = Txt("TextDes", p.transform, "New players joined your team", 0, 200);
				s.gridView = (RectTransform)UI("Grid", p.transform).transform;
				s.confirm = Btn("ButtonOk", p.transform, s, "okClick", null, 0, -250);
				s.cancel = Btn("ButtonClose", p.transform, s, "close", null, 300, 250);
				return p;
			});
			Resources.Register("Prefabs/ResultScene/CellPlayerLvlUp", () =>
			{
				GameObject cell = UI("CellPlayerLvlUp");
				CellItemLvlUp s = cell.AddComponent<CellItemLvlUp>();
				cell.AddComponent<Image>();
				// Clicks call playerClick on the cell's own component, as in the unlock cell
				// below.
				cell.AddComponent<Button>().onClick.AddPersistent(s, "playerClick");
				s.labelName = Txt("Name", cell.transform, "", 0, -50);
				s.labelLevelUp = Txt("LevelUp", cell.transform, "", 0, -70);
				s.labelSkill = Txt("Skill", cell.transform, "", 0, -90);
				s.skill = Img("IconSkill", cell.transform, null, 40, 40);
				CommonPrefabs.Avatar("Avatar", cell.transform);
				return cell;
			});
			Resources.Register("Prefabs/ResultScene/CellPlayerUnlock", () =>
			{
				GameObject cell = UI("CellPlayerUnlock");
				CellItem s = cell.AddComponent<CellItem>();
				cell.AddComponent<Image>();
				cell.AddComponent<Button>().onClick.AddPersistent(s, "playerClick");
				s.labelName = Txt("Name", cell.transform, "", 0, -50);
				s.labelLevel = Txt("Level", cell.transform, "", 0, -70);
				s.labelStrength = Txt("Strength", cell.transform, "", 0, -90);
				s.labelType = Txt("Type", cell.transform, "", 0, -110);
				CommonPrefabs.Avatar("Avatar", cell.transform);
				return cell;
			});
		}

		public override void Build()
		{
			// A null score means no match set one before this scene.
			if (ResultScene.matchScrore == null)
			{
				UserModel u = UserModel.GetInstance();
				// currentMision counts from 1, so stage 1 is listListMission index 0; a value of 0
				// would fall outside the list.
				string stage = DataBaseModel.getInstanse().getMapModel(u.currentMap).listMission[u.currentMision - 1].missionName;
				// Possession values 60 and 40 add to 100.
				ResultScene.matchScrore = new MatchScore(1, u.nameTeam, 2, stage, u.nameTeam) { mGoal1 = 2, mGoal2 = 1, mShot1 = 7, mShot2 = 4, mPass1 = 35, mPass2 = 28, mPossesion1 = 60, mPossesion2 = 40 };
				Debug.Log("ResultScene started on its own: the Host gives it a 2-1 win of " + u.nameTeam + " over " + stage);
			}
			MainCamera();
			Transform c = Canvas().transform;
			ResultScene s = Obj("Script").AddComponent<ResultScene>();
			Transform panel = UI("Panel_Result", c).transform;
			string[] rows = { "Team", "Goal", "Shot", "Pass", "Possesion" };
			// Two texts per row: row i fills t[2i] at x = -200 and t[2i + 1] at x = 200. For
			// example, Shot (i = 2) fills t[4] and t[5].
			Text[] t = new Text[10];
			for (int i = 0; i < rows.Length; i++)
			{
				// Titles sit in the middle column at y = 200 - 50 * i, from 200 down to 0.
				Txt("Title" + rows[i], panel, rows[i], 0, 200 - 50 * i);
				t[2 * i] = Txt(rows[i] + "1", panel, "", -200, 200 - 50 * i);
				t[2 * i + 1] = Txt(rows[i] + "2", panel, "", 200, 200 - 50 * i);
			}
			// This mapping relies on the order of the rows array.
			s.txtTeam1 = t[0]; s.txtTeam2 = t[1]; s.txtGoal1 = t[2]; s.txtGoal2 = t[3]; s.txtShot1 = t[4]; s.txtShot2 = t[5];
			s.txtPass1 = t[6]; s.txtPass2 = t[7]; s.txtPossesion1 = t[8]; s.txtPossesion2 = t[9];
			Btn("ButtonContinue", c, s, "continueClick", null, 0, -300);
		}

		public override void Report(TextWriter w)
		{
			UserModel u = UserModel.GetInstance();
			w.WriteLine("user: team level " + u.teamLevel + ", map " + u.currentMap + " stage " + u.currentMision + ", maps unlocked up to " + u.currentMapUnlock);
			// Both kinds of cell share the Cell line format.
			foreach (CellItemLvlUp c in Object.FindObjectsOfType<CellItemLvlUp>()) Cell(w, c, c.mPlayer, c.idItem);
			foreach (CellItem c in Object.FindObjectsOfType<CellItem>()) Cell(w, c, c.mPlayer, c.idItem);
		}
		static void Cell(TextWriter w, MonoBehaviour cell, PlayerModel p, int id)
		{
			// The cell's grandparent name is printed to show which container holds it, so a cell
			// must sit at least two levels below a parent.
			w.WriteLine(cell.transform.parent.parent.name + " cell: " + p.playerName + " (listPlayer[" + id + "]), wearing " + ProfileSceneBuilder.Wearing(cell.GetComponentInChildren<AvatarPlayer>().gameObject));
		}
	}
}
