/*
 * Pause menu for tutorials. It freezes time on Start. Each tutorial button asks MatchSceneScript
 * to load that tutorial, then closes through BtnContinueClick, which sets time scale back to 1 and
 * destroys the panel. OnDestroy also restores 1, so time resumes however the panel goes away.
 */
using UnityEngine;
using UnityEngine.UI;
using weldarel;

public class PanelPauseTutorial : MonoBehaviour {
    

    void Start () {
        Time.timeScale = 0;
    }

    public void BtnTutShoot() {
        MatchSceneScript.Instance.LoadSpecificTutorial(TutorialType.TutorialShoot);
        BtnContinueClick();
    }

    public void BtnTutPush() {
        MatchSceneScript.Instance.LoadSpecificTutorial(TutorialType.TutorialShoulderPush);
        BtnContinueClick();
    }

    public void BtnTutSlide() {
        MatchSceneScript.Instance.LoadSpecificTutorial(TutorialType.TutorialSlide);
        BtnContinueClick();
    }

    public void BtnTutDribble() {
        MatchSceneScript.Instance.LoadSpecificTutorial(TutorialType.TutorialDribble);
        BtnContinueClick();
    }

    public void BtnTutPass() {
        MatchSceneScript.Instance.LoadSpecificTutorial(TutorialType.TutorialPass);
        BtnContinueClick();
    }

    public void BtnTutSummary() {
        MatchSceneScript.Instance.LoadSpecificTutorial(TutorialType.TutorialSummary);
        BtnContinueClick();
    }

     

    void Update () {
	
	}

    /// <summary>
    /// Covers every way the panel can be destroyed, including unloading the scene.
    /// </summary>
    void OnDestroy() {
        Time.timeScale = 1; 
    }

    public void BtnContinueClick() {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
    /// <summary>
    /// Time scale is not reset here. The scene load destroys this panel, and OnDestroy does the
    /// reset.
    /// </summary>
    public void BtnBackClick() {
        Application.LoadLevel("HomeScene");
    }

}
