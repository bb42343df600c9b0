/*
 * Registers three tab-panel prefabs as factories and builds the team screen: camera, canvas, a
 * Script object with TeamScene, three tab buttons wired to it, an empty Panel_Right and a back
 * button. The formation factory also builds a pitch with eleven slots and one button per formation
 * name after index 0. Report inspects live objects: the active children of Panel_Right, tab
 * sprites, the user's saved formation and, once a Formation exists, its buttons and slot
 * positions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using weldarel;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The team screen: three tabs whose panels come from prefabs (information, substitution, and the
	/// formation with the pitch and the eleven on it), and back.</summary>
	public class MyClubSceneBuilder : SceneBuilder
	{
		public override string Name { get { return "MyClubScene"; } }

		public override void RegisterPrefabs()
		{
			Resources.Register("Prefabs/TeamScene/Panel_Infor", () => Panel("Panel_Infor", "Team information"));
			Resources.Register("Prefabs/TeamScene/Panel_Substitution", () => Panel("Panel_Substitution", "Substitution"));
			Resources.Register("Prefabs/TeamScene/Panel_Formation", () =>
			{
				GameObject p = Panel("Panel_Formation", "Formation");
				TeamFormation f = p.AddComponent<TeamFormation>();
				// The pitch the formation is shown on: Slot1 in goal, Slot2..11 placed by the formation.
				GameObject pitch = UI("Formation", p.transform, -600, 0);
				pitch.AddComponent<Formation>();
				// Slot1 starts 260 to the left; Slot2..11 start at the pitch centre.
				for (int i = 1; i <= 11; i++)
				{
					GameObject player = UI("Player", UI("Slot" + i, pitch.transform, i == 1 ? -260 : 0, 0).transform);
					player.AddComponent<Image>();
					// The Name text is stored on ItemPlayer, which Report later reads back through
					// labelName.
					player.AddComponent<ItemPlayer>().labelName = Txt("Name", player.transform);
				}
				f.textFormation = Txt("TextFormation", p.transform, "", 0, 150);
				f.currentFomation = Img("CurrentFormation", p.transform, "formation_current", 0, 100);
				Btn("ButtonPrevious", p.transform, f, "previousFormation", null, -120, 150);
				Btn("ButtonNext", p.transform, f, "nextFormation", null, 120, 150);
				f.iconView = Btn("ButtonView", p.transform, f, "changeViewType", null, 0, -200).GetComponent<Image>();
				string[] names = DataBaseModel.getInstanse().arrFormation;
				// Index 0 of arrFormation gets no button. Button id sits at y = 60 - 50 * id: id 1
				// at 10, id 2 at -40, and so on.
				for (int id = 1; id < names.Length; id++)
				{
					// The formation id is passed as the click argument to changeFormation.
					Button b = Btn("Formation" + id, p.transform, f, "changeFormation", id, 0, 60 - 50 * id);
					b.GetComponent<Image>().sprite = Sprite.Placeholder("formation_off");
					// Also stored on FormationItem, so the button keeps the same id it passes on
					// click.
					b.gameObject.AddComponent<FormationItem>().formationId = id;
					Txt("Name", b.transform, names[id]);
				}
				return p;
			});
		}

		/// <summary>
		/// Every tab panel gets a title 250 above its centre.
		/// </summary>
		static GameObject Panel(string name, string title)
		{
			GameObject p = UI(name);
			Txt("Title", p.transform, title, 0, 250);
			return p;
		}

		public override void Build()
		{
			MainCamera();
			Transform c = Canvas().transform;
			GameObject script = Obj("Script");
			TeamScene s = script.AddComponent<TeamScene>();
			Transform tabs = UI("Panel_Tabs", c, 300, 300).transform;
			// Each tab starts with the btn_greenoff sprite.
			s.tabInfor = Btn("TabInfor", tabs, s, "initInformation", null, -150).GetComponent<Image>();
			s.tabInfor.sprite = Sprite.Placeholder("btn_greenoff");
			s.tabSub = Btn("TabSub", tabs, s, "initSubstitution", null, 0).GetComponent<Image>();
			s.tabSub.sprite = Sprite.Placeholder("btn_greenoff");
			s.tabFormation = Btn("TabFormation", tabs, s, "initFormation", null, 150).GetComponent<Image>();
			s.tabFormation.sprite = Sprite.Placeholder("btn_greenoff");
			UI("Panel_Right", c, 300, 0);
			Btn("ButtonBack", c, s, "backScene", null, -580, 320);
		}

		public override void Report(TextWriter w)
		{
			GameObject right = GameObject.Find("Panel_Right");
			if (right == null) return;
			// Only direct children of Panel_Right are listed, and only those active themselves.
			w.WriteLine("tab panels shown: " + string.Join(", ", right.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
			// A missing sprite prints as an empty name.
			w.WriteLine("tabs: " + string.Join(", ", GameObject.Find("Panel_Tabs").GetComponentsInChildren<Image>().Select(i => i.name + "=" + i.sprite?.name)));
			// currentTeamFormation is used directly as an index into arrFormation.
			w.WriteLine("formation saved/chosen: " + UserModel.GetInstance().currentTeamFormation + " " + DataBaseModel.getInstanse().arrFormation[UserModel.GetInstance().currentTeamFormation]);
			Formation f = Object.FindObjectOfType<Formation>();
			// Both lines run only once a Formation exists, which means the formation panel has
			// been built.
			if (f != null) w.WriteLine("formation buttons: " + string.Join(", ", Object.FindObjectsOfType<FormationItem>().Select(i => i.name + "=" + i.GetComponent<Image>().sprite.name)));
			// Slots 1 to 11 by name, each with its player's label and its local position.
			if (f != null) w.WriteLine("slots: " + string.Join(" | ", Enumerable.Range(1, 11).Select(i => f.transform.Find("Slot" + i))
				.Select(t => t.GetComponentInChildren<ItemPlayer>().labelName.text + " @" + t.localPosition.x + "," + t.localPosition.y)));
		}
	}
}
