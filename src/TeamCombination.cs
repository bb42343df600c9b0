using weldarel;
using UnityEngine;

/// <summary>
/// This class is team's tactics combination
/// Such as
/// - player A pass to player B, while playerB catch the ball, playerC run to the endPoint and then playerB pass to playerC for scoring. Or playerD shooting from the endPoint.
///     => TeamThroughBall
/// - ...
/// 
/// It's helnp for coding AI
/// </summary>
public class TeamCombination{
    /// <summary>
    /// Combination ids held in mTeamCombination; -1 means no combination is active.
    /// </summary>
    public const int TEAM_12_PASS = 1;
    public const int TEAM_THROUGH_BALL = 2;
    public const int TEAM_HEADER = 3;

    public TeamThroughBall mThroughBallData;

    /// <summary>
    /// Only DecideMakeThroughBall sets a combination and ClearCombination resets it to -1. Clearing
    /// leaves mThroughBallData in place, so check this id before reading that data.
    /// </summary>
    public int mTeamCombination = -1;

    /// <summary>
    /// Marks the team as running a through ball: goPlayerPass plays the ball to goPlayerReceive,
    /// and pointPassEnd is where the pass should end.
    /// </summary>
    public void DecideMakeThroughBall(GameObject goPlayerPass, GameObject goPlayerReceive, Vector2 pointPassEnd) {
        mTeamCombination = TEAM_THROUGH_BALL;
        mThroughBallData = new TeamThroughBall(goPlayerPass, goPlayerReceive, pointPassEnd);
    }

    public void ClearCombination() {
        mTeamCombination = -1;
    }
}

/// <summary>
/// Through ball data for team combination
/// </summary>
public class TeamThroughBall {
    public GameObject mGoPlayerPass;
    public GameObject mGoPlayerReceive;
    public Vector2 mPointPassEnd;

    public TeamThroughBall(GameObject goPlayerPass, GameObject goPlayerReceive, Vector2 pointPassEnd) {
        mGoPlayerPass = goPlayerPass;
        mGoPlayerReceive = goPlayerReceive;
        mPointPassEnd = pointPassEnd;
    }
}
