// Stand-in for the Google Analytics SDK for Unity (GoogleAnalyticsV3): sends nothing, only logs a
// Debug line.
public class GoogleAnalyticsV3
{
    public void LogScreen(string title)
    {
        UnityEngine.Debug.Log("GoogleAnalytics screen: " + title);
    }
}
