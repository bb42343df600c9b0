/*
 * Pairs a goalkeeper script with its controller, points the controller at that script, and caches
 * the script's player id.
 */
using UnityEngine;

class GkScriptWrapper
{
    public GoalKeeperScript mGs;
    public GoalKeeperControllerScript mGc;
    public int mPlayerId = -1;

    /// <summary>
    /// Both arguments must be non-null, because each is dereferenced below.
    /// </summary>
    public GkScriptWrapper(GoalKeeperScript gs, GoalKeeperControllerScript gc)
    {
        mGs = gs;
        mGc = gc;
        mGc.mGs = gs;
        mPlayerId = gs.mPlayerId;
    }
}
