/*
 * Lets the player browse team formations and switch how player cards are shown. Start reads the
 * formation names and the saved id, fills the Formation component with the players on the stadium,
 * then applies the saved formation. Next and previous wrap through ids 1 to the last name index,
 * and each change updates the highlighted FormationItem, the label and the model value. The chosen
 * id is written back and saved when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using weldarel;

public class TeamFormation : MonoBehaviour {

    public int currentFormationId;
    private Formation formation;
    /// <summary>
    /// Current card view mode; changeViewType cycles it 0, 1, 2, then back to 0.
    /// </summary>
    private int view_type;
    /// <summary>
    /// Left at its default of 0, so the name view is mode 0.
    /// </summary>
    private int VIEW_TYPE_NAME;
    private int VIEW_TYPE_STATS = 1;
    private int VIEW_TYPE_STATUS = 2;


    public Image iconView;
    public Text textFormation;
    public Image currentFomation;
    private string[] arrTeam;



    void Start () {
        arrTeam = weldarel.DataBaseModel.getInstanse().arrFormation;
        currentFormationId = weldarel.UserModel.GetInstance().currentTeamFormation;
        formation = GameObject.Find("Formation").gameObject.GetComponent<Formation>();
        PlayerModel[] players = weldarel.UserModel.GetInstance().getPlayerOnStadium();
        formation.initTeam(players);
        // Reset to -1 so the following changeFormation sees a different id and applies the saved
        // formation instead of skipping it.
        currentFormationId = -1;
        // Passes time 0 here, while button presses pass 0.5 through the one-argument overload.
        changeFormation(weldarel.UserModel.GetInstance().currentTeamFormation, 0f);
    }
	
    void OnDestroy() {
        UserModel.GetInstance().currentTeamFormation = currentFormationId;
        UserModel.GetInstance().saveData();
    }

    public void changeViewType() {
        view_type++;
        if (view_type > VIEW_TYPE_STATUS) {
            view_type = VIEW_TYPE_NAME;
        }
        ItemPlayer itemPlayer;

        // Visits child objects Slot1 to Slot11 of the Formation object; each must hold an
        // ItemPlayer.
        for (int i = 1; i < 12; i++) {
            if (view_type == VIEW_TYPE_NAME) {
                itemPlayer = formation.transform.FindChild("Slot" + i).GetComponentInChildren<ItemPlayer>();
                itemPlayer.viewName();
            } else if (view_type == VIEW_TYPE_STATS) {
                itemPlayer = formation.transform.FindChild("Slot" + i).GetComponentInChildren<ItemPlayer>();
                itemPlayer.viewStats();
            } else if (view_type == VIEW_TYPE_STATUS) {
                itemPlayer = formation.transform.FindChild("Slot" + i).GetComponentInChildren<ItemPlayer>();
                itemPlayer.viewStatus();
            }
        }
    }

    public void changeFormationComplete() {
        int count = 10 * (currentFormationId - 1);
        for (int i = 1; i < 11; i++) {
        }
    }

    public void changeFormation(int id, float time) {
        // Asking for the current id again does nothing.
        if (currentFormationId != id) {
            TeamScene sc = GameObject.Find("Script").GetComponent<TeamScene>();               
            if (sc.panelFormation != null) {
                FormationItem[] items = sc.panelFormation.GetComponentsInChildren<FormationItem>();
                for (int i = 0; i < items.Length; i++) {
                    // Turns the previous item off and the new one on; on the first call the
                    // previous id is -1, so no item is turned off unless one has id -1.
                    if (items[i].formationId == currentFormationId) {
                        items[i].GetComponent<Image>().sprite = weldarel.Util.createSprite("Images/TeamScene/formation_off");
                        items[i].GetComponent<Image>().SetNativeSize();
                    } else if (items[i].formationId == id) {
                        items[i].GetComponent<Image>().sprite = weldarel.Util.createSprite("Images/TeamScene/formation_on");
                        items[i].GetComponent<Image>().SetNativeSize();
                    }
                }
            }                 
            currentFormationId = id;
            UserModel.GetInstance().currentTeamFormation = currentFormationId;
            formation.changeFormation(currentFormationId, time);
            textFormation.text = arrTeam[id];
        }
    }

    public void changeFormation(int id) {
        changeFormation(id, 0.5f);
    }

    public void nextFormation() {
        int nextId = currentFormationId;
        // With five names, for example, id 4 moves to 1; stepping never reaches index 0.
        if (currentFormationId < arrTeam.Length - 1) {
            nextId = currentFormationId + 1;
        } else {
            nextId = 1;
        }       
        changeFormation(nextId);
    }

    public void previousFormation() {
        int previousId = currentFormationId;
        if (currentFormationId > 1) {
            previousId = currentFormationId - 1;
        } else {
            // Going back from 1 wraps to the last index, for example 4 with five names.
            previousId = arrTeam.Length - 1;
        }
        changeFormation(previousId);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
