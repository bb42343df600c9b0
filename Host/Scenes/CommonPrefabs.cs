using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>Prefabs and art several screens share: the Prefabs/Scene popups and Toast, the click sound, and the
	/// avatar sheet Models/Player/avatar with the AvatarPlayer object built on it. Call Register() from RegisterPrefabs.</summary>
	public static class CommonPrefabs
	{
		public static readonly string[] BodyParts = { "head", "arm_l", "arm_r", "leg_l", "leg_r" };
		public static readonly string[] CoatParts = { "shirt", "sleeve_l", "sleeve_r" };

		public static void Register()
		{
			Resources.Register("Sounds/click", () => new AudioClip());
			Resources.Register("Models/Player/avatar", () => new SpriteSheet(Enumerable.Range(0, 57).Select(i => "hair_" + i)
				.Concat(Enumerable.Range(1, 8).Select(c => "shoes_" + c))
				.Concat(Enumerable.Range(1, 8).SelectMany(c => CoatParts.Select(p => "coat_" + c + "_" + p)))
				.Concat(Enumerable.Range(1, 3).SelectMany(c => BodyParts.Select(p => "body_" + c + "_" + p))).ToArray()));
			Resources.Register("Prefabs/Scene/Toast", () => { GameObject go = Img("Toast", null, "bg_toast").gameObject; Txt("Text", go.transform); return go; });
			Resources.Register("Prefabs/Scene/PopupConfirm", () => Confirm("PopupConfirm", ""));
			Resources.Register("Prefabs/Scene/PopupStamina", () => Confirm("PopupStamina", "You are out of stamina. Wait for it to refill or buy diamonds."));
			Resources.Register("Prefabs/Scene/PopupGiftSpin", () =>
			{
				GameObject go = Img("PopupGiftSpin", null, "bg_popup").gameObject;
				PopupGiftSpin p = go.AddComponent<PopupGiftSpin>();
				p.icon = Img("Icon", go.transform, "gift1");
				p.gift = Txt("Gift", go.transform);
				Txt("Text", Btn("ButtonOk", go.transform, p, "okClick").transform, "OK");
				Btn("ButtonClose", go.transform, p, "close");
				return go;
			});
			Resources.Register("Prefabs/Scene/PopupRecieveGift", () =>
			{
				GameObject go = Img("PopupRecieveGift", null, "bg_popup").gameObject;
				PopupRecieveGift p = go.AddComponent<PopupRecieveGift>();
				p.title = Txt("Title", go.transform);
				p.desc = Txt("Desc", go.transform);
				p.money = Txt("Money", go.transform);
				p.exp = Txt("Exp", go.transform);
				p.confirm = Btn("ButtonOk", go.transform, p, "okClick");
				p.cancel = Btn("ButtonClose", go.transform, p, "close");
				return go;
			});
			Resources.Register("Prefabs/Scene/PopupBuySpin", () =>
			{
				GameObject go = Img("PopupBuySpin", null, "bg_popup").gameObject;
				PopupBuySpin p = go.AddComponent<PopupBuySpin>();
				Txt("Text", go.transform, "Buy 3 spins for 3 diamonds?");
				Txt("Text", Btn("ButtonBuy", go.transform, p, "buyClick").transform, "Buy");
				Btn("ButtonClose", go.transform, p, "close");
				return go;
			});
		}

		/// <summary>A PopupConfirm: message, confirm (okClick) and cancel (close) buttons with their labels.</summary>
		static GameObject Confirm(string name, string message)
		{
			GameObject go = Img(name, null, "bg_popup").gameObject;
			PopupConfirm p = go.AddComponent<PopupConfirm>();
			p.textDes = Txt("TextDes", go.transform, message);
			p.confirm = Btn("ButtonOk", go.transform, p, "okClick");
			p.txt_confirms = Txt("Text", p.confirm.transform, "OK");
			p.cancel = Btn("ButtonCancel", go.transform, p, "close");
			p.txt_cancels = Txt("Text", p.cancel.transform, "Cancel");
			return go;
		}

		/// <summary>An AvatarPlayer as its prefab has it: tagged Hair, Shoes and Coat children, Body images, with
		/// sprites of colour 1 of the avatar sheet (the script keeps the part after "coat_1_"/"body_1_").</summary>
		public static AvatarPlayer Avatar(string name, Transform parent, float x = 0, float y = 0)
		{
			GameObject go = UI(name, parent, x, y);
			var parts = new List<(string, string)>();
			parts.AddRange(BodyParts.Select(p => ("Body", "body_1_" + p)));
			parts.AddRange(CoatParts.Select(p => ("Coat", "coat_1_" + p)));
			parts.Add(("Shoes", "shoes_1")); parts.Add(("Shoes", "shoes_1")); parts.Add(("Hair", "hair_0"));
			int n = 0;
			foreach (var (tag, sprite) in parts) Img(tag + n++, go.transform, sprite).gameObject.tag = tag;
			return go.AddComponent<AvatarPlayer>();
		}
	}
}
