/// <summary>
/// Settings and tables shared across scenes for the whole run.
/// </summary>
public static class StaticData
{
    public class DiamondMoney
    {
        public int diamond;
        public int money;
        public DiamondMoney(int diamond, int money) { this.diamond = diamond; this.money = money; }
    }

    public class MapBoss
    {
        public int iDPlayer;
        public MapBoss(int iDPlayer) { this.iDPlayer = iDPlayer; }
    }

    public static bool mMultiPlayer;
    public static bool mAiStupidMode;
    public static bool setWeather;
    public static Weather matchWeather = Weather.FINE;

    /// <summary>
    /// The six diamond-to-money offers of the cast-money popup.
    /// </summary>
    public static DiamondMoney[] diamondRendMoney = {
        new DiamondMoney(10, 10000), new DiamondMoney(20, 22000), new DiamondMoney(50, 60000),
        new DiamondMoney(100, 130000), new DiamondMoney(200, 280000), new DiamondMoney(500, 750000)
    };

    /// <summary>
    /// The boss of each chapter, by chapter id - 1 (players 37 to 39 of database.json).
    /// </summary>
    public static MapBoss[] mapRenIdplayer = { new MapBoss(37), new MapBoss(38), new MapBoss(39) };
}
