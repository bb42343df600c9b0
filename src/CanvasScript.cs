/*
 * Briefly darkens the match while a player shoots: a full-screen black image fades to half
 * opacity, game time slows to a tenth, and a flare is placed near the shooter. DarkenTheSky starts
 * the effect and Update ends it. The two share the on-flag, the elapsed-time counter and the frame
 * counter. Start must have found the panel image before either of them runs. When the effect ends,
 * time scale goes back to 1, the match script's sort-layer flag is cleared and the image becomes
 * fully transparent.
 */
using UnityEngine;
using weldarel;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasScript : MonoBehaviour {

	void Start () {
        // Needs a child named PanelDarkShot with an Image component, because both the fade and
        // Update write to mImgSky.
        GameObject goPanelDarkShot = transform.Find("PanelDarkShot").gameObject;
        mImgSky = goPanelDarkShot.GetComponent<Image>();
    }

    public void DarkenTheSky(PlayerScript psShoot) {
        //=> Hien thi vat pham phat sang quanh cau thu
        //=> Tinh toa do du lieu game
        mOnDarkSky = true;
        // Resetting both counters means that calling this again while the effect runs restarts its
        // full duration.
        mCountTimeDarkSky = 0;
        countFrameIgnore = 0;
        float timeFadeDark = 0.02f;
        // iTween calls SetDarkSkyAlpha by name on every update, raising alpha from 0 to 0.5 over
        // 0.02 s.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 0.5f, "time", timeFadeDark, "easetype", "linear", "onupdate", "SetDarkSkyAlpha"));

        // Set Time Scale
        Time.timeScale = scaleTimeDarkSky;
        // This flag stays set until Update ends the effect and clears it.
        MatchSceneScript.Instance.mDisableSortLayer = true;

        // The flare sits half a unit below the shooter's current game position.
        Vector2 posGameAura = psShoot.GetCurrentPosition() + new Vector2(0f, -0.5f);
        psShoot.SetLayerOrder(1001);
        Debug.Log("--------- Pos aura:" + posGameAura);
        GameObject goBall = MatchSceneScript.Instance.mGoFootball;
        GameObject goAura;
        // A pooled AuraFlare is reused when one is free; otherwise one is created from the
        // resource path and its pool is set up.
        goAura = GameObjectPool.instance.GetObjectForType("AuraFlare", false);
        if (goAura == null) {
            goAura = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject("Images/SkillAura/AuraFlare");
        }
        // worldPositionStays is false, so the localPosition set next is a game position: mGoFootball
        // is the root of the field, not the ball.
        goAura.transform.SetParent(goBall.transform, false);
        goAura.transform.localPosition = posGameAura;
        // Squashes the flare to 70% of its height.
        goAura.transform.localScale = new Vector3(1f, 0.7f, 1f);
    }
    

    // Chuyển vi trí game sang vị trí màn hình
    private Vector3 GetScreenPosition(Vector3 posGame, Camera cam) {
        // Converts a world position to canvas-local coordinates, with the origin at the canvas
        // centre.
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        float width = canvas.GetComponent<RectTransform>().rect.width;
        float height = canvas.GetComponent<RectTransform>().rect.height;


        Vector3 screenPos = Camera.main.WorldToScreenPoint(posGame);

        float screenRateX = screenPos.x / Screen.width;
        float screenRateY = screenPos.y / Screen.height;
        // Example: on an 800x600 canvas, a point three quarters across and halfway up the screen
        // gives rates 0.75 and 0.5, so the result is (600-400, 300-300) = (200, 0).
        Vector3 posScreen = new Vector3(width * screenRateX - width/2, height * screenRateY - height / 2);

        return posScreen;
    }

    

    /// <summary>
    /// The colour stays black and only alpha changes.
    /// </summary>
    private void SetDarkSkyAlpha(float alpha) {
        Color colorDarkSky = new Color(0, 0, 0, alpha);
        mImgSky.color = colorDarkSky;
    }

    // ============ ============== ================ ================= ================= ================= =================
    // ============ ============== ================ ================= ================= ================= =================
    private Image mImgSky;
    /// <summary>
    /// While the effect runs, the game runs at a tenth of normal speed.
    /// </summary>
    private const float scaleTimeDarkSky = 0.1f;
    private bool mOnDarkSky;
    private float mCountTimeDarkSky;
    private int countFrameIgnore;
    private const float TIME_DARK = 2f;
    /// <summary>
    /// This is counted in Time.deltaTime, which is scaled by timeScale. At 0.1, the 0.2 here lasts
    /// about 2 real seconds.
    /// </summary>
    private float TIME_DARK_ON_SCALE = 0.2f;

    void Update() {


        // Tắt hiệu ứng bóng bị sáng
        if (mOnDarkSky) {
            // The first Update after DarkenTheSky is skipped. Time only starts adding up from the
            // second frame.
            countFrameIgnore++;
            if (countFrameIgnore > 1) {
                mCountTimeDarkSky += Time.deltaTime;
                // Once the scaled time passes the limit, every change made by DarkenTheSky is
                // undone in one step.
                if (mCountTimeDarkSky > TIME_DARK_ON_SCALE) {
                    // Kết thúc
                    mOnDarkSky = false;
                    MatchSceneScript.Instance.mDisableSortLayer = false;

                    // Time scale
                    Time.timeScale = 1f;

                    // Turn off dark sky
                    Color colorDarkSky = new Color(0, 0, 0, 0);
                    mImgSky.color = colorDarkSky;
                }
            }
        }
    }
}
