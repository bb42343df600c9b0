/// <summary>
/// The scene the squad screen returns to; whoever opens the squad screen sets it.
/// </summary>
public static class CacheSceneSquad
{
    public static string backScene = "HomeScene";
}
