using UnityEngine;

using System.Collections.Generic;

using weldarel;

/// <summary>
/// Setup data and per-frame check for one guided drill; mDone is set once the drill's result has
/// been decided.
/// </summary>
public abstract class BaseTutorial
{
    public bool mDone = false;

    /// <summary>
    /// If not mate in tutorial use this
    /// </summary>
    public PlayerTutorialInfo mGkDataMate = null;

    /// <summary>
    /// Not use
    /// </summary>
    public PlayerTutorialInfo mGkDataOpponent = null;

    /// <summary>
    /// Called each frame while the drill runs; deltaTime is passed in rather than read from Time.
    /// </summary>
    public abstract void UpdateTutorial( float deltaTime );

    /// <summary>
    /// Colour indices for the player's side and the opponents' side.
    /// </summary>
    public int mColorPlayer = 2;
    public int mColorOpp = 5;

    public TutorialType mTutorialType = TutorialType.TutorialDribble;
    public List<PlayerTutorialInfo> mLstPlayerDataMate = new List<PlayerTutorialInfo>();
    public List<PlayerTutorialInfo> mLstPlayerDataOpponent = new List<PlayerTutorialInfo>();

    /// <summary>
    /// For dribble and success
    /// </summary>
    public List<Vector2> mLstCheckPoint = new List<Vector2>();

    public Vector2 mBallPosition = Vector2.zero;
}
