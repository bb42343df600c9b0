using UnityEngine;
using UnityEngine.UI;
using weldarel;

/// <summary>
/// A player's label in a formation slot: shows his name, his strength or his condition.
/// </summary>
public class ItemPlayer : MonoBehaviour
{
    // By status; the match gives these stamina caps of 5, 4, 3, 6 and 7 (PlayerScript).
    private static readonly string[] STATUS_NAMES = { "Good", "Normal", "Tired", "Great", "Super" };

    public PlayerModel mPlayer;
    public Text labelName;

    public void viewName()
    {
        labelName.text = mPlayer.playerName;
    }

    public void viewStats()
    {
        labelName.text = "" + mPlayer.getStrength();
    }

    public void viewStatus()
    {
        labelName.text = STATUS_NAMES[mPlayer.status];
    }
}
