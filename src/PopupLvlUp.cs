/*
 * Popup that, on Start, adds one prefab cell under gridView for each unlocked player whose skill
 * unlock level equals the team's current level. Each cell shows the player's name, that level, the
 * newly opened skill's name and icon from DataBaseModel, and the player's avatar. Both close and
 * okClick just destroy the popup.
 */
using UnityEngine;
using weldarel;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupLvlUp : ADownload {
	
	public Button confirm,cancel;
	public Text textDes;

	private List<CellItemLvlUp> listProfile;

	public RectTransform gridView;
	// Use this for initialization
	void Start () {
		initGird ();
	}

	void OnDestroy() {

	}

	// Update is called once per frame
	void Update () {
	}

	public void close()
	{
		Destroy(gameObject);
	}

	public void okClick()
	{
		Destroy(gameObject);
	}
	public void initGird()
	{
		listProfile=new List<CellItemLvlUp>();

		for (int i = 0; i < UserModel.GetInstance().listPlayer.Count; i++) {
			PlayerModel player = UserModel.GetInstance().listPlayer[i];
			if (player.unlock ==  1) {
				// A player matches only when unlock_skill5 or unlock_skill10 equals teamLevel
				// exactly, so players appear only at the level where a skill opens and not at
				// later levels.
				if(player.unlock_skill5== UserModel.GetInstance().teamLevel 
				   || player.unlock_skill10== UserModel.GetInstance().teamLevel)
				{
					var prefab = Resources.Load("Prefabs/ResultScene/CellPlayerLvlUp", typeof(Object));
					GameObject cell = Instantiate(prefab) as GameObject;
					cell.transform.SetParent(gridView, false);
					CellItemLvlUp cell_item = cell.GetComponent<CellItemLvlUp>();
					cell_item.mPlayer=player;
					// idItem holds the index into listPlayer, not the cell's position in the grid.
					cell_item.idItem=i;
					cell_item.labelName.text = player.playerName;
					cell_item.labelLevelUp.text = "Unlock at Level "+UserModel.GetInstance().teamLevel;
					// When both unlock values equal teamLevel, only skill_id5 is shown.
					if(player.unlock_skill5== UserModel.GetInstance().teamLevel )
					{
						cell_item.labelSkill.text= DataBaseModel.getInstanse().getSkillModel(player.skill_id5).skillName;
						cell_item.skill.sprite=Util.createSprite("Images/Skills/"+DataBaseModel.getInstanse().getSkillModel(player.skill_id5).icon);
					}
					else
						if(player.unlock_skill10== UserModel.GetInstance().teamLevel)
					{
						cell_item.labelSkill.text= DataBaseModel.getInstanse().getSkillModel(player.skill_id10).skillName;
						cell_item.skill.sprite=Util.createSprite("Images/Skills/"+DataBaseModel.getInstanse().getSkillModel(player.skill_id10).icon);
					}
					cell.GetComponentInChildren<AvatarPlayer>().initSkinPlayer(player.id,1,1);
					listProfile.Add(cell_item);
				}

			}
		}
	}


}
