/*
 * Popup that, on Start, fills gridView with one prefab cell per player whose map_unlock equals
 * currentMapUnlock minus one. Each cell shows name, level, strength, class name and avatar. Both
 * close and okClick destroy the popup.
 */
using UnityEngine;
using weldarel;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupUnlockPlayer : ADownload {
	
	public Button confirm,cancel;
	public Text textDes;

	private List<CellItem> listProfile;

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
		listProfile=new List<CellItem>();

		for (int i = 0; i < UserModel.GetInstance().listPlayer.Count; i++) {
			PlayerModel player = UserModel.GetInstance().listPlayer[i];
			// For example, with currentMapUnlock at 3, players whose map_unlock is 2 are listed.
			// Unlike PopupLvlUp, the unlock flag is not checked.
			if (player.map_unlock== UserModel.GetInstance().currentMapUnlock-1) {
					var prefab = Resources.Load("Prefabs/ResultScene/CellPlayerUnlock", typeof(Object));
					GameObject cell = Instantiate(prefab) as GameObject;
					cell.transform.SetParent(gridView, false);
					CellItem cell_item = cell.GetComponent<CellItem>();
					cell_item.mPlayer=player;
					cell_item.idItem=i;
					cell_item.labelName.text = player.playerName;
					cell_item.labelLevel.text = "Level:           "+player.level;
					cell_item.labelStrength.text = "Strength:      "+player.getStrength();
					cell_item.labelType.text=player.getplayerClassName();
					// This call goes through the global Debug wrapper, so it prints only when
					// Debug.isDebugBuild is true. It reports currentMision, not the value tested
					// above.
					Debug.Log("==========> current map: "+UserModel.GetInstance().currentMision);
					cell.GetComponentInChildren<AvatarPlayer>().initSkinPlayer(player.id,1,1);
					listProfile.Add(cell_item);

			}
		}
	}


}
