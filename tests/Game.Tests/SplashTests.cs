/*
 * Checks the splash scene with a fresh prefs file: before three seconds it shows the version text,
 * and shortly after three seconds it has switched to the home scene.
 */
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class SplashTests
	{
		[Fact]
		public void SplashShowsVersionThenLoadsHomeAfterThreeSeconds()
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
			var runner = new Runner(new StringWriter());
			runner.Start("SplashScene");
			// The two waits, 2.9 and then 0.2, fall on either side of three seconds, so the switch
			// must happen between 2.9 and 3.1.
			runner.RunFor(2.9f);
			Assert.Equal("SplashScene", Engine.CurrentScene);
			Assert.Equal("1.0.11", GameObject.Find("TextVersion").GetComponent<Text>().text);
			runner.RunFor(0.2f);
			Assert.Equal("HomeScene", Engine.CurrentScene);
		}
	}
}
