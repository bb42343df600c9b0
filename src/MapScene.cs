using UnityEngine;
using weldarel;

/// <summary>
/// Story map screen, on the object "Script". A chosen stage shows its mission in PopupConfirm; playing
/// it spends one stamina and loads the match against that mission's team (currentMission).
/// </summary>
public class MapScene : ADownload {

	private const int DIAMOND_PER_STAMINA_BUY = 20;
	private const int STAMINA_PER_BUY = 5;

	/// <summary>
	/// The mission being played; the match builds the opponent from it.
	/// </summary>
	public static MissionModel currentMission;

	public void showMission(int idMap, int idStage)
	{
		MissionModel mission = DataBaseModel.getInstanse().getMapModel(idMap).listMission[idStage - 1];
		PopupConfirm popup = showPopup("PopupConfirm").GetComponent<PopupConfirm>();
		popup.textDes.text = "Map " + idMap + " - Stage " + idStage + ": " + mission.missionName;
		popup.txt_confirms.text = "Play";
		popup.confirm.onClick.AddListener(() => playMission(mission));
	}

	void playMission(MissionModel mission)
	{
		currentMission = mission;
		UserModel.GetInstance().typeMatch = 0;
		UserModel.GetInstance().stamina -= 1;
		UserModel.GetInstance().saveData();
		loadScene("MatchScene");
	}

	public void showPopupConfirmAddStamina()
	{
		PopupConfirm popup = showPopup("PopupConfirm").GetComponent<PopupConfirm>();
		popup.textDes.text = "Use " + DIAMOND_PER_STAMINA_BUY + " diamonds to buy " + STAMINA_PER_BUY + " stamina?";
		popup.txt_confirms.text = "Buy";
		popup.confirm.onClick.AddListener(() => {
			UserModel.GetInstance().diamond -= DIAMOND_PER_STAMINA_BUY;
			UserModel.GetInstance().stamina += STAMINA_PER_BUY;
			UserModel.GetInstance().saveData();
			toastMsg("Stamina: " + UserModel.GetInstance().stamina);
		});
	}
}
