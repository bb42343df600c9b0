/*
 * Carousel of gameplay tips. Start fills a fixed list of text and prefab pairs, then
 * LayoutIndicator places one dot per tip and shows the first tip. ShowTip highlights the matching
 * dot, sets the text, loads the tip's prefab and slides it in while the old one slides out. It
 * then starts a 0.6 s cooldown that Update counts down. The left and right buttons and horizontal
 * swipes step one tip at a time, only after the cooldown, and never go past either end of the
 * list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using weldarel;

public class PanelTipsScript : MonoBehaviour {

    public Text txtTip;

    public GameObject mGoPointLeft;
    public GameObject mGoPointRight;
    public GameObject mGoPointMid;
    public GameObject mGoIndicator;

    /// <summary>
    /// Holds the tip prefab now on screen. It is replaced on every change, and the old one is
    /// destroyed later.
    /// </summary>
    private GameObject mGoCurrentTip;
    private List<TipData> mLstTips = new List<TipData>();
    private List<GameObject> mLstDot = new List<GameObject>();
    /// <summary>
    /// -1 means nothing is shown yet, which makes the first ShowTip place its tip in the middle
    /// without animation.
    /// </summary>
    private int mCurrentTipIdx = -1;
    /// <summary>
    /// False right after each tip change, until Update has counted past SLIDE_COOL_DOWN, so quick
    /// taps or swipes can't start overlapping slides.
    /// </summary>
    private bool mSlideAvailable = true;
    private float mCountCoolDown;
    private const float SLIDE_COOL_DOWN = 0.6f;
    public GameObject TipPanel;

    /// <summary>
    /// Drag start position and time, recorded in OnBeginDrag and compared in OnEndDrag.
    /// </summary>
    public bool mOnDrag;
    public float mTimeBeginDrag;
    public float mXBeginDrag;

    void Start () {
        // Dummy a loi
        mLstTips.Add(new TipData("Tap on \"Pass\" to make short pass", "Prefabs/Tutorial/TipPassShort"));
        mLstTips.Add(new TipData("Tap and hold \"Pass\" to make long pass", "Prefabs/Tutorial/TipPassLong"));
        mLstTips.Add(new TipData("Double tap on \"Pass\" to pass then run forward", "Prefabs/Tutorial/TipPassAndRun"));
        mLstTips.Add(new TipData("Hold \"Shoot\" to make stronger shoot", "Prefabs/Tutorial/TipShoot"));
        mLstTips.Add(new TipData("Tap on \"Slide\" to tackle opponent player possessing ball", "Prefabs/Tutorial/TipSlide"));
        mLstTips.Add(new TipData("Upgrade players to make them stronger and unlock new skills. Players use skill randomly. Players with higher level have higher chance to make skills", "Prefabs/Tutorial/TipSkillPlayer"));
        mLstTips.Add(new TipData("Go to \"Club\" to upgrade and unlock new players", "Prefabs/Tutorial/TipClub"));
        mLstTips.Add(new TipData("Go to \"Squad\" to change your lineups and formations", "Prefabs/Tutorial/TipSquad"));
        mLstTips.Add(new TipData("In \"SuperCup\" mode, you will encounter clubs from many countries. They are stronger and stronger after each map. So remember to upgrade your players. When you complete a map, you will get a BOSS player as the reward", "Prefabs/Tutorial/TipSuperCup"));
        mLstTips.Add(new TipData("In \"SuddenDeath\" mode, you will encounter the strongest club of each country. You have only one chance to challenge them. If you lose a match, you will be disqualified and have to wait to the next day to challenge them again", "Prefabs/Tutorial/TipSuddenDeath"));
        mLstTips.Add(new TipData("In \"Friendly\" mode, you will encounter a random club. There are three difficulty levels. Select opponents match your skill", "Prefabs/Tutorial/TipFriendly"));
        
        LayoutIndicator();

    }

    private void LayoutIndicator() {
        int numTip = mLstTips.Count;
        float stepDot = 40;
        // Dots are 40 apart and centred on the indicator. Example: 11 tips span 400, so dots sit
        // at -200, -160, ..., 200. A single tip sits at 0.
        float totalLength = stepDot * (numTip - 1);
        float xBegin = 0;
        if (numTip > 1) {
            xBegin = -totalLength / 2;
        }
        
        string path = "Prefabs/Tutorial/TipDotIndicator";
        for (int i = 0; i < numTip; i++) {
            GameObject goDot = Utils.LoadPrefab(path, mGoIndicator.transform, new Vector2(xBegin, 0));
            xBegin += stepDot;
            mLstDot.Add(goDot);
        }
        ShowTip(0);
    }


    private void ShowTip(int tipIdx) {
        // Asking for the current tip returns before the cooldown is restarted.
        if (mCurrentTipIdx == tipIdx)
            return;

        int numTips = mLstTips.Count;
        // Any index out of range on either side falls back to the first tip.
        if (tipIdx < 0)
            tipIdx = 0;
        if (tipIdx >= numTips)
            tipIdx = 0;

        // Relies on mLstDot being in the same order as mLstTips. Only the dot at tipIdx is shown
        // as selected.
        int countDot = 0;
        foreach (GameObject goDot in mLstDot) {
            TipDot tipDot = goDot.GetComponent<TipDot>();
            if (countDot == tipIdx) {
                tipDot.SetSelect();
            }
            else {
                tipDot.SetNormal();
            }
            countDot++;
        }

        
        TipData data = mLstTips[tipIdx];
        txtTip.text = data.mText;
        Vector2 localPosMid = mGoPointMid.transform.localPosition;
        // Moving forward, the new tip enters from the right point and the old one leaves to the
        // left. Moving back reverses this. Both moves last 0.8 s.
        if (mCurrentTipIdx >= 0) {
            // Load from side
            if (tipIdx > mCurrentTipIdx) {
                localPosMid = mGoPointRight.transform.localPosition;
            }
            else {
                localPosMid = mGoPointLeft.transform.localPosition;
            }
            GameObject goTip = Utils.LoadPrefab(data.mPrefabPath, TipPanel.gameObject.transform, localPosMid);
            // Move left
            if (tipIdx > mCurrentTipIdx) {
                Hashtable hash1 = iTween.Hash("islocal", true, "position", mGoPointLeft.transform.localPosition, "time", 0.8f);
                Hashtable hash2 = iTween.Hash("islocal", true, "position", mGoPointMid.transform.localPosition, "time", 0.8f);
                iTween.MoveTo(mGoCurrentTip, hash1);
                iTween.MoveTo(goTip, hash2);
            }
            else {
                Hashtable hash1 = iTween.Hash("islocal", true, "position", mGoPointRight.transform.localPosition, "time", 0.8f);
                Hashtable hash2 = iTween.Hash("islocal", true, "position", mGoPointMid.transform.localPosition, "time", 0.8f);
                iTween.MoveTo(mGoCurrentTip, hash1);
                iTween.MoveTo(goTip, hash2);
            }

            // The outgoing tip is destroyed 2 s later, after its 0.8 s slide has finished.
            GameObject goTipTmp = mGoCurrentTip;
            mGoCurrentTip = goTip;
            StartCoroutine(DelayDestroyOldTip(2, goTipTmp));
        } else {
            // Show mid
            localPosMid = mGoPointMid.transform.localPosition;
            mGoCurrentTip = Utils.LoadPrefab(data.mPrefabPath, TipPanel.gameObject.transform, localPosMid);
        }
        mCurrentTipIdx = tipIdx;
        // Every completed change starts the cooldown from zero.
        mSlideAvailable = false;
        mCountCoolDown = 0;
    }

    public void ButtonCloseClick() {
        Destroy(gameObject);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay only runs while time is moving.
    /// </summary>
    IEnumerator DelayDestroyOldTip(float delay, GameObject goTip) {
        yield return new WaitForSeconds(delay);
        Destroy(goTip);
    }

    public void Close() {
        Destroy(gameObject);
    }

    public void ButtonLeftClick() {
        if (!mSlideAvailable)
            return;

        int numTips = mLstTips.Count;
        // At the first tip this does nothing. The carousel does not wrap.
        int idxNext = mCurrentTipIdx - 1;
        if (idxNext < 0) {
            return;
        }
        ShowTip(idxNext);
    }

    public void ButtonRightClick() {
        if (!mSlideAvailable)
            return;
        int numTips = mLstTips.Count;
        int idxNext = mCurrentTipIdx + 1;
        if (idxNext >= numTips) {
            return;
        }
        ShowTip(idxNext);
    }

    /// <summary>
    /// Called with the pointer event. The start x and time since level load are recorded for
    /// OnEndDrag.
    /// </summary>
    public void OnBeginDrag(BaseEventData eventData) {
        PointerEventData data = eventData as PointerEventData;

        mOnDrag = true;
        mXBeginDrag = data.position.x;
        mTimeBeginDrag = Time.timeSinceLevelLoad;
    }

    public void OnEndDrag(BaseEventData eventData) {
        PointerEventData data = eventData as PointerEventData;
        float xCurrent = data.position.x;
        float Tcurrent = Time.timeSinceLevelLoad;
        float dT = Tcurrent - mTimeBeginDrag;
        float dX = xCurrent - mXBeginDrag;
        // A swipe counts only if it covers more than an eighth of the screen width in under 1 s.
        // Example: on a 1080-pixel-wide screen it needs over 135 px. Swiping right shows the
        // previous tip and swiping left shows the next.
        if (Mathf.Abs(dX) > Screen.width / 8f && dT < 1) {
            if (dX > 0) {
                ButtonLeftClick();
            }
            else {
                ButtonRightClick();
            }
        }
    }

    void Update () {
        // Counts the cooldown in scaled time and reopens sliding after 0.6 s.
        if (!mSlideAvailable) {
            mCountCoolDown += Time.deltaTime;
            if (mCountCoolDown > SLIDE_COOL_DOWN) {
                mSlideAvailable = true;
            }
        }
	}
    
    
}
