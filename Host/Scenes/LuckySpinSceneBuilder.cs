using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using weldarel;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The daily wheel: WheelScene on Script, the wheel (ten pieces added by the script) with its pointer at the
	/// top (90 degrees) and a SpinUpdater light, the spin count, Spin and Back buttons.</summary>
	public class LuckySpinSceneBuilder : SceneBuilder
	{
		public override string Name { get { return "LuckySpinScene"; } }
		public override float DefaultSeconds { get { return 10f; } }

		public override void RegisterPrefabs()
		{
			CommonPrefabs.Register();
			Resources.Register("Sounds/wheel_of_fortune", () => new AudioClip());
			Resources.Register("Prefabs/WheelScene/WheelPiece", () =>
			{
				GameObject go = Img("WheelPiece", null, "piece").gameObject;
				go.AddComponent<WheelPieceScript>();
				Img("Image", go.transform, null, 0, 150);
				return go;
			});
		}

		public override void Build()
		{
			MainCamera();
			Transform ct = Canvas().transform;
			GameObject wheel = UI("Wheel", ct);
			GameObject group = UI("GroupWheelPiece", wheel.transform);
			Img("Light", wheel.transform, "light").gameObject.AddComponent<SpinUpdater>();
			Img("Pointer", wheel.transform, "pointer", 0, 260);
			WheelScene w = Obj("Script").AddComponent<WheelScene>();
			w.groupWheelPiece = (RectTransform)group.transform;
			w.labelSpinTimes = Txt("LabelSpinTimes", ct, "", 0, -300);
			Txt("Text", Btn("ButtonSpin", ct, w, "spinClick", null, 0, -250).transform, "Spin");
			Btn("ButtonBack", ct, w, "backClick", null, -560, 300);
			group.AddComponent<WheelWatch>();
		}

		/// <summary>Where the wheel rests: its turn and the piece whose arc (from 70 + 36 i degrees) holds the pointer.</summary>
		public static int PieceUnderPointer()
		{
			float z = GameObject.Find("Canvas/Wheel/GroupWheelPiece").transform.localEulerAngles.z;
			return Enumerable.Range(0, 10).First(i => ((90 - 70 - 36 * i - z) % 360 + 360) % 360 < 36) + 1;
		}

		public override void Report(TextWriter w)
		{
			GameObject group = GameObject.Find("Canvas/Wheel/GroupWheelPiece");
			if (group == null) return;
			UserModel u = UserModel.GetInstance();
			string lit = string.Join(",", group.GetComponentsInChildren<WheelPieceScript>().Select(p => p.GetComponent<Image>().sprite?.name).Where(n => n != null && n.StartsWith("bg_")));
			w.WriteLine("wheel at " + group.transform.localEulerAngles.z.ToString("F1") + " deg, piece under the pointer: " + PieceUnderPointer()
				+ (lit.Length > 0 ? ", lit: " + lit : "") + (WheelScene.enableButtonSpin ? ", at rest" : ", spinning"));
			w.WriteLine("player data: spins " + u.wheelCount + ", stamina " + u.stamina + ", gold " + u.gold + ", diamonds " + u.diamond + ", last spin day " + u.lastTimeLucky.ToString("yyyy-MM-dd"));
		}
	}

	/// <summary>Logs each second how far the wheel turned in it, while it turns.</summary>
	public class WheelWatch : MonoBehaviour
	{
		float mLastZ, mTurned, mClock;
		void Update()
		{
			float z = transform.localEulerAngles.z;
			mTurned += Mathf.Abs(((z - mLastZ) % 360 + 540) % 360 - 180);
			mLastZ = z;
			if ((mClock += Time.deltaTime) < 1f) return;
			if (mTurned > 0) Debug.Log("wheel turned " + mTurned.ToString("F0") + " deg in the last second");
			mClock = mTurned = 0;
		}
	}
}
