/*
 * Sets up the tip scene: RegisterPrefabs supplies the dot and tip-image prefabs that
 * PanelTipsScript loads under Prefabs/Tutorial, Build wires the panel's parts into that script,
 * and TipWatch and Report read the panel back for logging.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The tips: TipScene on Script with Back, and PanelTips (PanelTipsScript) with the tip text, the points
	/// left/middle/right a tip slides between, the dot indicator, the Left/Right/Close buttons, and an EventTrigger
	/// sending begin-drag and end-drag to the script (a swipe over the panel).</summary>
	public class TipSceneBuilder : SceneBuilder
	{
		/// <summary>
		/// Each name is both the prefab path suffix and, lowercased, its sprite, e.g. "TipShoot"
		/// gives sprite "tipshoot".
		/// </summary>
		static readonly string[] Tips = { "TipPassShort", "TipPassLong", "TipPassAndRun", "TipShoot", "TipSlide", "TipSkillPlayer", "TipClub", "TipSquad", "TipSuperCup", "TipSuddenDeath", "TipFriendly" };
		public override string Name { get { return "TipScene"; } }
		public override float DefaultSeconds { get { return 1f; } }

		public override void RegisterPrefabs()
		{
			Resources.Register("Prefabs/Tutorial/TipDotIndicator", () => { GameObject go = Img("TipDotIndicator", null, "blue_dot").gameObject; go.AddComponent<TipDot>(); return go; });
			// Each iteration's lambda captures its own tip, so every factory builds its own image.
			foreach (string tip in Tips) Resources.Register("Prefabs/Tutorial/" + tip, () => Img(tip, null, tip.ToLower()).gameObject);
		}

		public override void Build()
		{
			MainCamera();
			Transform ct = Canvas().transform;
			TipScene s = Obj("Script").AddComponent<TipScene>();
			Btn("ButtonBack", ct, s, "backClick", null, -560, 300);
			GameObject panel = Img("PanelTips", ct, "bg_tips").gameObject;
			PanelTipsScript p = panel.AddComponent<PanelTipsScript>();
			p.TipPanel = UI("TipPanel", panel.transform);
			p.mGoPointLeft = UI("PointLeft", panel.transform, -900);
			p.mGoPointMid = UI("PointMid", panel.transform);
			p.mGoPointRight = UI("PointRight", panel.transform, 900);
			p.mGoIndicator = UI("Indicator", panel.transform, 0, -220);
			p.txtTip = Txt("TxtTip", panel.transform, "", 0, -160);
			Btn("ButtonLeft", panel.transform, p, "ButtonLeftClick", null, -560);
			Btn("ButtonRight", panel.transform, p, "ButtonRightClick", null, 560);
			Btn("ButtonClose", panel.transform, p, "ButtonCloseClick", null, 560, 280);
			EventTrigger t = panel.AddComponent<EventTrigger>();
			// Each pair adds one trigger entry that calls the named PanelTipsScript method.
			foreach (var (type, method) in new[] { (EventTrigger.EventTriggerType.BeginDrag, "OnBeginDrag"), (EventTrigger.EventTriggerType.EndDrag, "OnEndDrag") })
			{
				var e = new EventTrigger.Entry { eventID = type };
				e.callback.AddPersistent(p, method);
				t.triggers.Add(e);
			}
			// Added after PanelTipsScript, whose txtTip its LateUpdate reads.
			panel.AddComponent<TipWatch>();
		}

		public override void Report(TextWriter w)
		{
			GameObject panel = GameObject.Find("Canvas/PanelTips");
			if (panel == null) return;
			// "(Clone)" is stripped so loaded tips show their prefab name, with x unrounded to
			// whole units, e.g. "TipShoot x=-900".
			w.WriteLine("dots " + TipWatch.Dots(panel.transform) + "  tips on the panel: " + string.Join(", ", panel.transform.Find("TipPanel").Cast<Transform>().Select(t => t.name.Replace("(Clone)", "") + " x=" + t.localPosition.x.ToString("F0"))));
		}
	}

	/// <summary>Logs each change of the tip shown, with the dots (o = the red one).</summary>
	public class TipWatch : MonoBehaviour
	{
		string mLast;
		/// <summary>
		/// One character per Indicator child in child order; a dot with no sprite counts as ".", so
		/// three dots with the second red give ".o.".
		/// </summary>
		public static string Dots(Transform panel) { return string.Concat(panel.Find("Indicator").Cast<Transform>().Select(d => d.GetComponent<Image>().sprite?.name == "red_dot" ? "o" : ".")); }
		void LateUpdate()
		{
			string text = GetComponent<PanelTipsScript>().txtTip.text;
			// mLast starts null, so the first frame logs even an empty text; mLast changes only
			// when a log is written.
			if (text != mLast) Debug.Log("tip shown, dots " + Dots(transform) + ": " + (mLast = text));
		}
	}
}
