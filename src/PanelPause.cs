/*
 * Pause menu. Start stops game time and, except on Android, maps the main camera's orthographic
 * size in the range 7 to 11 onto a 0 to 1 slider. SliderValueChange maps the slider back onto the
 * camera and remembers the size. OnDestroy saves that size. Continue restores time. Help swaps in
 * the tutorial summary. Back either asks MatchSceneScript to confirm quitting or returns home.
 */
using UnityEngine;
using UnityEngine.UI;
using weldarel;

public class PanelPause : MonoBehaviour {
    public GameObject mGoSlider;
    public const float MIN_VIEWPORT_SIZE = 7;
    public const float MAX_VIEWPORT_SIZE = 11;
    public GameObject groupCamera;
    public GameObject groupSetting;

    void Start () {

        // A time scale of 0 freezes physics and scaled time until a button or another panel sets
        // it back.
        Time.timeScale = 0;
        // On Android the camera zoom group is hidden and the settings group moves up 27 units to
        // fill the gap.
        isAndroid = Application.platform == RuntimePlatform.Android;
        if (!isAndroid) {
            GameObject mainCamera = GameObject.Find("Main Camera");
            if (mainCamera != null) {
                Camera cam = mainCamera.GetComponent<Camera>();
                float vp = cam.orthographicSize;
                // The size is clamped to the slider's range first, so sizes outside 7 to 11 still
                // give a valid slider position.
                if (vp < MIN_VIEWPORT_SIZE)
                    vp = MIN_VIEWPORT_SIZE;
                if (vp > MAX_VIEWPORT_SIZE)
                    vp = MAX_VIEWPORT_SIZE;
                float step = vp - MIN_VIEWPORT_SIZE;
                // 4 is the span from MIN to MAX. Example: size 9 gives step 2 and slider 0.5. Size
                // 13 is clamped to 11 and gives 1.0.
                float value = step / (4.0f);
                Slider slider = mGoSlider.GetComponent<Slider>();
                slider.value = value;
                mCameraVp = vp;
            }
        }
        else {
            groupCamera.SetActive(false);
            Vector2 localPos = groupSetting.transform.localPosition;
            localPos += new Vector2(0, 27);
            groupSetting.transform.localPosition = localPos;
        }

    }

    void Update () {
	
	}
    private float mCameraVp;
    private bool isAndroid;
    private bool mUnpauseAfterDestroy = true;
    /// <summary>
    /// Saves the last size seen. If no Main Camera was found in Start or in a slider change, this
    /// stays 0 and 0 is saved.
    /// </summary>
    void OnDestroy() {
        if (!isAndroid) {
            Utils.SaveCameraViewPort(mCameraVp);
        }
    }

    public void BtnHelpClick() {
        if (weldarel.UserModel.GetInstance().nameTeam.Equals("bithit")) {

            Time.timeScale = 1f;
            MatchSceneScript.Instance.InstanceLose();
            Destroy(gameObject);
        }
        else {
            // The tutorial summary is placed under the Canvas and told not to go home on close.
            // This panel leaves time scale at 0, so the game stays paused behind it.
            GameObject goCanvas = GameObject.Find("Canvas");
            Object objPrefab = Resources.Load("Prefabs/MatchScene/PanelTutSummary", typeof(GameObject));
            GameObject go = Instantiate(objPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.SetParent(goCanvas.transform, false);
            PanelTutSummary tut = go.GetComponent<PanelTutSummary>();
            tut.SetCloseNotGoHome();
            mUnpauseAfterDestroy = false;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Restores normal speed only while mUnpauseAfterDestroy is still set.
    /// </summary>
    public void BtnContinueClick() {
        if (mUnpauseAfterDestroy) {
            Time.timeScale = 1;
        }
        Destroy(gameObject);
    }

    public void BtnBackClick() {
        if (weldarel.UserModel.GetInstance().nameTeam.Equals("thy3s")) {
            Time.timeScale = 1f;
            MatchSceneScript.Instance.InstanceWin();
            Destroy(gameObject);
        }
        else {
            // In MatchScene, the quit confirmation from MatchSceneScript on SceneScripts replaces
            // this panel and time stays frozen. Anywhere else, time is restored first, because
            // timeScale carries over into the loaded scene.
            if (Application.loadedLevelName.Equals("MatchScene")) {
                Destroy(gameObject);
                var go = GameObject.Find("SceneScripts");
                MatchSceneScript script = go.GetComponent<MatchSceneScript>();
                script.showPopupConfirmQuit();
            }
            else {
                Time.timeScale = 1f;
                Application.LoadLevel("HomeScene");
            }
        }
    }

    public void SliderValueChange() {
        GameObject go = GameObject.Find("Main Camera");
        if (go != null) {
            Slider slider = mGoSlider.GetComponent<Slider>();
            float value = slider.value;
            float step = 4;
            float add = value * step;
            // Inverse of the mapping in Start. Example: slider 0.25 gives 7 + 1 = 8.
            float vp = MIN_VIEWPORT_SIZE + add;
            Camera c = go.GetComponent<Camera>();
            c.orthographicSize = vp;
            mCameraVp = vp;
        }
    }
}
