/*
 * Pairs a player script with its controller, points the controller at that script, and caches the
 * script's player id.
 */
using UnityEngine;

class PlayerScriptWrapper
{
    public PlayerScript mPs;
    public PlayerControllerScript mPc;
    public int mPlayerId = -1;

    /// <summary>
    /// Both arguments must be non-null, because each is dereferenced below.
    /// </summary>
    public PlayerScriptWrapper(PlayerScript ps, PlayerControllerScript pc)
    {
        mPs = ps;
        mPc = pc;
        mPc.mPs = ps;
        mPlayerId = ps.mPlayerId;
    }
}
