using UnityEngine;
using UnityEngine.UI;
using weldarel;

/// <summary>
/// The result screen after a match: shows the final score and statistics the end-round panel stored.
/// A win over the furthest open stage (whose level is the team level) opens the next stage and raises
/// the team level; winning a chapter's last stage opens the next chapter and the players who come with it.
/// </summary>
public class ResultScene : ADownload {

	public static MatchScore matchScrore;

	public Text txtTeam1, txtTeam2, txtGoal1, txtGoal2, txtShot1, txtShot2, txtPass1, txtPass2, txtPossesion1, txtPossesion2;

	void Start () {
		MatchScore s = matchScrore;
		txtTeam1.text = s.mTeamName1;
		txtTeam2.text = s.mTeamName2;
		txtGoal1.text = s.mGoal1 + "";
		txtGoal2.text = s.mGoal2 + "";
		txtShot1.text = s.mShot1 + "";
		txtShot2.text = s.mShot2 + "";
		txtPass1.text = s.mPass1 + "";
		txtPass2.text = s.mPass2 + "";
		// Whole percentages adding up to 100, as on the end-round panel.
		float total = s.mPossesion1 + s.mPossesion2;
		int possesion1 = total > 0 ? (int)(s.mPossesion1 * 100 / total) : 50;
		txtPossesion1.text = possesion1 + "%";
		txtPossesion2.text = (100 - possesion1) + "%";

		UserModel user = UserModel.GetInstance();
		bool won = s.mTeamName1 == s.mTeamNameOfPlayer ? s.mGoal1 > s.mGoal2 : s.mGoal2 > s.mGoal1;
		// No mission chosen on the map means the match was the furthest stage (see MatchSceneScript).
		if (won && (MapScene.currentMission == null || MapScene.currentMission.level == user.teamLevel)) {
			user.teamLevel++;
			user.currentMision++;
			bool mapUnlocked = user.currentMision > DataBaseModel.getInstanse().getMapModel(user.currentMap).listMission.Count;
			if (mapUnlocked) {
				user.currentMap++;
				user.currentMision = 1;
				user.currentMapUnlock++;
			}
			user.saveData();
			showPopup("PopupLvlUp").GetComponent<PopupLvlUp>().textDes.text = "Team level " + user.teamLevel;
			if (mapUnlocked) {
				showPopup("PopupUnlockPlayer");
			}
		}
	}

	public void continueClick() {
		loadScene("MapScene");
	}
}
