/// <summary>
/// The game's analytics: screen views go to Google Analytics.
/// </summary>
public class Analytics
{
    private static Analytics instance;
    public GoogleAnalyticsV3 googleAnalytics = new GoogleAnalyticsV3();

    public static Analytics getInstance()
    {
        if (instance == null)
        {
            instance = new Analytics();
        }
        return instance;
    }
}
