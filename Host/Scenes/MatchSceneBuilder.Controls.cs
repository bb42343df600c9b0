using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using weldarel;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The player's controls in the match: the Canvas as a screen-space-camera canvas, GameController as the full-screen
	/// touch surface (left half the joystick, whose pad shows under the thumb), the pass/switch and shoot/slide buttons'
	/// pointer down/up (the gauge), and the pause prefab with PanelPause and PanelSetting.</summary>
	public partial class MatchSceneBuilder
	{
		partial void ReportControls(TextWriter w);

		partial void RegisterControlsPrefabs()
		{
			Resources.Register("Prefabs/MatchScene/PanelPause", PausePanel);
		}

		partial void BuildControls(GameObject scripts)
		{
			Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceCamera;
			canvas.worldCamera = Camera.main;
			canvas.gameObject.AddComponent<CanvasOnCamera>();
			Transform gt = canvas.transform.Find("GameController");
			GameController gc = gt.GetComponent<GameController>();
			((RectTransform)gt).sizeDelta = new Vector2(1280, 720);
			gt.gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 0);
			gt.gameObject.AddComponent<TouchController>();
			gt.Find("KnobController").gameObject.SetActive(false);	//	the pad shows under the thumb while it drags
			Trigger(gt.Find("ButtonPassSwitch").gameObject, gc, "PointerDownButtonPassSwitch", "PointerUpButtonPassSwitch");
			Trigger(gt.Find("ButtonShootSlide").gameObject, gc, "PointerDownButtonShootSlide", "PointerUpButtonShootSlide");
			scripts.AddComponent<ControlsWatch>();
		}

		/// <summary>An EventTrigger calling target.down on pointer down and target.up on pointer up, as set in the editor.</summary>
		static void Trigger(GameObject go, Object target, string down, string up)
		{
			EventTrigger t = go.AddComponent<EventTrigger>();
			foreach (var (type, method) in new[] { (EventTrigger.EventTriggerType.PointerDown, down), (EventTrigger.EventTriggerType.PointerUp, up) })
			{
				var e = new EventTrigger.Entry { eventID = type };
				e.callback.AddPersistent(target, method);
				t.triggers.Add(e);
			}
		}

		/// <summary>Prefabs/MatchScene/PanelPause: continue, back, help, the camera group with its zoom slider, and the
		/// setting group (music and sound buttons, the pad toggle) of PanelSetting.</summary>
		static GameObject PausePanel()
		{
			GameObject go = Img("PanelPause", null, "bg_pause").gameObject;
			PanelPause p = go.AddComponent<PanelPause>();
			PanelSetting s = go.AddComponent<PanelSetting>();
			Txt("Text", Btn("ButtonContinue", go.transform, p, "BtnContinueClick", null, 0, 160).transform, "Continue");
			Txt("Text", Btn("ButtonBack", go.transform, p, "BtnBackClick", null, 0, 90).transform, "Back");
			Txt("Text", Btn("ButtonHelp", go.transform, p, "BtnHelpClick", null, 0, 20).transform, "Help");
			p.groupCamera = UI("GroupCamera", go.transform, 0, -50);
			Txt("Text", p.groupCamera.transform, "Camera", -150);
			p.mGoSlider = UI("Slider", p.groupCamera.transform, 50);
			Add<Slider>(p.mGoSlider, sl => sl.onValueChanged.AddPersistent(p, "SliderValueChange"));
			p.groupSetting = s.panelSetting = UI("GroupSetting", go.transform, 0, -150);
			Transform g = p.groupSetting.transform;
			s.imgMusic = Btn("ButtonMusic", g, s, "musicClick", null, -120).GetComponent<Image>();
			s.imgSfx = Btn("ButtonSound", g, s, "sfxClick", null, 0).GetComponent<Image>();
			GameObject pad = UI("ToggleDpad", g, 120);
			Img("Checkmark", pad.transform, "checkmark");
			Txt("Label", pad.transform, "Pad", 0, -40);
			s.showDpad = Add<Toggle>(pad, t => t.onValueChanged.AddPersistent(s, "showDpadClick"));
			return go;
		}

		partial void ReportControls(TextWriter w)
		{
			GameController gc = Object.FindObjectOfType<GameController>();
			if (gc == null || gc.mTeamAiUnderControl == null) return;
			GameObject f = gc.mTeamAiUnderControl.GetFocusPlayer();
			GGSoundManager snd = GGSoundManager.getInstance();
			w.WriteLine("controls: side " + gc.mTeamAiUnderControl.mSide + ", focus " + ControlsWatch.At(f) + ", mode " + ControlsWatch.Mode(gc.mControlMode)
				+ ", time scale " + Time.timeScale + ", camera size " + Camera.main.orthographicSize + ", music " + snd.isMusicOn + ", sfx " + snd.isSFXOn + ", pad " + UserModel.GetInstance().showDpad);
			PanelSetting s = Object.FindObjectOfType<PanelSetting>();
			if (s != null) w.WriteLine("setting panel: music icon " + s.imgMusic.sprite?.name + ", sound icon " + s.imgSfx.sprite?.name + ", pad toggle " + (s.showDpad.isOn ? "on" : "off"));
		}
	}

	/// <summary>The canvas of a Screen Space - Camera canvas: in front of its camera, one canvas unit a screen pixel.</summary>
	public class CanvasOnCamera : MonoBehaviour
	{
		void Awake() { Place(); }
		void LateUpdate() { Place(); }
		void Place()
		{
			Camera cam = GetComponent<Canvas>().worldCamera;
			float k = 2 * cam.orthographicSize / Screen.height;
			transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, 0);
			transform.localScale = new Vector3(k, k, 1);
		}
	}

	/// <summary>Logs what the player sees change under the controls: the focused player and how far and which way he ran while the
	/// knob was pushed, who holds the ball and where it flies, the control mode, the clock stopping and running, the camera size
	/// and the settings.</summary>
	public class ControlsWatch : MonoBehaviour
	{
		GameController mGc;
		GameObject mFocus, mHolder;
		Vector2 mRunFrom, mBallTo;
		int mMode;
		bool mPad;
		float mScale = 1, mSize, mAngle = float.NaN;
		string mSettings, mAnim;

		public static Vector2 Pos(GameObject go) { return go.GetComponent<BasePlayerScript>().GetCurrentPosition(); }
		public static string At(GameObject go) { return go == null ? "none" : go.name + " at " + Pos(go); }
		public static string Mode(int m) { return m == GameController.MODE_ATTACK ? "attack" : m == GameController.MODE_DEFENSE ? "defense" : "goalkeeper"; }
		static string Deg(float rad) { return (rad * Mathf.Rad2Deg).ToString("F0") + " deg"; }
		static void Log(string s) { UnityEngine.Debug.Log(s); }

		void Start()
		{
			mGc = FindObjectOfType<GameController>();
			mMode = mGc.mControlMode;
			mSize = Camera.main.orthographicSize;
		}

		void Update()
		{
			MatchSceneScript m = MatchSceneScript.Instance;
			if (Time.timeScale != mScale) { mScale = Time.timeScale; Log("time scale " + mScale + ", clock " + m.mMatchCountTime.ToString("F1") + " s"); }
			if (Camera.main.orthographicSize != mSize) { mSize = Camera.main.orthographicSize; Log("camera size " + mSize); }
			GGSoundManager snd = GGSoundManager.getInstance();
			string settings = "music " + snd.isMusicOn + ", sfx " + snd.isSFXOn + ", pad " + UserModel.GetInstance().showDpad;
			if (settings != mSettings) { if (mSettings != null) Log("settings: " + settings); mSettings = settings; }
			TeamAI team = mGc.mTeamAiUnderControl;
			if (team == null || m.mGameStats == null) return;
			BallScript ball = m.mGameStats.GetBallScript();
			if (ball.mPointTo != mBallTo) { mBallTo = ball.mPointTo; Log("ball flies from " + ball.mPointFrom + " to " + mBallTo + (ball.onAir ? " in the air" : "")); }
			GameObject holder = m.mGameStats.GetPlayerHasBall();
			if (holder != mHolder) { mHolder = holder; if (holder != null) Log("ball held by " + At(holder)); }
			if (mGc.tmpPad.activeSelf != mPad) { mPad = !mPad; Log(mPad ? "pad shown under the thumb at " + (Vector2)Camera.main.WorldToScreenPoint(mGc.tmpPad.transform.position) : "pad hidden"); }
			if (mGc.mControlMode != mMode) { mMode = mGc.mControlMode; Log("controls: " + Mode(mMode) + " mode"); }
			GameObject focus = team.GetFocusPlayer();
			float angle = mGc.GetKnobAngle();
			bool turned = float.IsNaN(angle) != float.IsNaN(mAngle) || (!float.IsNaN(angle) && Vector2.Angle(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)), new Vector2(Mathf.Cos(mAngle), Mathf.Sin(mAngle))) > 20);
			if ((turned || focus != mFocus) && mFocus != null && !float.IsNaN(mAngle))
			{
				Vector2 d = Pos(mFocus) - mRunFrom;
				Log("knob at " + Deg(mAngle) + ": " + mFocus.name + " ran " + d + " (way " + Deg(Mathf.Atan2(d.y, d.x)) + ") to " + Pos(mFocus));
			}
			string anim = focus == null ? null : focus.GetComponentInChildren<Animator>().CurrentState;
			if (focus == mFocus && anim != mAnim && anim != null && !anim.StartsWith("Ide") && !anim.StartsWith("Run") && !anim.StartsWith("Walk"))
				Log(focus.name + " plays " + anim + " at " + Pos(focus) + (holder != null && holder != focus ? ", ball held by " + At(holder) : ""));
			mAnim = anim;
			if (focus != mFocus) Log("focus: " + At(focus));
			if (turned || focus != mFocus) { mAngle = angle; mFocus = focus; if (focus != null) mRunFrom = Pos(focus); }
		}
	}
}
