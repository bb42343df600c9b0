/*
 * Fills one map panel with its boss avatar and seven mission slots, and decides what a click on a
 * slot does. initMap must run first: it stores the map id and sets isLock, which mapClicked reads.
 * Progress comes from the user model's currentMap and currentMision.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapItem : ADownload {
	public AvatarPlayer avatarBoss;
	private Image imgFlag;
	private MapScene map;
	private int idMap;
	private bool isLock;
	
	// Use this for initialization
	void Start () {
		imgFlag = transform.FindChild("Map").GetComponent<Image>();
		map = GameObject.Find("Script").GetComponent<MapScene>();
	}
	
	public void initMap(int id){
		idMap = id;
		// Map ids start at 1, so id 3 reads the boss from index 2 of mapRenIdplayer.
		int bossId = StaticData.mapRenIdplayer[id-1].iDPlayer;
		Debug.Log ("----------------> id map"+id);
		avatarBoss.initSkinPlayer(bossId,1,1);
		
		GameObject item = transform.FindChild("Panel_Item").gameObject;
        weldarel.MapModel mapModel = weldarel.DataBaseModel.getInstanse().getMapModel(id);
        // Slots named Item1 to Item7 match missions 0 to 6 in listMission.
        for (int i = 1; i < 8; i++)
        {
			Transform transItem = item.transform.FindChild("Item"+i);
			transItem.GetComponentInChildren<Text>().text = mapModel.listMission[i-1].missionName;
			if(weldarel.UserModel.GetInstance().currentMap < id){
				isLock = true;
				Image[] image = transItem.GetComponentsInChildren<Image>();
			
				// Drops the last character of the sprite name and appends 0, so a name ending in 1
				// becomes the same name ending in 0, which is then looked up in the map sprite
				// sheet.
				string s = image[1].sprite.name.Substring(0,image[1].sprite.name.Length - 1);
				image[1].sprite = getSprite(s+"0");
				
				image[2].sprite = weldarel.Util.createSprite("Images/MapScene/label_stage1");
			}else if(weldarel.UserModel.GetInstance().currentMap == id
				         && weldarel.UserModel.GetInstance().currentMision < i){

				// On the current map, slots past the reached mission get the same locked look, but
				// isLock is left as it is.
				Image[] image = transItem.GetComponentsInChildren<Image>();
				
				string s = image[1].sprite.name.Substring(0,image[1].sprite.name.Length - 1);
				image[1].sprite = getSprite(s+"0");
				
				image[2].sprite = weldarel.Util.createSprite("Images/MapScene/label_stage1");

			}
			// Marks the current mission with an arrow prefab.
			if(weldarel.UserModel.GetInstance().currentMap == id && i ==weldarel.UserModel.GetInstance().currentMision ){
				Object prefab = Resources.Load("Prefabs/MapScene/Panel_Arrow",typeof(Object));
				GameObject go = (GameObject) Instantiate(prefab);
				go.transform.SetParent(transItem,false);
			}
        }
	}
	
	/// <summary>
	/// Loads the whole map sprite sheet on each call and returns the first sprite whose name
	/// matches exactly, or null.
	/// </summary>
	public Sprite getSprite(string name){
		Sprite[] listSprite = weldarel.Util.createSprites("Images/MapScene/map");
		for(int i = 0; i < listSprite.Length;i++){
			if(listSprite[i].name.Equals(name)){
				return listSprite[i];
			}
		}
		return null;
	}
	
	public void mapClicked(int id){
        weldarel.GGSoundManager.getInstance().playSFX("click");
		if(weldarel.UserModel.GetInstance().unlockAll){
			map.showMission(idMap,id);
		}else {
			if(isLock){
				toastMsg("This stage is not opened yet");
			}else if(weldarel.UserModel.GetInstance().stamina >0){
				// A slot opens when its number is at most the reached mission on the current map,
				// or when this map lies before the current one; e.g. currentMap 2 and
				// currentMision 4 open slots 1 to 4 on map 2.
				if((weldarel.UserModel.GetInstance().currentMision >=  id
					&&weldarel.UserModel.GetInstance().currentMap == idMap )
					|| weldarel.UserModel.GetInstance().currentMap > idMap ){
					 map.showMission(idMap,id);
				}else {
					toastMsg("This stage is not opened yet");
				}
			}else if(weldarel.UserModel.GetInstance().diamond >= 20){
				map.showPopupConfirmAddStamina();
			}else{
				GameObject parent = GameObject.Find("Canvas");
				Object prefab = Resources.Load("Prefabs/Scene/PopupStamina",typeof(Object));
				GameObject go = (GameObject) Instantiate(prefab);
				go.transform.SetParent(parent.transform,false);
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
