using UnityEngine.UI;
using weldarel;

/// <summary>
/// A player's cell in the unlock popup; a click opens that player's profile.
/// </summary>
public class CellItem : ADownload
{
    public PlayerModel mPlayer;
    public Text labelName;
    public Text labelLevel;
    public Text labelStrength;
    public Text labelType;
    public int idItem;

    public void playerClick()
    {
        ProfileScene1.currentId = idItem;
        loadScene("ProfileScene");
    }
}
