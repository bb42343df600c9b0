using UnityEngine;
using UnityEngine.UI;
using weldarel;



public class CellItemLvlUp : ADownload {

    //M
    public PlayerModel mPlayer;

    //View
    public Text labelName;
    public Text labelSkill;
    public Text labelLevelUp;
    public Image skill;

    //Controll
    public int idSkill;
    public int idItem;

   // Use this for initialization
   void Start()
   {
        
   }

	// Update is called once per frame
	void Update () {

	}

	public void playerClick(){
		// Sets the static selection index before the scene loads, so the profile screen opens on
		// this player.
		ProfileScene1.currentId = idItem;
        loadScene("ProfileScene");
	}
}
