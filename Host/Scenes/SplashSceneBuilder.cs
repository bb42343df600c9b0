using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The first scene: the splash with its version text; StartUp sets up the plug-ins.</summary>
	public class SplashSceneBuilder : SceneBuilder
	{
		public override string Name { get { return "SplashScene"; } }
		public override void Build()
		{
			MainCamera();
			Canvas canvas = Canvas();
			Img("Splash", canvas.transform, "splash");
			Txt("TextVersion", canvas.transform);
			GameObject script = Obj("Script");
			script.AddComponent<SplashScene>();
			script.AddComponent<StartUp>();
		}
	}
}
