using System.IO;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The diamond-to-money offers: CastMoneyScene on Script with Back, the Popup_Cast panel whose grid the
	/// script fills with six ItemDiamondCastMoney cells, and a money_envet coin effect.</summary>
	public class CastMoneySceneBuilder : SceneBuilder
	{
		public override string Name { get { return "CastMoneyScene"; } }
		public override float DefaultSeconds { get { return 1f; } }

		public override void RegisterPrefabs()
		{
			CommonPrefabs.Register();
			Resources.Register("Prefabs/CastMoneyScene/ItemDiamondCastMoney", () =>
			{
				GameObject go = Img("ItemDiamondCastMoney", null, "bg_item").gameObject;
				CellDiamondCastMoney c = go.AddComponent<CellDiamondCastMoney>();
				c.icon = Img("Icon", go.transform);
				c.Money = Txt("Money", go.transform, "", 0, -40);
				c.Diamond = Txt("Diamond", go.transform, "", 0, 40);
				return go;
			});
		}

		public override void Build()
		{
			MainCamera();
			Transform ct = Canvas().transform;
			CastMoneyScene s = Obj("Script").AddComponent<CastMoneyScene>();
			Btn("ButtonBack", ct, s, "backClick", null, -560, 300);
			GameObject popup = Img("Popup_Cast", ct, "bg_popup").gameObject;
			Popup_Cast p = popup.AddComponent<Popup_Cast>();
			p.gridView = (RectTransform)UI("Grid", popup.transform).transform;
			Btn("ButtonClose", popup.transform, p, "close", null, 400, 250);
			Img("money_envet", ct, "coin_effect").gameObject.AddComponent<money_envet>();
		}

		public override void Report(TextWriter w)
		{
			GameObject grid = GameObject.Find("Canvas/Popup_Cast/Grid");
			if (grid == null) return;
			foreach (CellDiamondCastMoney c in grid.GetComponentsInChildren<CellDiamondCastMoney>())
				w.WriteLine("offer " + c.idItem + ": " + c.Diamond.text + " diamonds -> " + c.Money.text + " (icon " + c.icon.sprite?.name + ")");
		}
	}
}
