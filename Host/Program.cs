using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The start: does what Unity does for the game. Usage:
	///   Host &lt;Scene&gt; [--seconds N] [--dt S] [--seed N] [--prefs FILE] [--follow] [--mode M] [--online A|B[:SPEED]] [--skill ID] [input...]
	/// input, in order: wait=N (run N seconds), click=PATH, key=KEYCODE, slider=PATH:VALUE,
	///   down=PATH@X,Y  up=PATH@X,Y  drag=PATH@X1,Y1:X2,Y2[:SECONDS]  (screen points in pixels)
	/// </summary>
	public class Runner
	{
		readonly TextWriter mOut;
		readonly Dictionary<string, SceneBuilder> mScenes;
		public readonly List<string> ScenesLoaded = new List<string>();
		public SceneBuilder Current;
		public float Dt = 1f / 30f;
		/// <summary>The random seed of a start (--seed, else the setting GAME_SEED, else 1), so that a run can be repeated.</summary>
		public int Seed = int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int seed) ? seed : 1;
		float mSeconds = -1;
		bool mFollow;

		/// <summary>A new start of the program: the game's static state is put back as a new process has it.</summary>
		public Runner(TextWriter output)
		{
			mOut = output;
			mScenes = SceneBuilder.All().ToDictionary(s => s.Name);
			ResetGameStatics();
		}

		/// <summary>The game's static state as a new process has it: the fields of the classes with no initializer back to
		/// their defaults (the screens' hand-overs and the singletons: player data, database, sound settings, the match),
		/// the ones that the screens and the match change to their initial values.</summary>
		static void ResetGameStatics()
		{
			foreach (Type t in typeof(MatchSceneScript).Assembly.GetTypes())
				if (t.TypeInitializer == null && !t.IsGenericTypeDefinition)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			StaticData.mMultiPlayer = StaticData.mAiStupidMode = StaticData.setWeather = false;
			StaticData.matchWeather = Weather.FINE;
			PanelWeatherSelect.weatherIndex = -1;
			WheelScene.enableButtonSpin = true;
			CacheSceneSquad.backScene = "HomeScene";
			Constants.RatioPlayer = 1f;
			GameController.mStrStaticDebug = string.Empty;
		}

		public static int Main(string[] args)
		{
			if (args.Length == 0) { Console.WriteLine("usage: Host <Scene> [options] [input...] | Host --match-server [PORT]"); return 2; }
			if (args[0] == "--match-server")
			{
				MatchServerStub.Run(args.Length > 1 ? int.Parse(args[1]) : int.Parse(Environment.GetEnvironmentVariable("MATCH_SERVER_PORT") ?? "7777"), Console.WriteLine);
				return 0;
			}
			return new Runner(Console.Out).Run(args);
		}

		public int Run(params string[] args)
		{
			var input = new List<string>();
			for (int i = 1; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--seconds": mSeconds = F(args[++i]); break;
					case "--dt": Dt = F(args[++i]); break;
					case "--seed": Seed = int.Parse(args[++i]); break;
					case "--prefs": PlayerPrefs.FilePath = args[++i]; break;
					case "--follow": mFollow = true; break;
					case "--online": Scenes.MatchSceneBuilder.Online = args[++i]; break;
					case "--mode": Scenes.MatchSceneBuilder.Mode = (GameMode)Enum.Parse(typeof(GameMode), "MODE_" + args[++i]); break;
					case "--skill": Scenes.MatchSceneBuilder.SkillId = int.Parse(args[++i]); break;
					default: input.Add(args[i]); break;
				}
			}
			Scenes.MatchSceneBuilder.InputGiven = input.Count > 0;
			Start(args[0]);
			Engine.Frame(Dt);
			foreach (string item in input)
			{
				if (Engine.QuitRequested) break;
				Apply(item);
			}
			string scene = Engine.CurrentScene;
			float seconds = mSeconds >= 0 ? mSeconds : Current?.DefaultSeconds ?? 5f;
			RunFor(seconds, () => !mFollow && Engine.CurrentScene != scene);
			PlayerPrefs.Save();
			Report();
			return 0;
		}

		/// <summary>Resets the engine and loads the first scene, as the player starting the game.</summary>
		public void Start(string scene)
		{
			Engine.Reset();
			UnityEngine.Random.InitState(Seed);
			PlayerPrefs.Reload();
			global::Debug.isDebugBuild = true;
			Engine.LogSink = s => mOut.WriteLine("[" + Time.unscaledTime.ToString("F2", CultureInfo.InvariantCulture).PadLeft(7) + "] " + s);
			string res = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Resources.Folders.Contains(res)) Resources.Folders.Add(res);
			foreach (SceneBuilder b in mScenes.Values) b.RegisterPrefabs();
			Engine.SceneLoader = Load;
			Engine.BeforeUnload = s => Report();
			Engine.LoadScene(scene);
		}

		void Load(string name)
		{
			ScenesLoaded.Add(name);
			mOut.WriteLine("== scene: " + name + " ==");
			mScenes.TryGetValue(name, out Current);
			if (Current == null) mOut.WriteLine(name + ": this code has no scripts for it; the Host builds it empty");
			else Current.Build();
		}

		/// <summary>Runs frames for the given seconds of real (unscaled) time, or until stop says so.</summary>
		public void RunFor(float seconds, Func<bool> stop = null)
		{
			float end = Time.unscaledTime + seconds - Dt / 2;
			while (Time.unscaledTime < end && !Engine.QuitRequested && (stop == null || !stop())) Engine.Frame(Dt);
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		static Vector2 P(string s) { string[] p = s.Split(','); return new Vector2(F(p[0]), F(p[1])); }

		public static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) throw new ArgumentException("no active object '" + path + "' in the scene");
			return go;
		}

		public void Apply(string item)
		{
			int eq = item.IndexOf('=');
			string verb = eq < 0 ? item : item.Substring(0, eq), arg = eq < 0 ? "" : item.Substring(eq + 1);
			mOut.WriteLine("> " + item);
			switch (verb)
			{
				case "wait": RunFor(F(arg)); return;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
					Engine.Frame(Dt);
					Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
					return;
				case "click": Click(Find(arg)); break;
				case "slider":
					{
						int c = arg.LastIndexOf(':');
						Find(arg.Substring(0, c)).GetComponent<Slider>().value = F(arg.Substring(c + 1));
						break;
					}
				case "down":
				case "up":
					{
						string[] p = arg.Split('@');
						var e = new PointerEventData { position = p.Length > 1 ? P(p[1]) : Vector2.zero };
						foreach (var h in Find(p[0]).GetComponents<IPointerDownHandler>()) if (verb == "down") h.OnPointerDown(e);
						foreach (var h in Find(p[0]).GetComponents<IPointerUpHandler>()) if (verb == "up") h.OnPointerUp(e);
						Fire(Find(p[0]), verb == "down" ? EventTrigger.EventTriggerType.PointerDown : EventTrigger.EventTriggerType.PointerUp, e);
						break;
					}
				case "drag": Drag(arg); return;
				default: throw new ArgumentException("unknown input '" + item + "'");
			}
			Engine.Frame(Dt);
		}

		static void Fire(GameObject go, EventTrigger.EventTriggerType type, BaseEventData e)
		{
			foreach (EventTrigger t in go.GetComponents<EventTrigger>()) t.Fire(type, e);
		}

		/// <summary>A click as the event system delivers it: the button, toggle or click handler on the object.</summary>
		public static void Click(GameObject go)
		{
			Button b = go.GetComponent<Button>();
			Toggle t = go.GetComponent<Toggle>();
			if (b != null) b.Press();
			else if (t != null) t.Press();
			var e = new PointerEventData { position = Vector2.zero };
			foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(e);
			Fire(go, EventTrigger.EventTriggerType.PointerClick, e);
		}

		/// <summary>Pointer down, begin drag, drag steps over the given seconds, end drag and pointer up.</summary>
		void Drag(string arg)
		{
			string[] p = arg.Split('@');
			GameObject go = Find(p[0]);
			string[] pts = p[1].Split(':');
			Vector2 a = P(pts[0]), b = P(pts[1]);
			float secs = pts.Length > 2 ? F(pts[2]) : 0.3f;
			int steps = Math.Max(1, (int)Math.Round(secs / Dt));
			var e = new PointerEventData { position = a, pressPosition = a };
			foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(e);
			Fire(go, EventTrigger.EventTriggerType.PointerDown, e);
			e.dragging = true;
			foreach (var h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
			Fire(go, EventTrigger.EventTriggerType.BeginDrag, e);
			Engine.Frame(Dt);
			for (int i = 1; i <= steps && go; i++)
			{
				Vector2 n = Vector2.Lerp(a, b, (float)i / steps);
				e.delta = n - e.position; e.position = n;
				foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(e);
				Fire(go, EventTrigger.EventTriggerType.Drag, e);
				Engine.Frame(Dt);
			}
			e.dragging = false;
			foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
			Fire(go, EventTrigger.EventTriggerType.EndDrag, e);
			foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(e);
			Fire(go, EventTrigger.EventTriggerType.PointerUp, e);
			Engine.Frame(Dt);
		}

		/// <summary>What a player would see: the texts and panels on screen, then the scene's own state.</summary>
		public void Report()
		{
			mOut.WriteLine("== on screen at " + Time.unscaledTime.ToString("F2", CultureInfo.InvariantCulture) + " s, scene " + Engine.CurrentScene + " ==");
			foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
			{
				Text t = go.GetComponent<Text>();
				if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) mOut.WriteLine("text " + Kit.PathOf(go.transform) + " = \"" + t.text.Replace("\n", "\\n") + "\"");
			}
			foreach (Canvas c in Engine.SceneObjects().Where(g => g.activeInHierarchy && g.transform.parent == null).Select(g => g.GetComponent<Canvas>()).Where(c => c != null))
				mOut.WriteLine("panels on " + c.name + ": " + string.Join(", ", c.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
			Current?.Report(mOut);
		}
	}
}
