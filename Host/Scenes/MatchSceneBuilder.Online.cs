using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host.Scenes
{
	/// <summary>--online A|B[:SPEED]: an online match (StaticData.mMultiPlayer) joined to the match server; A is the host side,
	/// B the client. Its frames keep pace with the wall clock (SPEED times real time, default 1), as both players' games do.</summary>
	public partial class MatchSceneBuilder
	{
		public static string Online;

		partial void BuildOnline(GameObject scripts)
		{
			StaticData.mMultiPlayer = Online != null;
			if (Online == null) return;
			string[] p = Online.Split(':');
			scripts.GetComponent<MatchSceneScript>().mSideOfPlayer = p[0] == "B" ? GameSide.B : GameSide.A;
			scripts.AddComponent<OnlinePace>().mSpeed = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
		}
	}

	/// <summary>Holds each frame back until the wall clock (times mSpeed) has caught up with the game's clock.</summary>
	public class OnlinePace : MonoBehaviour
	{
		public float mSpeed = 1f;
		Stopwatch mClock;
		float mStart;

		void Update()
		{
			if (mClock == null) { mClock = Stopwatch.StartNew(); mStart = Time.unscaledTime; }
			int ahead = (int)(((Time.unscaledTime - mStart) / mSpeed - mClock.Elapsed.TotalSeconds) * 1000);
			if (ahead > 0) Thread.Sleep(ahead);
		}
	}
}
