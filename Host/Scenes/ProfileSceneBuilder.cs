/*
 * Holds two scene builders. ProfileSceneBuilder registers the player-cell prefab and builds the
 * profile screen, wiring ProfileScene1 to its texts, four stat bars, skill fields, upgrade button
 * and grid. Its Report prints the user's gold and the selected player, then the avatar of the cell
 * whose hover is shown. AvatarToolSceneBuilder builds two sprite-part models and a testt panel
 * with step and save buttons, and reports each ToolAvatar. Wearing turns an avatar's sprites into
 * one line and is shared by both Reports.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using weldarel;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The players' profiles: the grid of the squad, the selected player's stats, skill and upgrade.</summary>
	public class ProfileSceneBuilder : SceneBuilder
	{
		public override string Name { get { return "ProfileScene"; } }
		public override void RegisterPrefabs()
		{
			CommonPrefabs.Register();
			Resources.Register("Prefabs/ProfileScene/PlayerProfile", () =>
			{
				GameObject cell = UI("PlayerProfile");
				PlayerProfileItem item = cell.AddComponent<PlayerProfileItem>();
				cell.AddComponent<Image>();
				// The click is a persistent listener calling playerClick on the cell's own item.
				cell.AddComponent<Button>().onClick.AddPersistent(item, "playerClick");
				item.labelName = Txt("Name", cell.transform, "", 0, -50);
				item.hover = Img("Hover", cell.transform, "hover").gameObject;
				// Hover starts hidden. Report treats the first cell with an active hover as the
				// selected one.
				item.hover.SetActive(false);
				CommonPrefabs.Avatar("Avatar", cell.transform);
				return cell;
			});
		}

		/// <summary>The sprites an avatar wears, one line: hair, body, coat and shoes slices.</summary>
		public static string Wearing(GameObject avatar)
		{
			// Includes inactive children. UI Images come first, then SpriteRenderers; a null
			// sprite becomes "none". Distinct drops repeats, so two shoes with the same sprite
			// show once.
			return string.Join(" ", avatar.GetComponentsInChildren<Image>(true).Select(i => i.sprite)
				.Concat(avatar.GetComponentsInChildren<SpriteRenderer>(true).Select(r => r.sprite)).Select(x => x?.name ?? "none").Distinct());
		}

		public override void Build()
		{
			MainCamera();
			Transform c = Canvas().transform;
			GameObject go = Obj("Script");
			ProfileScene1 s = go.AddComponent<ProfileScene1>();
			s.playerName = Txt("PlayerName", c, "", -200, 250);
			s.level = Txt("Level", c, "", -200, 220);
			s.iconPlayer = Img("IconPlayer", c, null, -400, 150);
			string[] stats = { "BallControl", "Shot", "Pass", "Tackle" };
			Image[] bars = new Image[4];
			Text[] labels = new Text[4];
			// Row i sits at y = 180 - 30 * i (180, 150, 120, 90), with title, bar and value label
			// at x = -100, 50 and 200.
			for (int i = 0; i < 4; i++)
			{
				Txt("Title" + stats[i], c, stats[i], -100, 180 - 30 * i);
				bars[i] = Img("Bar" + stats[i], c, "bar", 50, 180 - 30 * i);
				// Filled images, so a stat can be shown through the bar's fill amount.
				bars[i].type = Image.Type.Filled;
				labels[i] = Txt("Label" + stats[i], c, "", 200, 180 - 30 * i);
			}
			// The order of the stats array decides which bar and label land in which field.
			s.ballControll = bars[0]; s.shot = bars[1]; s.pass = bars[2]; s.tackle = bars[3];
			s.labelBallControll = labels[0]; s.labelShot = labels[1]; s.labelPass = labels[2]; s.labelTackle = labels[3];
			s.iconSkill = Img("IconSkill", c, null, -100, 40);
			s.skillName = Txt("SkillName", c, "", 0, 40);
			s.btnUp = Btn("ButtonUp", c, s, "upgradePlayer", null, 250, 0);
			s.btnUp.GetComponent<Image>().sprite = Sprite.Placeholder("btn_plus");
			s.goldUp = Txt("GoldUp", s.btnUp.transform, "", 0, -30);
			// The grid lives inside Panel_Grid, 200 below the centre.
			s.gridView = (RectTransform)UI("Grid", UI("Panel_Grid", c, 0, -200).transform).transform;
			Btn("ButtonPrevious", c, s, "buttonPrevious", null, -560, -200);
			Btn("ButtonNext", c, s, "buttonNext", null, 560, -200);
			Btn("ButtonBack", c, s, "backScene", null, -580, 320);
		}

		public override void Report(TextWriter w)
		{
			UserModel u = UserModel.GetInstance();
			ProfileScene1 s = Object.FindObjectOfType<ProfileScene1>();
			w.WriteLine("user: gold " + u.gold + ", team level " + u.teamLevel);
			// Stops after the user line when no profile script exists or no player is selected.
			if (s == null || s.mPlayer == null) return;
			w.WriteLine("selected " + ProfileScene1.currentId + ": " + s.mPlayer.playerName + " level " + s.mPlayer.level + ", upgrade " + s.mPlayer.getGoldUpgrade()
				+ " gold, button " + (s.btnUp.interactable ? "on" : "off") + " (" + s.btnUp.GetComponent<Image>().sprite?.name + ")");
			// A null result skips the avatar line.
			PlayerProfileItem cell = s.gridView.GetComponentsInChildren<PlayerProfileItem>().FirstOrDefault(p => p.hover.activeSelf);
			if (cell != null) w.WriteLine("avatar of " + cell.mPlayer.playerName + " (skin " + cell.mPlayer.skin + ", head " + cell.mPlayer.head + "): " + Wearing(cell.GetComponentInChildren<AvatarPlayer>().gameObject));
		}
	}

	/// <summary>The avatar tool (testt): steps the hair and skin of a ToolAvatar ("Player"), whose player, coat and shoe
	/// colours the inspector sets, and saves a screenshot of it; beside it a second match model ("Player2") as the
	/// inspector dresses it. No scene of the game loads it; start it by name.</summary>
	public class AvatarToolSceneBuilder : SceneBuilder
	{
		public override string Name { get { return "AvatarTool"; } }
		public override void Build()
		{
			MainCamera();
			Transform c = Canvas().transform;
			// Arguments after the name are player, coat colour and shoe colour.
			ToolAvatar a = Model("Player", 10, ClothesColor.BLUE, 6);
			Model("Player2", 8, ClothesColor.RED, 2);
			testt t = Obj("Script").AddComponent<testt>();
			t.avatar = a;
			t.panel = UI("Panel", c).gameObject;
			t.labelHair = Txt("LabelHair", t.panel.transform, "", -100, 200);
			t.labelSkin = Txt("LabelSkin", t.panel.transform, "", 100, 200);
			Btn("ButtonPreviousHair", t.panel.transform, t, "buttonPreviousHair", null, -200, 150);
			Btn("ButtonNextHair", t.panel.transform, t, "buttonNextHair", null, -50, 150);
			Btn("ButtonPreviousSkin", t.panel.transform, t, "buttonPreviousSkin", null, 50, 150);
			Btn("ButtonNextSkin", t.panel.transform, t, "buttonNextSkin", null, 200, 150);
			Btn("ButtonSave", t.panel.transform, t, "save", null, 0, -250);
		}
		/// <summary>A match player's model: sprite parts tagged Body, Coat, Shoes and Hair, wearing skin and colour 1.</summary>
		static ToolAvatar Model(string name, int player, int coat, int shoes)
		{
			GameObject model = Obj(name);
			ToolAvatar a = model.AddComponent<ToolAvatar>();
			a.playerID = player; a.colorCoat = coat; a.colorShoes = shoes;
			// Every part starts on set 1 sprites (body_1_, coat_1_, shoes_1) and hair_0, whatever
			// the player.
			foreach (string p in CommonPrefabs.BodyParts) Part(model.transform, "Body_" + p, "body_1_" + p, "Body");
			foreach (string p in CommonPrefabs.CoatParts) Part(model.transform, "Coat_" + p, "coat_1_" + p, "Coat");
			Part(model.transform, "Shoe_l", "shoes_1", "Shoes");
			Part(model.transform, "Shoe_r", "shoes_1", "Shoes");
			Part(model.transform, "Hair", "hair_0", "Hair");
			return a;
		}
		/// <summary>
		/// Creates one child with a sprite and the given tag; Model passes Body, Coat, Shoes and
		/// Hair.
		/// </summary>
		static void Part(Transform parent, string name, string sprite, string tag)
		{
			GameObject go = Obj(name, parent);
			go.tag = tag;
			go.AddComponent<SpriteRenderer>().sprite = Sprite.Placeholder(sprite);
		}
		public override void Report(TextWriter w)
		{
			// Lists every ToolAvatar found in the scene, each with its fields and its sprites via
			// Wearing.
			foreach (ToolAvatar a in Object.FindObjectsOfType<ToolAvatar>()) w.WriteLine(a.name + " ToolAvatar (player/hair " + a.playerID + ", tool skin " + a.colorSkin + ", coat " + a.colorCoat + ", shoes " + a.colorShoes + "): " + ProfileSceneBuilder.Wearing(a.gameObject));
		}
	}
}
