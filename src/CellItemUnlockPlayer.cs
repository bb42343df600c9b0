using UnityEngine;
using UnityEngine.UI;
using weldarel;



public class CellItemUnlockPlayer : ADownload {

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
        // Opens the club screen with no selection carried over.
        loadScene("MyClubScene");
	}
}
