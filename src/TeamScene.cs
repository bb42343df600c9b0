/*
 * Runs the team screen's three tabs. Start counts an interstitial-ad visit, logs the screen and
 * opens the information tab. Each init method creates its panel from a Resources prefab under
 * Panel_Right the first time, then calls showPanel. showPanel activates the matching panel, hides
 * the others and moves the yellow highlight to its tab.
 */
using UnityEngine;
using weldarel;
using UnityEngine.UI;
using System;

public class TeamScene : ADownload {
    /// <summary>
    /// Left at its default of 0, so the information tab is id 0.
    /// </summary>
    private int PANEL_INFOR;
    private int PANEL_SUBSTITUTION = 1;
    private int PANEL_FORMATION = 2;

    public bool shown;
    public GameObject panelInfor;
    public GameObject panelSubstitution;
    public GameObject panelFormation;
    public GameObject panelRight;

    public Image tabInfor;
    public Image tabSub;
    public Image tabFormation;
    public Image currentTab;

    void Start() {
        UserModel.GetInstance().initInterstitialAd();
        UserModel.GetInstance().index_Interstitial++;
        Analytics.getInstance().googleAnalytics.LogScreen("TeamScene");

        panelRight = GameObject.Find("Panel_Right");

        currentTab = tabInfor;
        initInformation();
    }

    void Update() {
        // Once the visit counter reaches 6 and shown is false, ShowInterstitial is called on every
        // frame while both hold; this class does not change shown itself.
        if (UserModel.GetInstance().index_Interstitial >= 6 && !shown) {
            UserModel.GetInstance().ShowInterstitial(shown);
            Debug.Log("Not yet...");
        }
    }

    public void showPanel(int id) {
        // The old tab is dimmed first, so the yellow sprite lands on whichever tab matched; if
        // none matched, the old tab turns yellow again.
        currentTab.sprite = Util.createSprite("Images/TeamScene/btn_greenoff");
        if (panelInfor != null) {
            if (id == PANEL_INFOR) {
                panelInfor.SetActive(true);
                currentTab = tabInfor;
            } else {
                panelInfor.SetActive(false);
            }
        }

        if (panelSubstitution != null) {
            if (id == PANEL_SUBSTITUTION) {
                currentTab = tabSub;
                panelSubstitution.SetActive(true);
            } else {
                panelSubstitution.SetActive(false);
            }
        }

        if (panelFormation != null) {
            if (id == PANEL_FORMATION) {
                currentTab = tabFormation;
                panelFormation.SetActive(true);
            } else {
                panelFormation.SetActive(false);
            }
        }
        currentTab.sprite = Util.createSprite("Images/TeamScene/btn_yellow");
    }

    public void initInformation() {
        if (panelInfor == null) {
            UnityEngine.Object prefab = Resources.Load("Prefabs/TeamScene/Panel_Infor");
            panelInfor = Instantiate(prefab) as GameObject;
            // Passing false keeps the prefab's local layout rather than its world position when
            // reparenting.
            panelInfor.transform.SetParent(panelRight.transform, false);
        }
        showPanel(PANEL_INFOR);
    }

    public void initSubstitution() {
        if (panelSubstitution == null) {
            UnityEngine.Object prefab = Resources.Load("Prefabs/TeamScene/Panel_Substitution");
            panelSubstitution = Instantiate(prefab) as GameObject;
            panelSubstitution.transform.SetParent(panelRight.transform, false);
        }
        showPanel(PANEL_SUBSTITUTION);
    }

    public void initFormation() {
        if (panelFormation == null) {
            UnityEngine.Object prefab = Resources.Load("Prefabs/TeamScene/Panel_Formation");
            panelFormation = Instantiate(prefab) as GameObject;
            panelFormation.transform.SetParent(panelRight.transform, false);
        }
        showPanel(PANEL_FORMATION);
    }

    public void backScene() {
        Debug.Log(CacheSceneSquad.backScene);
        // Returns to the scene name stored in CacheSceneSquad.backScene.
        loadScene(CacheSceneSquad.backScene);
    }
}
