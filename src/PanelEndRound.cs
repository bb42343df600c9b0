/*
 * Half-time and full-time summary panel. mFirstHalf must be set before Start runs, because it
 * chooses the title image and the close-button label. ShowGameStats fills both teams' name, goal,
 * pass, shot and possession texts from a MatchScore and keeps the stats for the result scene.
 * BtnCloseClick removes the panel. It then either schedules the second half or, after the final
 * whistle, loads the next scene, chosen by the user's match type.
 */
using UnityEngine;
using UnityEngine.UI;
using weldarel;
using System;

public class PanelEndRound : ADownload {
    public GameObject mGoImgTitle;

    public GameObject mGoTxtTeam1;
    public GameObject mGoTxtTeam2;

    public GameObject mGoTxtGoal1;
    public GameObject mGoTxtGoal2;

    public GameObject mGoTxtPossesion1;
    public GameObject mGoTxtPossesion2;

    public GameObject mGoTxtShot1;
    public GameObject mGoTxtShot2;

    public GameObject mGoTxtPass1;
    public GameObject mGoTxtPass2;

    public GameObject mGoImgTeam1;
    public GameObject mGoImgTeam2;

    [HideInInspector]
    public bool mFirstHalf = true;

    // Use this for initialization
    
    void Start() {
        // Finds the close button's label so its text can match the half.
        GameObject goTextButton = transform.Find("ButtonClose/Text").gameObject;
        if (goTextButton == null) {
            return;
        }
        Text btnTxt = goTextButton.GetComponent<Text>();
        // Start runs after the creator has had a chance to set this field, so setting it right
        // after instantiating the panel takes effect here.
        if (mFirstHalf) {
            btnTxt.text = "Second Half";
            Sprite s = Resources.Load<Sprite>("Images/Common/img_halftime");
            mGoImgTitle.GetComponent<Image>().sprite = s;

        }
        else {
            Sprite s = Resources.Load<Sprite>("Images/Common/img_fulltime");
            mGoImgTitle.GetComponent<Image>().sprite = s;
            btnTxt.text = "Close";
        }
    }

    /// <summary>
    /// Counts are shown as plain numbers. Possession is turned into whole percentages.
    /// </summary>
    public void ShowGameStats(MatchScore stats) {
        
        mGoTxtTeam1.GetComponent<Text>().text = stats.mTeamName1;
        mGoTxtTeam2.GetComponent<Text>().text = stats.mTeamName2;
        
        mGoTxtGoal1.GetComponent<Text>().text = stats.mGoal1 + "";
        mGoTxtGoal2.GetComponent<Text>().text = stats.mGoal2 + "";

        mGoTxtPass1.GetComponent<Text>().text = stats.mPass1 + "";
        mGoTxtPass2.GetComponent<Text>().text = stats.mPass2 + "";

        mGoTxtShot1.GetComponent<Text>().text = stats.mShot1 + "";
        mGoTxtShot2.GetComponent<Text>().text = stats.mShot2 + "";

        // Possession values are converted into shares of their sum.
        float totalPossesion = stats.mPossesion1 + stats.mPossesion2;
        if (totalPossesion > 0) {
            // The cast truncates, and the second team gets the remainder, so the two always add up
            // to 100. Example: 30 and 10 give 75% and 25%. 1 and 2 give 33% and 67%.
            int possesion1 = (int)(stats.mPossesion1 * 100 / totalPossesion);
            int possesion2 = 100 - possesion1;

            mGoTxtPossesion1.GetComponent<Text>().text = possesion1 + "%";
            mGoTxtPossesion2.GetComponent<Text>().text = possesion2 + "%";
        }
        else {
            // When the total is zero or less, both sides show 50% so there is no division by zero.
            mGoTxtPossesion1.GetComponent<Text>().text = "50%";
            mGoTxtPossesion2.GetComponent<Text>().text = "50%";
        }

        // Stored in a static field so the result scene can read the final stats.
        ResultScene.matchScrore = stats;
    }

    // Update is called once per frame
    void Update () {
	    
	}
    
    public Text txtExp;
    public Text txtGold;

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the rest of this handler still runs.
    /// </summary>
    public void BtnCloseClick() {
        Destroy(gameObject);
        MatchSceneScript matchScript = MatchSceneScript.Instance;
        if (mFirstHalf) {
            Debug.Log("------- Call second half");
            matchScript.DelayStartSecondHalf(1f);
        }
        else {
            Debug.Log("------- Call end match");
            // Match type 1 goes to SuddenScene. Any other value goes to ResultScene.
            if (UserModel.GetInstance().typeMatch == 1) {
                Application.LoadLevel("SuddenScene");
            }
            else {
                Application.LoadLevel("ResultScene");
            }
        }
    }
}
