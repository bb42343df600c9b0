using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using weldarel;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The story map: MapScene on Script, one LoadingMap a chapter (Canvas/Maps/Chapter1..3, each loading
	/// Prefabs/MapScene/Map&lt;id&gt;), the skill milestones (MileStoneItem) and a Back button.</summary>
	public class MapSceneBuilder : SceneBuilder
	{
		public const int Chapters = 3;
		static readonly int[] MileStoneLevels = { 5, 10, 15 };
		public override string Name { get { return "MapScene"; } }
		public override float DefaultSeconds { get { return 1f; } }

		public override void RegisterPrefabs()
		{
			CommonPrefabs.Register();
			// the stage sprites: "<kind><state>", state 0 = locked, 1 = open
			Resources.Register("Images/MapScene/map", () => new SpriteSheet("stage0", "stage1", "boss0", "boss1"));
			Resources.Register("Prefabs/MapScene/Panel_Arrow", () => Img("Panel_Arrow", null, "arrow", 0, 60).gameObject);
			for (int id = 1; id <= Chapters; id++)
			{
				int map = id;
				Resources.Register("Prefabs/MapScene/Map" + id, () => Map(map));
			}
		}

		/// <summary>A chapter: background "Map", the boss avatar, Panel_Item with stage buttons Item1..7 calling
		/// mapClicked(i), each with its stage sprite, label and mission name.</summary>
		static GameObject Map(int id)
		{
			GameObject go = UI("Map" + id);
			MapItem m = go.AddComponent<MapItem>();
			Img("Map", go.transform, "map_" + id);
			m.avatarBoss = CommonPrefabs.Avatar("Boss", go.transform, 450, 150);
			Sprite[] sheet = Resources.LoadAll<Sprite>("Images/MapScene/map");
			Transform items = UI("Panel_Item", go.transform).transform;
			for (int i = 1; i <= 7; i++)
			{
				Button b = Btn("Item" + i, items, m, "mapClicked", i, -540 + 150 * i, (i % 2) * 120 - 60);
				Img("Stage", b.transform).sprite = sheet.First(s => s.name == (i == 7 ? "boss1" : "stage1"));
				Img("Label", b.transform, "label_stage0", 0, -50);
				Txt("Name", b.transform, "", 0, -50);
			}
			return go;
		}

		public override void Build()
		{
			MainCamera();
			Transform ct = Canvas().transform;
			MapScene s = Obj("Script").AddComponent<MapScene>();
			Transform maps = UI("Maps", ct).transform;
			for (int id = 1; id <= Chapters; id++) Add<LoadingMap>(UI("Chapter" + id, maps, 1280 * (id - 1)), l => l.idMap = id);
			Transform stones = UI("MileStones", ct, 0, -300).transform;
			foreach (int level in MileStoneLevels)
			{
				Button b = Btn("MileStone" + level, stones, null, null, null, level * 40 - 400);
				MileStoneItem mi = b.gameObject.AddComponent<MileStoneItem>();
				b.onClick.AddPersistent(mi, "StoneClicked");
				mi.level = Txt("Level", b.transform, "" + level);
				mi.progress = Img("Progress", b.transform);
				mi.star = Img("Star", b.transform, "star");
				mi.bus = Img("Bus", b.transform, "bus");
				mi.unlock = Img("Unlock", b.transform, "unlock");
			}
			Btn("ButtonBack", ct, s, "loadScene", "HomeScene", -560, 300);
		}

		public override void Report(TextWriter w)
		{
			UserModel u = UserModel.GetInstance();
			w.WriteLine("player data: map " + u.currentMap + ", mission " + u.currentMision + ", stamina " + u.stamina + ", diamonds " + u.diamond);
			foreach (MapItem m in Engine.SceneObjects().Select(g => g.GetComponent<MapItem>()).Where(m => m != null && m.gameObject.activeInHierarchy))
			{
				Image hair = m.avatarBoss.GetComponentsInChildren<Image>().First(i => i.CompareTag("Hair"));
				w.WriteLine(m.name.Replace("(Clone)", "") + " (boss " + hair.sprite?.name + "): " + string.Join(", ", m.transform.Find("Panel_Item").Cast<Transform>().Select(t =>
					t.GetComponentInChildren<Text>().text + (t.Find("Stage").GetComponent<Image>().sprite.name.EndsWith("0") ? " locked" : " open") + (t.Find("Panel_Arrow(Clone)") != null ? " <- current" : ""))));
			}
		}
	}
}
