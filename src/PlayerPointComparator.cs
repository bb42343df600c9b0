/*
 * Settles contested football actions, such as shoulder pushes, slides, aerial duels,
 * interceptions, special shots and goalkeeper saves, by reading stats from each GameObject's
 * BasePlayerScript and turning them into a chance value for Utils.GetAChance. Most public methods
 * only choose which stats to compare and which chance band to use, then hand off to CanWin for two
 * players or CanSuccess for one. The goalkeeper methods build their own chance and add a distance
 * term scaled by the goal width from MatchSceneScript.Instance. No state is kept, every call makes
 * a fresh roll, and no method checks the fetched BasePlayerScript for null.
 */
using UnityEngine;

public class PlayerPointComparator
{
    public PlayerPointComparator()
    {
    }

    /// <summary>
    /// Prints two separator lines around each contest so its Debug.Log output stands apart in the
    /// console.
    /// </summary>
    private static void LOG_DASH() {
        Debug.Log("================================================================");
        Debug.Log("================================================================");
    }

    /// <summary>
    /// Pits the pusher's tackle points against the target's dribble points in a 30 to 95 band. A
    /// target flagged mStayStill loses outright, and that return comes before any stat is read or
    /// the closing separator is logged.
    /// </summary>
    public static bool DoPushShoulderSuccess(GameObject goPush, GameObject goBePushed) {
        BasePlayerScript playerPush = goPush.GetComponent<BasePlayerScript>();
        BasePlayerScript playerBePushed = goBePushed.GetComponent<BasePlayerScript>();

        LOG_DASH();
        Debug.Log("------------ SHOULDER PUSH COMPETE: " + goPush.name + " push " + goBePushed.name);

        if (playerBePushed.mStayStill) {
            Debug.Log("------------ SHOULDER PUSH point compare success due to StayStill");
            return true;
        }
        float point1 = playerPush.GetStatsPointTackle();
        float point2 = playerBePushed.GetStatsPointDribble();

        bool bSuccess = CanWin(point1, point2, Constants.MAX_POINT_PLAYER, 30, 95);
        LOG_DASH();

        return bSuccess;
    }

    /// <summary>
    /// Works like the shoulder push, tackle against dribble with the same mStayStill shortcut, but
    /// with a higher floor: the band is 40 to 95, so even a much weaker slider starts at 40.
    /// </summary>
    public static bool DoSlideSuccess(GameObject goSlide, GameObject goBeSlided) {
        BasePlayerScript playerSlide = goSlide.GetComponent<BasePlayerScript>();
        BasePlayerScript playerBeSlided = goBeSlided.GetComponent<BasePlayerScript>();

        LOG_DASH();
        Debug.Log("------------ SLIDE COMPETE: " + goSlide.name + " slide " + goBeSlided.name);

        if (playerBeSlided.mStayStill) {
            Debug.Log("------------ SLIDE point compare success due to StayStill");
            return true;
        }

        float point1 = playerSlide.GetStatsPointTackle();
        float point2 = playerBeSlided.GetStatsPointDribble();

        bool bSuccess = CanWin(point1, point2, Constants.MAX_POINT_PLAYER, 40, 95);
        LOG_DASH();

        return bSuccess;
    }

    /// <summary>
    /// Returns the mPlayerId of the winner instead of a bool. Each player competes with the larger
    /// of their tackle and dribble points, and a lost roll hands the ball to player 2, so equal
    /// points give player 1 the midpoint chance of 62.5, truncated to 62.
    /// </summary>
    public static int CheckWinAirBall(GameObject goPlayer1, GameObject goPlayer2) {
        BasePlayerScript player1 = goPlayer1.GetComponent<BasePlayerScript>();
        BasePlayerScript player2 = goPlayer2.GetComponent<BasePlayerScript>();

        float point1 = player1.GetStatsPointTackle() > player1.GetStatsPointDribble() ? player1.GetStatsPointTackle() : player1.GetStatsPointDribble(); 
        float point2 = player2.GetStatsPointTackle() > player2.GetStatsPointDribble() ? player2.GetStatsPointTackle() : player2.GetStatsPointDribble();

        LOG_DASH();
        Debug.Log("------------ AIR BALL COMPETE: " + goPlayer1.name + " vs " + goPlayer2.name);

        bool isWin = CanWin(point1, point2, Constants.MAX_POINT_PLAYER, 30, 95);

        Debug.Log("------------ Is player 1 win: " + isWin);
        LOG_DASH();

        if (isWin)
            return player1.mPlayerId;
        else
            return player2.mPlayerId;
    }

    /// <summary>
    /// Uses the best of the player's shoot, tackle and dribble points, so one strong stat is
    /// enough. The 50 to 80 band means a player at zero points still gets 50.
    /// </summary>
    public static bool DoHeaderSuccess(GameObject goPlayerHeader) {
        BasePlayerScript player = goPlayerHeader.GetComponent<BasePlayerScript>();
        float point = player.GetStatsPointShoot();

        if (player.GetStatsPointTackle() > point) {
            point = player.GetStatsPointTackle();
        }

        if (player.GetStatsPointDribble() > point) {
            point = player.GetStatsPointDribble();
        }

        LOG_DASH();
        Debug.Log("------------ CHANCE TO MAKE HEADER: " + goPlayerHeader.name);

        bool bSuccess = CanSuccess(point, Constants.MAX_POINT_PLAYER, 50, 80);
        LOG_DASH();

        return bSuccess;
    }

    /// <summary>
    /// Same best-of-three-stats rule and 50 to 80 band as the header check; only the log label
    /// differs.
    /// </summary>
    public static bool DoBicycleKickSuccess(GameObject goPlayer) {
        BasePlayerScript player = goPlayer.GetComponent<BasePlayerScript>();
        float point = player.GetStatsPointShoot();

        if (player.GetStatsPointTackle() > point) {
            point = player.GetStatsPointTackle();
        }

        if (player.GetStatsPointDribble() > point) {
            point = player.GetStatsPointDribble();
        }

        LOG_DASH();
        Debug.Log("------------ CHANCE TO MAKE BICYCLE KICK: " + goPlayer.name);

        bool bSuccess = CanSuccess(point, Constants.MAX_POINT_PLAYER, 50, 80);
        LOG_DASH();

        return bSuccess;
    }

    /// <summary>
    /// Again takes the highest of shoot, tackle and dribble and rolls in the 50 to 80 band.
    /// </summary>
    public static bool DoSlideShotSuccess(GameObject goPlayerHeader) {
        BasePlayerScript player = goPlayerHeader.GetComponent<BasePlayerScript>();
        float point = player.GetStatsPointShoot();

        if (player.GetStatsPointTackle() > point) {
            point = player.GetStatsPointTackle();
        }

        if (player.GetStatsPointDribble() > point) {
            point = player.GetStatsPointDribble();
        }

        LOG_DASH();
        Debug.Log("------------ CHANCE TO MAKE SLIDE SHOT: " + goPlayerHeader.name);

        bool bSuccess = CanSuccess(point, Constants.MAX_POINT_PLAYER, 50, 80);
        LOG_DASH();

        return bSuccess;
    }

    /// <summary>
    /// Uses shoot points alone in a 35 to 60 band, so a player at maxPoint reaches 60.
    /// </summary>
    public static bool CanMakeShootSkill(GameObject goPlayer) {
        BasePlayerScript player = goPlayer.GetComponent<BasePlayerScript>();
        float point = player.GetStatsPointShoot();

        LOG_DASH();
        Debug.Log("------------ CHANCE TO MAKE SKILL SHOOT: " + goPlayer.name);

        bool bSuccess = CanSuccess(point, Constants.MAX_POINT_PLAYER, 35, 60);
        LOG_DASH();
        return bSuccess;
    }

    /// <summary>
    /// Rolls on tackle points in a narrow 20 to 40 band; the log names the player as a goalkeeper.
    /// </summary>
    public static bool CanMakeWallSkill(GameObject goPlayer) {
        BasePlayerScript player = goPlayer.GetComponent<BasePlayerScript>();
        float point = player.GetStatsPointTackle();

        LOG_DASH();
        Debug.Log("------------ CHANCE GK TO MAKE WALL SKILL: " + goPlayer.name);

        bool bSuccess = CanSuccess(point, Constants.MAX_POINT_PLAYER, 20, 40);
        LOG_DASH();
        return bSuccess;
    }

    /// <summary>
    /// Rolls on tackle points in the lowest band of this class, 10 to 30.
    /// </summary>
    public static bool CanMakeSlideSkill(GameObject goPlayer) {
        BasePlayerScript player = goPlayer.GetComponent<BasePlayerScript>();
        float point = player.GetStatsPointTackle();

        LOG_DASH();
        Debug.Log("------------ CHANCE PLAYER TO MAKE SLIDE SKILL: " + goPlayer.name);

        bool bSuccess = CanSuccess(point, Constants.MAX_POINT_PLAYER, 10, 30);
        LOG_DASH();

        return bSuccess;
    }

    /// <summary>
    /// Goalkeeper tackle points are compared with the shooter's shoot points, then a distance term
    /// is added. Ball flights shorter than 5.2 and a null shooter both count as blocked with no
    /// roll. A negative stat skips the formula: a negative keeper stat gives a chance value of 10,
    /// a negative shooter stat 90.
    /// </summary>
    public static bool CanGkBlockTheShoot(GameObject goGoalKeeper, GameObject goPlayerShoot, float distanceBallFromToGk, float distanceFly, bool onSkill = false) {
        float MIN_DISTANCE_NOT_BLOCK_CATCH = 5.2f;
        if (distanceFly < MIN_DISTANCE_NOT_BLOCK_CATCH) {
            return true;
        }
        if (goPlayerShoot == null)
        {
            Debug.Log("------- NULL SHOOT PLAYER --------");
            return true;
        }
        BasePlayerScript bpsGoalKeeper = goGoalKeeper.GetComponent<BasePlayerScript>();
        BasePlayerScript bpsPlayerShoot = goPlayerShoot.GetComponent<BasePlayerScript>();

        float pointGoalKeeper = bpsGoalKeeper.GetStatsPointTackle();
        float pointShootPlayer = bpsPlayerShoot.GetStatsPointShoot();

        if (pointGoalKeeper < 0) {
            return Utils.GetAChance(10);
        }

        if (pointShootPlayer < 0) {
            return Utils.GetAChance(90);
        }

        // A skill shot lowers the base from 30 to 20 and the distance swing from 25 to 20, so the
        // whole range shrinks from 5..90 to 0..75.
        float chanceBase = 30;
        float maxChanceDiff = 35;
        float maxChanceDiffDistance = 25;

        if (onSkill) {
            chanceBase = 20;
            maxChanceDiffDistance = 20;
        }

        // With both points non-negative, the keeper's share stays within 0..1, so the point term
        // adds 0 to 35. Example: equal points give 0.5 * 35 = 17.5, so the total is 47.5.
        float percentDiff = pointGoalKeeper + pointShootPlayer > 0 ? pointGoalKeeper / (pointGoalKeeper + pointShootPlayer) : 0.5f;
        float offsetChanceByDiffPoint = percentDiff * maxChanceDiff;
        float totalChancePreserve = chanceBase + offsetChanceByDiffPoint;

        if (totalChancePreserve > (chanceBase + maxChanceDiff))
        {
            totalChancePreserve = chanceBase + maxChanceDiff;
        }

        // Every distance threshold is a multiple of the goal width.
        float goalWidth = MatchSceneScript.Instance.mGameStats.mWayPoint.mGoalWidth;
        // The distance term is zero when the ball is exactly three goal widths from the keeper.
        float needMinDistanceToConsider = goalWidth * 3;

        float chanceDiffByDistance = 0;

        float needDistance = distanceBallFromToGk - needMinDistanceToConsider;
        float distanceNeedToMax = goalWidth * 2;
        // Each two goal widths moves the ratio by 1. With a width of 10 and a distance of 40, (40
        // - 30) / 20 = 0.5, worth +12.5, which lifts the 47.5 above to 60. At one width or closer
        // the clamp gives -1, the full penalty.
        float diffChance = needDistance / distanceNeedToMax;

        if (diffChance > 1) {
            diffChance = 1;
        }

        if (diffChance < -1) {
            diffChance = -1;
        }

        chanceDiffByDistance = maxChanceDiffDistance * diffChance;

        totalChancePreserve = totalChancePreserve + chanceDiffByDistance;

        // The int cast truncates, so 60.9 is rolled as 60.
        bool isSuccess = Utils.GetAChance((int)totalChancePreserve);

        LOG_DASH();
        Debug.Log("----------- GK BLOCK SHOT: " + goGoalKeeper.name + " try block shoot of "+ goPlayerShoot.name);
        Debug.Log("------------ BLOCK SHOOT base: " + chanceBase + " diff point: " + offsetChanceByDiffPoint + " diff by distance: " + chanceDiffByDistance + " total: " + totalChancePreserve + "   success : " + isSuccess);
        LOG_DASH();

        return isSuccess;
    }

    /// <summary>
    /// Same flow and early exits as CanGkBlockTheShoot, with a base of 35 and a distance swing of
    /// up to 30. Distance here can only add: nothing is gained until the ball is more than 2.5 goal
    /// widths away, and the full bonus arrives at 4.5 widths.
    /// </summary>
    public static bool CanGkBlockTheShoot_Old(GameObject goGoalKeeper, GameObject goPlayerShoot, float distanceBallFromToGk, float distanceFly, bool onSkill = false) {
        float MIN_DISTANCE_NOT_BLOCK_CATCH = 5.2f;
        if (distanceFly < MIN_DISTANCE_NOT_BLOCK_CATCH) {
            return true;
        }
        if (goPlayerShoot == null) {
            Debug.Log("------- NULL SHOOT PLAYER --------");
            return true;
        }
        BasePlayerScript bpsGoalKeeper = goGoalKeeper.GetComponent<BasePlayerScript>();
        BasePlayerScript bpsPlayerShoot = goPlayerShoot.GetComponent<BasePlayerScript>();

        float playerTackle = bpsGoalKeeper.GetStatsPointTackle();
        float playerShoot = bpsPlayerShoot.GetStatsPointShoot();

        if (playerTackle < 0) {
            return Utils.GetAChance(10);
        }

        if (playerShoot < 0) {
            return Utils.GetAChance(90);
        }

        float chanceBase = 35;
        float maxChanceDiff = 35;
        float maxChanceDiffDistance = 30;

        if (onSkill) {
            chanceBase = 20;
            maxChanceDiffDistance = 20;
        }

        float percentDiff = playerTackle + playerShoot > 0 ? playerTackle / (playerTackle + playerShoot) : 0.5f;
        float offsetChanceByDiffPoint = percentDiff * maxChanceDiff;
        float totalChancePreserve = chanceBase + offsetChanceByDiffPoint;
        if (totalChancePreserve > (chanceBase + maxChanceDiff)) {
            totalChancePreserve = chanceBase + maxChanceDiff;
        }

        float goalWidth = MatchSceneScript.Instance.mGameStats.mWayPoint.mGoalWidth;
        float needMinDistanceToConsider = goalWidth * 2.5f;

        float chanceDiffByDistance = 0;

        // At or inside 2.5 goal widths the distance term stays zero and there is no lower clamp;
        // nearer shots are never penalised.
        if (distanceBallFromToGk > needMinDistanceToConsider) {
            float needDistance = distanceBallFromToGk - needMinDistanceToConsider;
            float distanceNeedToMax = goalWidth * 2;
            float diffChance = needDistance / distanceNeedToMax;

            if (diffChance > 1) {
                diffChance = 1;
            }

            chanceDiffByDistance = maxChanceDiffDistance * diffChance;
        }

        totalChancePreserve = totalChancePreserve + chanceDiffByDistance;

        bool isSuccess = Utils.GetAChance((int)totalChancePreserve);

        LOG_DASH();
        Debug.Log("----------- GK BLOCK SHOT: " + goGoalKeeper.name + " try block shoot of " + goPlayerShoot.name);
        Debug.Log("------------ BLOCK SHOOT base: " + chanceBase + " diff point: " + offsetChanceByDiffPoint + " diff by distance: " + chanceDiffByDistance + " total: " + totalChancePreserve + "   success : " + isSuccess);
        LOG_DASH();

        return isSuccess;
    }


    /// <summary>
    /// An interception weighs the interceptor's tackle points against the passer's pass points in a
    /// 30 to 80 band, so a tie gives 55.
    /// </summary>
    public static bool DoInteruptLowPassSuccess(GameObject goInterupt, GameObject goPass) {
        BasePlayerScript playerInterupt = goInterupt.GetComponent<BasePlayerScript>();
        BasePlayerScript playerPass = goPass.GetComponent<BasePlayerScript>();

        float point1 = playerInterupt.GetStatsPointTackle();
        float pointCompare = playerPass.GetStatsPointPass();

        LOG_DASH();
        Debug.Log("------------ INTERUPT LOW PASS CHECK: " + goInterupt.name + " interfere " + goPass.name);

        bool isSuccessInterupt = CanWin(point1, pointCompare, Constants.MAX_POINT_PLAYER, 30, 80);
        LOG_DASH();

        return isSuccessInterupt;
    }

    /// <summary>
    /// A catch uses the raw point gap rather than a share: 50 plus the difference as a percentage
    /// of Constants.MAX_POINT_PLAYER. Short flights under 5.2 count as caught. A null shooter rolls
    /// a chance value of 50 instead of succeeding outright, and this method logs nothing.
    /// </summary>
    public static bool CanGkCatchedTheShoot(GameObject goGoalKeeper, GameObject goPlayerShoot, float distanceToGk, float distanceFly) {
        float MIN_DISTANCE_NOT_BLOCK_CATCH = 5.2f;
        if (distanceFly < MIN_DISTANCE_NOT_BLOCK_CATCH) {
            return true;
        }
        if (goPlayerShoot == null) {
            Debug.Log("------- NULL SHOOT PLAYER --------");
            return Utils.GetAChance(50);
        }
        BasePlayerScript bpsGoalKeeper = goGoalKeeper.GetComponent<BasePlayerScript>();
        BasePlayerScript bpsPlayerShoot = goPlayerShoot.GetComponent<BasePlayerScript>();

        float playerTackle = bpsGoalKeeper.GetStatsPointTackle();
        float playerShoot = bpsPlayerShoot.GetStatsPointShoot();

        float chanceBase = 50;

        float diffPoint = playerTackle - playerShoot;

        // Nothing clamps the result. A gap of a quarter of maxPoint adds 25, giving 75, and a
        // negative gap pulls the chance below 50.
        float percentDiff = diffPoint / Constants.MAX_POINT_PLAYER;
        float offsetChanceByDiffPoint = percentDiff * 100;
        float totalChancePreserve = chanceBase + offsetChanceByDiffPoint;

        float goalWidth = MatchSceneScript.Instance.mGameStats.mWayPoint.mGoalWidth;
        float needMinDistanceToConsider = goalWidth * 2;
        float maxChanceAddbyDistance = 20;
        float chanceDiffByDistance = 0;

        // Beyond two goal widths up to 20 is added, reaching the full amount at 3.5 widths. With a
        // width of 10 and a distance of 27.5, (27.5 - 20) / 15 = 0.5 adds 10.
        if (distanceToGk > needMinDistanceToConsider) {
            float needDistance = distanceToGk - needMinDistanceToConsider;
            float distanceNeedToMax = goalWidth * 1.5f;
            float diffChance = needDistance / distanceNeedToMax;

            if (diffChance > 1) {
                diffChance = 1;
            }

            chanceDiffByDistance = maxChanceAddbyDistance * diffChance;
        }

        totalChancePreserve = totalChancePreserve + chanceDiffByDistance;

        bool isSuccess = Utils.GetAChance((int)totalChancePreserve);

        return isSuccess;
    }

    /// <summary>
    /// The chance grows linearly from the base at zero points to the max at maxPoint. Example: a
    /// point of half of maxPoint with a 50 to 80 band gives 50 + 0.5 * 30 = 65. Points above
    /// maxPoint or below zero push past the band, since nothing clamps them.
    /// </summary>
    static bool CanSuccess(float playerPoint, float maxPoint, float chanceSuccessBase = 40, float chanceSuccessMax = 80) {
        float chanceSuccess = 0;
        float percentDiffPoint = 0;

        string textNotifyPoint = string.Empty;

        // An inverted or empty band falls back to the base chance, and then the log line carries
        // only the success flag, because textNotifyPoint is never filled.
        if (chanceSuccessMax > chanceSuccessBase)
        {
            float maxDiffPoints = chanceSuccessMax - chanceSuccessBase;
            percentDiffPoint = (playerPoint / (maxPoint * 1f)) * maxDiffPoints;
            chanceSuccess = chanceSuccessBase + percentDiffPoint;

            textNotifyPoint = string.Format("------ Player Point:{0}, chanceBase:{1}, chance Max:{2}, Offset Chance: {3}, Chance success:{4}", playerPoint, chanceSuccessBase, chanceSuccessMax, percentDiffPoint, chanceSuccess);
        }
        else
        {
            chanceSuccess = chanceSuccessBase;
        }

        bool isSuccess = Utils.GetAChance((int)chanceSuccess);
        textNotifyPoint = textNotifyPoint + " Is success: " + isSuccess;

        Debug.Log(textNotifyPoint);

        return isSuccess;
    }

    static bool CanWin(float point1, float pointCompare, float maxPoint, float chanceSuccessBase = 30, float chanceSuccessMax = 80) {
        float chanceSuccess = 0;
        float percentDiffPoint = 0;

        string textNotifyPoint = string.Empty;

        if (chanceSuccessMax > chanceSuccessBase)
        {
            // diff feeds only the log message; the roll itself uses the share computed below.
            float diff = point1 - pointCompare;
            float maxDiffPoints = chanceSuccessMax - chanceSuccessBase;

            // The odds scale by point1's share of the combined points, not by the raw difference.
            // Example: 600 vs 200 with base 30 and max 95 gives 30 + 0.75 * 65 = 78.75, then 78
            // after truncation. Equal points always land halfway between base and max, both points
            // at zero too.
            percentDiffPoint = (point1 + pointCompare > 0 ? point1 / (point1 + pointCompare) : 0.5f) * maxDiffPoints;
            chanceSuccess = chanceSuccessBase + percentDiffPoint;

            textNotifyPoint = string.Format("------ Point 1:{0} , Point 2:{1}, chanceBase:{2}, chance Max:{3}, Diff Point:{4}, Diff Percent: {5}, Chance success:{6}", point1, pointCompare, chanceSuccessBase, chanceSuccessMax, diff, percentDiffPoint, chanceSuccess);
        }
        else {
            // With an empty or inverted band the two points are ignored and the base chance alone
            // is rolled.
            chanceSuccess = chanceSuccessBase;
        }  

        bool isSuccess = Utils.GetAChance((int)chanceSuccess);
        textNotifyPoint = textNotifyPoint + " Is success: " + isSuccess;

        Debug.Log(textNotifyPoint);

        return isSuccess;
    }
}
