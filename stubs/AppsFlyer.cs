// Stand-in for the AppsFlyer Unity SDK (install attribution): keeps the dev key and gives this install's id.
using UnityEngine;

public class AppsFlyer
{
	private static string mDevKey;

	public static void setAppsFlyerKey(string key)
	{
		mDevKey = key;
	}

	/// <summary>
	/// Made on first call as "install time in ms-random number", like the SDK's ids, and kept in PlayerPrefs.
	/// </summary>
	public static string getAppsFlyerId()
	{
		string id = PlayerPrefs.GetString("AppsFlyerId", "");
		if (id == "") {
			id = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + System.Random.Shared.NextInt64(1000000000000000000L, long.MaxValue);
			PlayerPrefs.SetString("AppsFlyerId", id);
			PlayerPrefs.Save();
		}
		return id;
	}
}
