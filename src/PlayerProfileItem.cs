using UnityEngine;
using UnityEngine.UI;
using weldarel;

/// <summary>
/// A player's cell in the profile screen's grid; a click shows that player.
/// </summary>
public class PlayerProfileItem : MonoBehaviour
{
    public PlayerModel mPlayer;
    public int idItem;
    public Text labelName;
    public GameObject hover;

    public void playerClick()
    {
        ProfileScene1 scene = GameObject.Find("Script").GetComponent<ProfileScene1>();
        scene.selectItem(this);
        hover.SetActive(true);
        ProfileScene1.currentId = idItem;
        scene.initPlayer(mPlayer);
    }
}
