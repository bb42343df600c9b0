using UnityEngine;
using UnityEngine.UI;



public class MileStoneItem : ADownload {

    //View
    public Text level;
    public Image progress;
    public Image star;
    public Image bus;
    public Image unlock;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StoneClicked() {
        // Resets time scale to normal, so the toast appears even if the game was paused.
        Time.timeScale = 1;
        toastMsg("Upgrade your team to level " + level.text + " to unlock this Skill!");
    }
}
