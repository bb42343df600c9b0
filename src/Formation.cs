using UnityEngine;
using weldarel;

/// <summary>
/// The pitch of the team screen: Slot1 (the goalkeeper) to Slot11, each holding an ItemPlayer.
/// </summary>
public class Formation : MonoBehaviour
{
    public void initTeam(PlayerModel[] players)
    {
        for (int i = 0; i < players.Length; i++)
        {
            ItemPlayer item = transform.Find("Slot" + (i + 1)).GetComponentInChildren<ItemPlayer>();
            item.mPlayer = players[i];
            item.viewName();
        }
    }

    /// <summary>
    /// Moves Slot2 to Slot11 to the formation's places, over time seconds (at once for 0).
    /// </summary>
    public void changeFormation(int id, float time)
    {
        float[] pos = DataBaseModel.getInstanse().getFormation(id).pos;
        for (int i = 0; i < 10; i++)
        {
            Transform slot = transform.Find("Slot" + (i + 2));
            Vector3 p = new Vector3(pos[2 * i], pos[2 * i + 1], 0);
            if (time > 0)
            {
                iTween.MoveTo(slot.gameObject, iTween.Hash("islocal", true, "position", p, "time", time));
            }
            else
            {
                slot.localPosition = p;
            }
        }
    }
}
