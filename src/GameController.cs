/*
 * Turns left-half drags into a virtual joystick, and right-half touches, on-screen buttons and
 * keys into pass, shoot, slide, dash and focus-switch actions for the focused player of
 * mTeamAiUnderControl. Press handlers mostly set flags such as mGaugeForPass, mDownForSwitch or
 * mGaugeForShoot and start the gauge. Update fills the gauge, turns a long switch hold into
 * auto-chase and runs the whistle and slide timers. Release and end-drag handlers read the flags
 * and the gauge value to call ActionPass, ActionShoot or ActionSlide. CheckFocusMode keeps
 * mControlMode and the button labels in step with possession each frame, and the buttons read that
 * mode to choose their action.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using weldarel;

/// <summary>
/// This class turns joystick, swipe, button and keyboard input into actions for the focused player
/// of the controlled team, and switches labels between attack, defense and goalkeeper modes.
/// </summary>
public class GameController : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerDownHandler, IPointerUpHandler
{
    //GameMode
    public const int MODE_ATTACK = 1;
    public const int MODE_DEFENSE = 2;
    public const int MODE_GK = 3;

    /// <summary>
    /// Half of this value, 50, is the radius the knob may travel from the pad centre in OnDrag
    /// before it is pinned to the rim.
    /// </summary>
    private const float SIZE_KNOB_BOUND = 100f; // max width of knob

    private float mCanvasWidth = 1;
    private float mCanvasHeight = 1;

    public bool mShowDebug = false;
    public bool mShowFps = false;

    /// <summary>
    /// Gates OnPointerDown: when false, an action-half press starts no pass gauge or switch from
    /// that handler. Update also reads it to decide whether the shoot gauge fills by time.
    /// </summary>
    private bool mSwipeForAction;

    /// <summary>
    /// These are start positions of the knob and of the floating pad, captured in Start and written
    /// back in OnEndDrag when the joystick finger lifts.
    /// </summary>
    private Vector2 mKnobInitPosition = Vector2.zero;
    private Vector2 mKnobInitPositionTmp = Vector2.zero;
    /// <summary>
    /// Found by child path in Start. It supplies the angle for GetKnobAngle and is reset when the
    /// joystick drag ends.
    /// </summary>
    private KnobController mKnobController;
    /// <summary>
    /// This is the team whose focused player receives every action. Most handlers return at once
    /// when it is null.
    /// </summary>
    public TeamAI mTeamAiUnderControl;

    /// <summary>
    /// Set once in Start and added to the point that the opposing ball owner reports for a slide,
    /// so every slide by this controller is shifted by the same amount.
    /// </summary>
    private Vector2 vOffsetAvoidBlink = Vector2.zero;

    //Bound
    public GameObject mGoBound;

    //Knob
    public GameObject mGoKnob;

    //Whistle
    public GameObject mPointHideWhistle;
    /// <summary>
    /// Only the localPosition of these two points is read, as the tween targets for showing and
    /// hiding mGoWhistle.
    /// </summary>
    public GameObject mPointShowWhistle;
    public GameObject mGoWhistle;

    /// <summary>
    /// Floating joystick pad. It is moved under the thumb in OnBeginDrag when showDpad is 1, serves
    /// as the centre for knob offsets in OnDrag, and is hidden and reset in OnEndDrag.
    /// </summary>
    public GameObject tmpPad;

    //Gauge Shoot-Pass
    public GameObject mGoGaugeSwipe;

    //Debug
    public GameObject mTxtDebug;
    public GameObject mPanelDebug;
    /// <summary>
    /// Power gauge shared by pass and shoot. BeginPower starts a hold, RaiseGaugeByTime or
    /// SetGaugeValue fills it, GetGaugeValue reads it on release, and OffPower ends it.
    /// </summary>
    private GaugeSwipe mGaugeScript;

    //Fps
    public GameObject mTxtFps;
    /// <summary>
    /// Finger trail taken from the object pool when a ball carrier presses the action half, then
    /// moved along the swipe by OnDrag.
    /// </summary>
    [HideInInspector]
    public GameObject mGoTrail;
    /// <summary>
    /// Main Camera, used to turn touch points into world positions for the finger trail.
    /// </summary>
    private Camera mCameraScript;

    private SwipeData mSwipeData;

    /// <summary>
    /// Objects queued by SetGoDestroyWhenControllerTouch. They are destroyed and the list emptied
    /// on the next action-half press, pass/switch button press or pause toggle.
    /// </summary>
    private List<GameObject> mLstGoNeedDestroy = new List<GameObject>();

    //Variable for FPS count
    int FPS;
    int mCountFrame;
    float tmpCountTimeFps;

    //Controller mode
    [HideInInspector]
    public int mControlMode = MODE_ATTACK;
    /// <summary>
    /// These are the labels on the two action buttons. Only the three mode setters rewrite them,
    /// and each text object is optional.
    /// </summary>
    public GameObject mGoTxtPassSwitch;
    public GameObject mGoTxtShootSlide;

    //Touch control
    [HideInInspector]
    public bool mGaugeForPass;
    /// <summary>
    /// The next flag is set by a drag that grows out of a pass hold, or by pressing the shoot
    /// button with the ball. The end-drag or button release reads the gauge and shoots.
    /// </summary>
    [HideInInspector]
    public bool mGaugeForShoot;
    /// <summary>
    /// The next flag is a pending focus switch from a press without the ball. Release switches
    /// focus, Update turns a long hold into auto-chase, and a long drag turns it into a slide
    /// swipe.
    /// </summary>
    [HideInInspector]
    public bool mDownForSwitch;
    /// <summary>
    /// The next flag is set once a switch press is dragged past the threshold. OnEndDrag then
    /// slides along the swipe and clears it.
    /// </summary>
    [HideInInspector]
    public bool mSwipeForSlide;
    /// <summary>
    /// The next flag stays set while the auto-chase started by a long hold is active.
    /// PointerUpButtonPassSwitch clears the chase and the flag together.
    /// </summary>
    [HideInInspector]
    public bool mDownForChase;

    /// <summary>
    /// The next field holds the time of the button press that set mDownForSwitch. Update compares
    /// it against the 0.3 s hold limit.
    /// </summary>
    [HideInInspector]
    public float mTimeDownForSwitch;

    /// <summary>
    /// The next field is the pass target copied from mGoPassAttention when the gauge starts.
    /// ActionPass uses it only for gauge passes, so the aim stays on the mate marked at press time.
    /// </summary>
    [HideInInspector]
    public GameObject mGoMateMarkToPass = null;
    /// <summary>
    /// Counts focus switches only for the debug text.
    /// </summary>
    private int countSwitch = 0;

    //-------------------------------------------GUI VARIABLE

    private bool mOnDragKnob;
    /// <summary>
    /// mOnDragKnob and this flag mark a joystick drag and an action drag in progress. OnEndDrag
    /// acts on a drag only when both its flag and its pointer id match.
    /// </summary>
    private bool mOnDragAction;
    private float mTimeBeginDragAction;
    private bool mHideSkill;
    private float mCountSkillCoolDown;
    private bool paused;
    /// <summary>
    /// These drive the whistle auto-hide in Update. Both are reset whenever the whistle is shown or
    /// hidden.
    /// </summary>
    private bool mWhistleShow;
    private float mCountTimeWhistle;
    /// <summary>
    /// This is the slide cooldown timer. It only advances while mSlideAvail is false.
    /// </summary>
    private float mCountSlideCoolDown;
    /// <summary>
    /// Press point on the action half. OnDrag measures the tenth-of-width threshold from here, both
    /// for the pass-to-shoot change and for the switch-to-slide change.
    /// </summary>
    private Vector2 mPointDownAction = Vector2.zero;

    private float TIME_INTERVAL_SKILL = 10f;
    private float ratio = 1.2f;
    /// <summary>
    /// These are pointer ids recorded in OnBeginDrag for the joystick drag and the action drag.
    /// OnEndDrag compares the ending pointer against each.
    /// </summary>
    private int mPointerIdDragKnob = -100;
    private int mPointerIdDragAction = -101;
    /// <summary>
    /// This is where the action drag began. The shoot gauge is the horizontal distance from here,
    /// not the straight-line distance.
    /// </summary>
    private Vector2 mPointBeginDragAction = Vector2.zero;
    /// <summary>
    /// This is the origin of the slide swipe vector that OnEndDrag turns into an angle.
    /// </summary>
    private Vector2 mPointStartSlide = Vector2.zero;

    /// <summary>
    /// Cleared after each performed slide. ActionSlide does nothing while it is false, and Update
    /// sets it back after the cooldown.
    /// </summary>
    private bool mSlideAvail = true;

    private const float TIME_MAKE_DRAG_ACTION = 0.7f;

    private const float TIME_SHOW_WHISTLE = 3f;

    //Pass 1-2 run
    private bool mMarkCanMakeRunFwd = false;
    /// <summary>
    /// These hold the time and player id of the last kick pass. The three press handlers compare
    /// Time.time against this time and look the passer up by this id.
    /// </summary>
    private float mTimePassCanRunFwd = 0;
    private int mPlayerIdPassCanRunFwd = -1;

    /// <summary>
    /// Shared debug text, written by the touch handlers and copied into mTxtDebug about once a
    /// second by Update. Because it is static, every instance shares it.
    /// </summary>
    public static string mStrStaticDebug = string.Empty;

    // Use this for initialization
    void Start()
    {
        GameObject goCanvas = GameObject.Find("Canvas").gameObject;
        if (goCanvas != null)
        {
            mCanvasWidth = goCanvas.GetComponent<RectTransform>().rect.width;
            mCanvasHeight = goCanvas.GetComponent<RectTransform>().rect.height;

            Debug.Log("---------- Canvas w,h :" + mCanvasWidth + " , " + mCanvasHeight);
        }

        // Start positions are captured before any drag, so OnEndDrag can put the knob and the pad
        // back where the scene placed them.
        mKnobInitPosition = mGoKnob.GetComponent<RectTransform>().localPosition;
        mKnobInitPositionTmp = tmpPad.GetComponent<RectTransform>().localPosition;

        // The knob controller is looked up by path, so this object needs a KnobController/Knob
        // child with a KnobController component.
        mKnobController = transform.Find("KnobController/Knob").GetComponent<KnobController>();
        if (mGoGaugeSwipe != null)
        {
            mGaugeScript = mGoGaugeSwipe.GetComponent<GaugeSwipe>();
        }

        // A small random negative offset, between -0.1 and -0.05 on both axes, is added to the
        // slide target.
        float delta = UnityEngine.Random.Range(-0.1f, -0.05f);
        vOffsetAvoidBlink = new Vector2(delta, delta);

        // The camera is found by the name Main Camera. Trail placement in OnPointerDown and OnDrag
        // depends on it.
        mCameraScript = GameObject.Find("Main Camera").GetComponent<Camera>();

        if (mPanelDebug != null)
        {
            if (mShowDebug)
            {
                mPanelDebug.SetActive(true);
            }
            else
            {
                mPanelDebug.SetActive(false);
            }
        }

        // This hides the debug panel regardless of mShowDebug.
        mPanelDebug.SetActive(false);

        // The frame-rate readout is shown only for that one team name.
        if (("renvebex").Equals(UserModel.GetInstance().nameTeam))
        {
            mShowFps = true;
        }
        else
        {
            mShowFps = false;
        }

        if (mTxtFps != null)
        {
            if (mShowFps)
            {
                mTxtFps.SetActive(true);
            }
            else
            {
                mTxtFps.SetActive(false);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Holding the switch press longer than 0.3 s changes it into auto-chase. The flag is
        // cleared so that releasing the button no longer switches focus and instead clears the
        // chase.
        if (mDownForSwitch && Time.time - mTimeDownForSwitch > 0.3f)
        {
            mDownForSwitch = false;
            mDownForChase = true;
            GameObject goFocusPlayer = mTeamAiUnderControl.GetFocusPlayer();
            if (goFocusPlayer != null && goFocusPlayer.tag == "FbPlayer")
            {
                goFocusPlayer.GetComponent<BasePlayerScript>().SetAutoChase();
            }
        }
        // Frames are counted and frame time is summed. When more than one second has passed, the
        // count becomes FPS and both restart, so the readout and the debug text refresh about once
        // a second.
        mCountFrame++;
        tmpCountTimeFps += Time.deltaTime;

        if (tmpCountTimeFps > 1.0f)
        {
            tmpCountTimeFps = 0;
            FPS = mCountFrame;

            mCountFrame = 0;

            if (mTxtFps != null && mTxtFps.activeSelf)
            {
                mTxtFps.GetComponent<Text>().text = FPS + string.Empty;
            }

            if (mTxtDebug != null && mTxtDebug.activeSelf)
            {
                mTxtDebug.GetComponent<Text>().text = mStrStaticDebug;
            }
        }


        // During a swipe shot the gauge is set directly from the swipe distance in OnDrag, so
        // time-based filling runs only for button-held shots and for passes.
        if (mGaugeForPass || (mGaugeForShoot && !mSwipeForAction))
        {
            mGaugeScript.RaiseGaugeByTime(Time.deltaTime);
        }

        //Wait show redcard
        if (mWhistleShow)
        {
            // The whistle timer only runs while the whistle is shown.
            mCountTimeWhistle += Time.deltaTime;
            if (mCountTimeWhistle > TIME_SHOW_WHISTLE)
            {
                HideWhistle();
            }
        }

        if (!mSlideAvail)
        {
            mCountSlideCoolDown += Time.deltaTime;
            // Slides are limited to one every 2 seconds. The timer only runs while a slide is
            // unavailable and resets when the slide becomes available again.
            if (mCountSlideCoolDown > 2f)
            {
                mSlideAvail = true;
                mCountSlideCoolDown = 0;
            }
        }

        //Cheat key for test
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Keys call the same button methods as the on-screen buttons, so they obey the current
            // control mode. The else-if chain handles at most one key per frame.
            ButtonPassSwitchClick();
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            ButtonShootSlideClick();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            ButtonBanzaiClick();
        }
        else if (Input.GetKeyDown(KeyCode.F))
        {
            ActionThroughBall();
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            ButtonSkillClick();
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
 
        }

        // The mode is derived again every frame from who holds the ball, after the key handling
        // above.
        CheckFocusMode();
    }

    /// <summary>
    /// Queues an object for Destroy at the next action-half press, pass/switch button press or
    /// pause toggle. The same object added twice is queued twice.
    /// </summary>
    public void SetGoDestroyWhenControllerTouch(GameObject go)
    {
        mLstGoNeedDestroy.Add(go);
    }

    /// <summary>
    /// This runs every frame. It sets attack mode when the focused player has the ball and defense
    /// mode only when an opponent holds it, and a loose ball leaves the mode unchanged.
    /// </summary>
    private void CheckFocusMode()
    {
        if (mTeamAiUnderControl == null)
        {
            return;
        }
        GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
        if (goFocus != null)
        {
            // A focused keeper always forces goalkeeper mode, whoever has the ball.
            if (goFocus.tag == "FbGoalKeeper")
            {
                SetGoalKeeperMode();
            }
            else
            {
                PlayerScript psFocus = goFocus.GetComponent<PlayerScript>();
                if (psFocus.IsHasBall())
                {
                    SetAttackMode();
                }
                else
                {
                    // Possession is read from the shared game stats. When a teammate other than
                    // the focus player holds the ball, defendMode stays false and the mode is also
                    // left unchanged.
                    GameStats gameStats = MatchSceneScript.Instance.mGameStats;
                    GameObject goPlayerHasBall = gameStats.GetPlayerHasBall();
                    bool defendMode = false;
                    if (goPlayerHasBall != null)
                    {
                        BasePlayerScript bpsHasBall = goPlayerHasBall.GetComponent<BasePlayerScript>();
                        if (bpsHasBall.mSide != mTeamAiUnderControl.mSide)
                        {
                            defendMode = true;
                        }
                    }
                    if (defendMode)
                    {
                        SetDefenseMode();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns NaN until Start has found the knob controller, and otherwise the angle that the knob
    /// controller reports.
    /// </summary>
    public float GetKnobAngle()
    {
        if (mKnobController == null)
        {
            return float.NaN;
        }
        return mKnobController.GetAngleKnob();
    }

    public void SetGoalKeeperMode()
    {
        // Each mode setter returns early when the mode is already set, so the per-frame check does
        // not rewrite the labels.
        if (mControlMode == MODE_GK)
        {
            return;
        }
        mControlMode = MODE_GK;
        if (mGoTxtPassSwitch != null)
        {
            // Keeper and attack modes show the same Pass and Shoot labels. Only defense mode
            // changes them.
            mGoTxtPassSwitch.GetComponent<Text>().text = "Pass";
        }
        if (mGoTxtShootSlide != null)
        {
            mGoTxtShootSlide.GetComponent<Text>().text = "Shoot";
        }
    }

    public void SetAttackMode()
    {
        if (mControlMode == MODE_ATTACK)
        {
            return;
        }
        mControlMode = MODE_ATTACK;
        if (mGoTxtPassSwitch != null)
        {
            mGoTxtPassSwitch.GetComponent<Text>().text = "Pass";
        }
        if (mGoTxtShootSlide != null)
        {
            mGoTxtShootSlide.GetComponent<Text>().text = "Shoot";
        }
    }

    public void SetDefenseMode()
    {
        if (mControlMode == MODE_DEFENSE)
        {
            return;
        }
        mControlMode = MODE_DEFENSE;
        if (mGoTxtPassSwitch != null)
        {
            // The \n splits the defense label across two lines.
            mGoTxtPassSwitch.GetComponent<Text>().text = "Switch/\nDefend";
        }
        if (mGoTxtShootSlide != null)
        {
            mGoTxtShootSlide.GetComponent<Text>().text = "Slide";
        }
    }

    /*************************************************Touch control pass - shoot*/
    public void OnPointerDown(PointerEventData eventData)
    {
        // Every response in this handler depends on mSwipeForAction. When it is false, the press
        // is ignored here and only drags and the on-screen buttons act.
        if (!mSwipeForAction) { 
            return;
        }
        if (mTeamAiUnderControl == null)
        {
            return;
        }

        // Any touch on the action side removes objects queued for removal on controller touch.
        if (mLstGoNeedDestroy != null)
        {
            foreach (GameObject goNeedDestroy in mLstGoNeedDestroy)
            {
                Destroy(goNeedDestroy);
            }
            mLstGoNeedDestroy.Clear();
        }

        // The one-two window is checked before anything else, so a quick tap after a pass triggers
        // the run and returns. An expired window is simply cleared.
        if (mMarkCanMakeRunFwd)
        {
            float timeCurrent = Time.time;
            // Example: a kick pass at time 10.0 lets a press before 11.0 trigger the run. A press
            // at 11.2 only closes the window and then carries on as a normal press.
            if((timeCurrent - mTimePassCanRunFwd) < 1f)
            {
                Debug.Log("------ Make 1-2 Run");
                // The passer is looked up by the id stored at pass time. If that player is not
                // found, the window still closes and the press does nothing else.
                GameObject goPlayerMake12 = mTeamAiUnderControl.GetPlayer(mPlayerIdPassCanRunFwd);
                if(goPlayerMake12 != null)
                {
                    FieldPlayerAI aiMake12 = goPlayerMake12.GetComponent<FieldPlayerAI>();
                    aiMake12.SetRunFor12Pass();
                }
                mMarkCanMakeRunFwd = false;
                return;
            }
            else
            {
                mMarkCanMakeRunFwd = false;
            }
        }
        //check ballout field first
        MatchSceneScript mss = MatchSceneScript.Instance;
        // No input is accepted during goal celebrations, half time or the end of the match.
        if (mss.mIsBallOutField && mss.mBallOutFieldStatus != null)
        {
            BallOutFieldType type = mss.mBallOutFieldStatus.mType;
            if (type == BallOutFieldType.GOAL_CHEERING
                || type == BallOutFieldType.HALF_TIME
                || type == BallOutFieldType.END_MATCH)
            {
                return;
            }
        }

        float xPos = eventData.position.x;
        // The left half of the screen belongs to the joystick, and the right half to the pass,
        // shoot and switch gestures.
        if (xPos < Screen.width / 2)
        {
            return;
        }
        float yPos = eventData.position.y;
        mSwipeData = new SwipeData();
        GameObject goFocusPlayer = mTeamAiUnderControl.GetFocusPlayer();
        if (goFocusPlayer == null)
        {
            return;
        }
        BasePlayerScript bpsFocus = goFocusPlayer.GetComponent<BasePlayerScript>();
        mPointDownAction = eventData.position;

        if (goFocusPlayer.tag == "FbPlayer")
        {
            FieldPlayerAI aiFocus = goFocusPlayer.GetComponent<FieldPlayerAI>();
            // A focused field player in the kick-off or throw-in pass state gets no gauge and no
            // switch from this press.
            if (aiFocus.mState == FieldPlayerAI.STATE_KICK_OFF_PASS
                || aiFocus.mState == FieldPlayerAI.STATE_THROW_IN_PASS)
            {
                Debug.Log("-------- ignore pointer down");
                return;
            }
        }
        //control with player has ball
        if (bpsFocus.IsHasBall())
        {
            // The trail starts at the touch, converted to world space at the near clip plane and
            // parented to the Football object with a local z of 0.
            Vector3 worldPos = mCameraScript.ScreenToWorldPoint(new Vector3(xPos, yPos, mCameraScript.nearClipPlane));

            mGoTrail = GameObjectPool.instance.GetObjectForType("TrailFinger", false);
            mGoTrail.transform.parent = GameObject.Find("Football").transform;
            mGoTrail.transform.localPosition = new Vector3(worldPos.x, worldPos.y, 0);
            mGoTrail.transform.localScale = Vector3.one;
            mGoTrail.GetComponent<TrailFinger>().InitTrail();

            // A press with the ball always starts as a pass. OnDrag may later change it into a
            // shot.
            mGaugeForPass = true;
            mGaugeForShoot = false;

            mGoMateMarkToPass = mTeamAiUnderControl.mGoPassAttention;

            mGaugeScript.BeginPower();
        }
        else
        {
            // Without the ball, the press becomes a pending switch, and any slide swipe left over
            // from before is cancelled.
            mDownForSwitch = true;
            mSwipeForSlide = false;
        }

    }

    /// <summary>
    /// A release on the action half fires the pass with the current gauge, then any pending switch.
    /// A release on the joystick half does nothing here.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (mTeamAiUnderControl == null)
        {
            return;
        }

        float xPos = eventData.position.x;
        if (xPos < Screen.width / 2)
        {
            return;
        }
        if (mGaugeForPass)
        {
            float gaugeValue = mGaugeScript.GetGaugeValue();
            // A gauge of zero, such as a release before any fill, makes no pass, but the gauge is
            // still turned off.
            if (gaugeValue > 0)
            {
                ActionPass(gaugeValue);
            }
            mGaugeScript.OffPower();
            mGaugeForPass = false;
        }

        if (mDownForSwitch)
        {
            countSwitch++;
            mStrStaticDebug = "Switch focus " + countSwitch;
            // The switch only happens if the press was not first dragged into a slide or held into
            // a chase, because both of those clear mDownForSwitch.
            mTeamAiUnderControl.SwitchPlayerFocus();
            mDownForSwitch = false;
        }
    }

    /// <summary>
    /// Records which pointer owns each side's drag, judged by where the drag starts. A drag that
    /// later crosses the middle keeps its first role for OnEndDrag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (mTeamAiUnderControl == null)
        {
            return;
        }

        float xPos = eventData.position.x;
        if (xPos < Screen.width / 2)
        {
            mPointerIdDragKnob = eventData.pointerId;
            mOnDragKnob = true;

            // With showDpad set to 1, the pad appears under the thumb, so the joystick centre is
            // wherever the drag began. Otherwise the pad is left as it was.
            if (UserModel.GetInstance().showDpad == 1)
            {
                tmpPad.SetActive(true);
                tmpPad.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y));
            }
        }
        else
        {
            mPointerIdDragAction = eventData.pointerId;
            mTimeBeginDragAction = Time.time;
            mPointBeginDragAction = eventData.position;
            mOnDragAction = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (mTeamAiUnderControl == null)
        {
            return;
        }

        // Each drag is matched by pointer id, so joystick and action fingers can end independently
        // in multi-touch.
        if (eventData.pointerId == mPointerIdDragKnob && mOnDragKnob)
        {
            mOnDragKnob = false;
            // The knob, the pad and the controller state are all reset to their start positions
            // when the thumb lifts.
            mGoKnob.GetComponent<RectTransform>().localPosition = mKnobInitPosition;
            tmpPad.GetComponent<RectTransform>().localPosition = mKnobInitPositionTmp;
            mKnobController.resetPos();

            tmpPad.SetActive(false);
        }

        if (eventData.pointerId == mPointerIdDragAction && mOnDragAction)
        {
            Debug.Log("------- End drag of ACTION");
            mOnDragAction = false;

            Vector2 pointUp = eventData.position;
            // A shoot gauge of exactly 0 sends no shot, but the flag is cleared either way.
            if (mGaugeForShoot)
            {
                float gaugeValue = mGaugeScript.GetGaugeValue();

                if (gaugeValue != 0 && mGaugeForShoot)
                {
                    Debug.Log("------------ Shoot with gauge: " + gaugeValue);
                    Debug.Log("----- Call action shoot in: End Drag");
                    ActionShoot(gaugeValue);
                }
                mGaugeForShoot = false;
            }
            if (mSwipeForSlide)
            {
                // Example: a slide swipe started at (500, 300) and released at (600, 400) gives a
                // delta of (100, 100) and an angle of about 0.785 radians, measured in screen
                // space.
                Vector2 deltaSwipe = pointUp - mPointStartSlide;
                float angleSlide = Mathf.Atan2(deltaSwipe.y, deltaSwipe.x);
                mStrStaticDebug = "Action slide";
                ActionSlide(angleSlide);

                mSwipeForSlide = false;
            }
        }

    }

    /// <summary>
    /// Movement on the left half moves the knob, and movement on the right half updates the action
    /// gesture. A finger exactly on the middle line matches neither branch.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (mTeamAiUnderControl == null)
        {
            return;
        }

        float xPos = eventData.position.x;
        if (xPos < Screen.width / 2)
        {
            if (mOnDragKnob)
            {
                Vector2 knobPos = new Vector2(0, 0);
                // The pad centre is converted back to screen space so it can be subtracted from
                // the touch position.
                Vector2 center = RectTransformUtility.WorldToScreenPoint(Camera.main, tmpPad.transform.position);
                Vector2 dragPoint = eventData.position;
                knobPos = dragPoint - center;

                // The distance is measured from the knob's initial local position, while knobPos
                // is relative to the pad centre.
                float distKnob = Vector2.Distance(knobPos, mKnobInitPosition);
                // The knob follows the finger freely inside a radius of SIZE_KNOB_BOUND / 2, which
                // is 50 units.
                if (distKnob < SIZE_KNOB_BOUND / 2)
                {
                    mGoKnob.GetComponent<RectTransform>().localPosition = new Vector2(knobPos.x, knobPos.y);
                }
                else
                {
                    // Outside that radius the offset is divided by its length and rescaled to 50.
                    // For example, a drag offset of (80, 60) with distance 100 becomes (40, 30) on
                    // the rim.
                    float angleNormalX = knobPos.x / distKnob;
                    float angleNormalY = knobPos.y / distKnob;

                    float posX = angleNormalX * SIZE_KNOB_BOUND / 2;
                    float posY = angleNormalY * SIZE_KNOB_BOUND / 2;
                    mGoKnob.GetComponent<RectTransform>().localPosition = new Vector2(posX, posY);
                }
            }
        }
        if (xPos > Screen.width / 2)
        {
            if (mOnDragAction)
            {
                if (mGaugeForPass)
                {
                    Vector2 curtPos = eventData.position;
                    float dist = Vector2.Distance(curtPos, mPointDownAction);
                    // Moving more than a tenth of the screen width from the press point turns a
                    // pass hold into a shoot swipe. The pass gauge is dropped and the shoot gauge
                    // takes over from the same drag.
                    float threadDist = Screen.width / 10f;
                    if (dist > threadDist)
                    {
                        string logStr = " Cancel gauge for pass dist drag:" + dist + "/ check :" + threadDist;

                        Debug.Log("---------- " + logStr);
                        mStrStaticDebug = logStr;

                        mGaugeForPass = false;
                        mGaugeForShoot = true;
                    }
                }

                if (mGaugeForShoot)
                {
                    float deltaX = Mathf.Abs(xPos - mPointBeginDragAction.x);
                    float threadDist = Screen.width / 3f;
                    // A horizontal swipe of one third of the screen width gives a gauge of 1.0.
                    // The value is not clamped here, so a longer swipe passes values above 1 to
                    // the gauge script.
                    float gaugeValue = deltaX / threadDist;

                    if (mGaugeScript != null)
                    {
                        mGaugeScript.SetGaugeValue(gaugeValue);
                    }

                    Vector2 curtPos = eventData.position;
                    Vector3 worldPos = mCameraScript.ScreenToWorldPoint(curtPos);
                    // The trail follows the finger only when a ball-carrier press created it.
                    if (mGoTrail != null)
                    {
                        mGoTrail.GetComponent<TrailFinger>().SetPosition(worldPos);
                    }
                }

                if (mDownForSwitch)
                {
                    Vector2 curtPos = eventData.position;
                    float dist = Vector2.Distance(curtPos, mPointDownAction);
                    // The same tenth-of-width threshold turns a held switch into a slide swipe.
                    // The slide direction is later measured from the point where the threshold was
                    // crossed, not from the original press.
                    float threadDist = Screen.width / 10f;
                    if (dist > threadDist)
                    {
                        string logStr = " Cancel down for switch - dist drag:" + dist + "/ check :" + threadDist;
                        Debug.Log("---------- " + logStr);
                        mStrStaticDebug = logStr;

                        mDownForSwitch = false;
                        mSwipeForSlide = true;
                        mPointStartSlide = curtPos;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A tap is a switch in defense mode and a tap pass otherwise. The -1 marks the pass as having
    /// no gauge, so ActionPass uses the current attention target.
    /// </summary>
    public void OnActionSingleTap()
    {
        if (mControlMode == MODE_DEFENSE)
        {
            if (mTeamAiUnderControl != null)
            {
                mTeamAiUnderControl.SwitchPlayerFocus();
            }
        }
        else
        {
            ActionPass(-1);
        }
    }

    /***************************************** Pass-Shoot Touch control*/

    public void ButtonShootSlideClick()
    {
        // In defense mode, the focused player slides toward the ball owner. In the other modes,
        // the focused player shoots with a fixed gauge of 0.5.
        if (mTeamAiUnderControl == null)
        {
            return;
        }
        if (mControlMode == MODE_DEFENSE)
        {
            GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
            if (goFocus != null)
            {
                PlayerScript psFocus = goFocus.GetComponent<PlayerScript>();
                float angle = psFocus.GetAngleController(false);
                ActionSlide();
            }
        }
        else
        {
            GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
            if (goFocus != null)
            {
                Debug.Log("----- Call action shoot in: ButtonShootSlideClick");
                ActionShoot(0.5f);
            }
        }
    }

    /// <summary>
    /// Defense mode switches focus. Otherwise the one-two window is checked first, as in the press
    /// handlers, and then a tap pass with the default gauge of -1 is made.
    /// </summary>
    public void ButtonPassSwitchClick()
    {
        if (mControlMode == MODE_DEFENSE)
        {
            if (mTeamAiUnderControl != null)
            {
                mTeamAiUnderControl.SwitchPlayerFocus();
            }
        }
        else
        {

            if (mMarkCanMakeRunFwd)
            {
                float timeCurrent = Time.time;
                if ((timeCurrent - mTimePassCanRunFwd) < 1f)
                {
                    Debug.Log("------ Make 1-2 Run");
                    GameObject goPlayerMake12 = mTeamAiUnderControl.GetPlayer(mPlayerIdPassCanRunFwd);
                    if (goPlayerMake12 != null)
                    {
                        FieldPlayerAI aiMake12 = goPlayerMake12.GetComponent<FieldPlayerAI>();
                        aiMake12.SetRunFor12Pass();
                    }
                    mMarkCanMakeRunFwd = false;
                    return;
                }
                else
                {
                    mMarkCanMakeRunFwd = false;
                }
            }
            ActionPass();
        }
    }

    /// <summary>
    /// Dash works only in attack mode, and ActionDash further requires the focus player to hold the
    /// ball.
    /// </summary>
    public void ButtonBanzaiClick()
    {
        if (mControlMode == MODE_ATTACK)
        {
            ActionDash();
        }
    }

    public void ButtonSkillClick()
    {
        mHideSkill = true;
    }


    /// <summary>
    /// Button version of the action-half press. It has the same cleanup, one-two window and restart
    /// checks, but no screen-side test or finger trail. It also stamps the press time so Update can
    /// turn a long hold into auto-chase.
    /// </summary>
    public void PointerDownButtonPassSwitch()
    {
        Debug.Log("------ Pointer down on pass/switch");
        if (mTeamAiUnderControl == null)
        {
            return;
        }

        if (mLstGoNeedDestroy != null)
        {
            foreach (GameObject goNeedDestroy in mLstGoNeedDestroy)
            {
                Destroy(goNeedDestroy);
            }
            mLstGoNeedDestroy.Clear();
        }

        if (mMarkCanMakeRunFwd)
        {
            float timeCurrent = Time.time;
            if ((timeCurrent - mTimePassCanRunFwd) < 1f)
            {
                Debug.Log("------ Make 1-2 Run");
                GameObject goPlayerMake12 = mTeamAiUnderControl.GetPlayer(mPlayerIdPassCanRunFwd);
                if (goPlayerMake12 != null)
                {
                    FieldPlayerAI aiMake12 = goPlayerMake12.GetComponent<FieldPlayerAI>();
                    aiMake12.SetRunFor12Pass();
                }
                mMarkCanMakeRunFwd = false;
                return;
            }
            else
            {
                mMarkCanMakeRunFwd = false;
            }
        }
        //check ballout field first
        MatchSceneScript mss = MatchSceneScript.Instance;
        if (mss.mIsBallOutField && mss.mBallOutFieldStatus != null)
        {
            BallOutFieldType type = mss.mBallOutFieldStatus.mType;
            if (type == BallOutFieldType.GOAL_CHEERING
                || type == BallOutFieldType.HALF_TIME
                || type == BallOutFieldType.END_MATCH)
            {
                return;
            }
        }

        GameObject goFocusPlayer = mTeamAiUnderControl.GetFocusPlayer();
        if (goFocusPlayer == null)
        {
            return;
        }
        BasePlayerScript bpsFocus = goFocusPlayer.GetComponent<BasePlayerScript>();

        if (goFocusPlayer.tag == "FbPlayer")
        {
            FieldPlayerAI aiFocus = goFocusPlayer.GetComponent<FieldPlayerAI>();
            if (aiFocus.mState == FieldPlayerAI.STATE_KICK_OFF_PASS
                || aiFocus.mState == FieldPlayerAI.STATE_THROW_IN_PASS)
            {
                Debug.Log("-------- ignore pointer down");
                return;
            }
        }
        //control with player has ball
        if (bpsFocus.IsHasBall())
        {
            mGaugeForPass = true;

            mGoMateMarkToPass = mTeamAiUnderControl.mGoPassAttention;

            mGaugeScript.BeginPower();
        }
        else
        {
            mDownForSwitch = true;
            // This timestamp starts the 0.3 s hold that Update turns into auto-chase.
            mTimeDownForSwitch = Time.time;
        }
    }


    /// <summary>
    /// Release order is pass first, then a short-press switch, then ending auto-chase. At most one
    /// of the switch and chase branches runs, because Update clears mDownForSwitch when it sets
    /// mDownForChase.
    /// </summary>
    public void PointerUpButtonPassSwitch()
    {
        Debug.Log("------ Pointer up on pass/switch");
        if (mGaugeForPass)
        {
            float gaugeValue = mGaugeScript.GetGaugeValue();
            if (gaugeValue > 0)
            {
                ActionPass(gaugeValue);
            }
            mGaugeScript.OffPower();
            mGaugeForPass = false;
        }

        if (mDownForSwitch)
        {
            countSwitch++;
            mStrStaticDebug = "Switch focus " + countSwitch;
            mTeamAiUnderControl.SwitchPlayerFocus();
            mDownForSwitch = false;
        }

        if (mDownForChase)
        {
            GameObject goFocusPlayer = mTeamAiUnderControl.GetFocusPlayer();
            if (goFocusPlayer != null && goFocusPlayer.tag == "FbPlayer")
            {
                goFocusPlayer.GetComponent<BasePlayerScript>().ClearAutoChase();
            }
            mDownForChase = false;
        }
    }

    /// <summary>
    /// In defense mode the slide fires on press. In the other modes, a press with the ball starts
    /// the shoot gauge, which fills by time in Update and fires on release.
    /// </summary>
    public void PointerDownButtonShootSlide()
    {
        if (mTeamAiUnderControl == null)
        {
            return;
        }


        if (mControlMode == MODE_DEFENSE)
        {
            GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
            if (goFocus != null)
            {
                PlayerScript psFocus = goFocus.GetComponent<PlayerScript>();
                float angle = psFocus.GetAngleController(false);
                ActionSlide();
            }
        }
        else
        {
            GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
            if (goFocus != null)
            {
                BasePlayerScript bpsFocus = goFocus.GetComponent<BasePlayerScript>();
                Debug.Log("------------- Gauge for shoot");
                if (bpsFocus.IsHasBall())
                {
                    mGaugeForShoot = true;
                    mGaugeScript.BeginPower();
                }
            }
        }
    }

    public void PointerUpButtonShootSlide()
    {
        // When an air-ball action is available, releasing the button triggers that action instead
        // of the shot.
        if (mTeamAiUnderControl.mAvailableToSwitchOnActionAirBall)
        {
            mTeamAiUnderControl.mMakeActionForAirBall = true;
        }
        else
        {
            if (mGaugeForShoot)
            {
                float gaugeValue = mGaugeScript.GetGaugeValue();
                Debug.Log("----------- Off gauge for shoot:" + gaugeValue);
                // Only a positive gauge shoots here, while OnEndDrag shoots on any non-zero value.
                if (gaugeValue > 0)
                {
                    ActionShoot(gaugeValue);
                }
                mGaugeScript.OffPower();
                mGaugeForShoot = false;
            }
        }
    }


    public void ButtonPauseClick()
    {
        // Pause toggles time scale between 0 and 1. A new pause panel is created on every call.
        if (paused)
        {
            paused = false;
            Time.timeScale = 1f;
        }
        else
        {
            paused = true;
            Time.timeScale = 0f;
        }

        // Queued objects are cleared on both pause and resume.
        if (mLstGoNeedDestroy != null)
        {
            foreach (GameObject goNeedDestroy in mLstGoNeedDestroy)
            {
                Destroy(goNeedDestroy);
            }
            mLstGoNeedDestroy.Clear();
        }
        string strPanelPause = string.Empty;
        // Tutorial matches load the tutorial list panel instead of the pause panel. Either one is
        // loaded from Resources by path.
        if (MatchSceneScript.Instance.mGameMode == GameMode.MODE_TUTORIAL)
        {
            strPanelPause = "Prefabs/MatchScene/PanelListTutorial";
        }
        else
        {
            strPanelPause = "Prefabs/MatchScene/PanelPause";
        }
        UnityEngine.Object objPanelPause = Resources.Load(strPanelPause, typeof(GameObject));
        GameObject goCanvas = GameObject.Find("Canvas");
        GameObject goPanelPause = (GameObject)Instantiate(objPanelPause, Vector3.zero, Quaternion.identity);
        // Passing false keeps the prefab's local layout when the panel is placed under the Canvas.
        goPanelPause.transform.SetParent(goCanvas.transform, false);
    }

    public void ShowWhistle()
    {
        // The whistle slides in over 0.8 s. Update hides it after 3 s.
        Hashtable ht = iTween.Hash("islocal", true, "position", mPointShowWhistle.transform.localPosition, "time", 0.8f);
        iTween.MoveTo(mGoWhistle, ht);
        mWhistleShow = true;
        mCountTimeWhistle = 0;
    }

    /// <summary>
    /// Moves the whistle back over the same 0.8 s and stops the Update timer. Calling it while the
    /// whistle is already hidden just starts the same tween.
    /// </summary>
    public void HideWhistle()
    {
        Hashtable ht = iTween.Hash("islocal", true, "position", mPointHideWhistle.transform.localPosition, "time", 0.8f);
        iTween.MoveTo(mGoWhistle, ht);
        mWhistleShow = false;
        mCountTimeWhistle = 0;
    }

    /// <summary>
    /// Performs a slide tackle on the opponent field player controlling the ball. This happens only
    /// when the cooldown allows it, play is live and the focus player is in no action state or
    /// animation. Outside multiplayer, a super slide skill may replace the normal slide.
    /// </summary>
    private void ActionSlide(float angleSlide = float.NaN)
    {
        if (!mSlideAvail)
        {
            return;
        }
        if (mTeamAiUnderControl == null)
        {
            return;
        }
        //Check ballout field
        if (MatchSceneScript.Instance.mIsBallOutField)
        {
            return;
        }

        GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
        if (goFocus != null)
        {
            PlayerScript psFocus = goFocus.GetComponent<PlayerScript>();
            FieldPlayerAI aiFocus = goFocus.GetComponent<FieldPlayerAI>();
            if (psFocus.IsOnActionAnimation() || aiFocus.IsOnActionState())
            {
                return;
            }

            // Only an opponent field player can be slid at. A keeper owner, or no owner, ends the
            // method without any action.
            GameObject goOpponentBallOwner = mTeamAiUnderControl.GetOpponentPlayerControlBall();
            if (goOpponentBallOwner != null)
            {
                if (goOpponentBallOwner.tag == "FbPlayer")
                {
                    FieldPlayerAI opponentBallOwner = goOpponentBallOwner.GetComponent<FieldPlayerAI>();
                    PlayerScript opponentScript = goOpponentBallOwner.GetComponent<PlayerScript>();
                    FieldPlayerAI opponentAiBallOwner = goOpponentBallOwner.GetComponent<FieldPlayerAI>();
                    // The target point comes from the ball owner, based on where the tackler
                    // stands, and then gets the small random offset set in Start.
                    Vector2 posSlide = opponentAiBallOwner.GetPositionBeSlide(psFocus.GetCurrentPosition()) + vOffsetAvoidBlink;

                    //check if has super slide skill
                    List<int> skillIds = psFocus.GetListSkillId();
                    // A super slide needs at least one slide skill in the focus player's list and
                    // a successful CanMakeSlideSkill check. One of those skills is then picked at
                    // random.
                    List<int> superSlideIds = Skill.GetListSkillSlide(skillIds);
                    bool bHasSuperSlideSkill = superSlideIds.Count > 0 ? true : false;
                    int skillId = -1;
                    if (bHasSuperSlideSkill)
                    {
                        bool bMakeSkill = PlayerPointComparator.CanMakeSlideSkill(goFocus);
                        if (bMakeSkill)
                        {
                            // The upper bound is Count - 1, which suggests GetRandomInt includes
                            // both ends.
                            skillId = superSlideIds[Utils.GetRandomInt(0, superSlideIds.Count - 1, false)];
                        }
                    }

                    // In multiplayer a super slide is never used, so every slide is a normal
                    // slide.
                    if (StaticData.mMultiPlayer)
                    {
                        skillId = -1;
                    }

                    //perform super slide if success
                    if (skillId > 0)
                    {
                        aiFocus.PerformSuperSlideAbility(goOpponentBallOwner, skillId);
                    }
                    else
                    {
                        // A NaN angle, from the button path, slides toward the ball owner. A swipe
                        // passes its angle instead.
                        if (float.IsNaN(angleSlide))
                        {
                            aiFocus.PerformNormalSlideAbility(goOpponentBallOwner);
                        }
                        else
                        {
                            aiFocus.PerformNormalSlideAbility(angleSlide);
                        }
                    }

                    // The cooldown starts only when an opponent field player owned the ball and a
                    // slide was actually performed.
                    mSlideAvail = false;
                }
            }
        }
    }
    /// <param name="gauge">negative will interpreted later</param>
    private void ActionShoot(float gauge = -1)
    {
        // Shoots with the focused player only when that player holds the ball. Field players shoot
        // at the opponent goal, possibly as a power-shot skill, and keepers pass to a point from
        // Utils.CalulateShootInfoGk.
        GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
        if (goFocus == null)
        {
            return;
        }

        // A focus player already in an action state or animation is ignored, so a second press
        // cannot start a kick while one is running.
        if (goFocus.tag == "FbGoalKeeper")
        {
            GoalKeeperAI gkAI = goFocus.GetComponent<GoalKeeperAI>();
            GoalKeeperScript gkScript = goFocus.GetComponent<GoalKeeperScript>();
            if (gkAI.IsOnActionState() || gkScript.IsOnActionAnimation())
            {
                return;
            }
        }
        else if (goFocus.tag == "FbPlayer")
        {
            FieldPlayerAI fpAI = goFocus.GetComponent<FieldPlayerAI>();
            PlayerScript fpScript = goFocus.GetComponent<PlayerScript>();
            if (fpAI.IsOnActionState() || fpScript.IsOnActionAnimation())
            {
                return;
            }
        }

        if (goFocus.tag == "FbPlayer")
        {
            FieldPlayerAI playerAi = goFocus.GetComponent<FieldPlayerAI>();
            if (playerAi.mState == FieldPlayerAI.STATE_KICK_OFF_PASS
                || playerAi.mState == FieldPlayerAI.STATE_THROW_IN_PASS)
            {
                return;
            }
        }

        // Without the ball nothing is shot, and a stoppage is not resumed.
        BasePlayerScript bpsFocus = goFocus.GetComponent<BasePlayerScript>();
        if (bpsFocus.IsHasBall())
        {
            // Shooting while the ball is out of play first resumes the match, and in network play
            // tells the processor to resume too.
            if (MatchSceneScript.Instance.mIsBallOutField)
            {
                MatchSceneScript.Instance.ContinueMatchFromBof();
                MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
                if (mnp != null)
                {
                    mnp.MatchBofContinue();
                }
            }

            if (goFocus.tag == "FbPlayer")
            {
                // The goal aimed at belongs to the side that ReverseGameSide returns for the
                // shooter's side.
                GameSide opSide = Utils.ReverseGameSide(bpsFocus.mSide);
                Vector2 toPoint = MatchSceneScript.Instance.mGameStats.mWayPoint.GetPointMidGoal(opSide);
                Vector2 fromPoint = bpsFocus.GetCurrentPosition();

                
                float distanceToGoal = Vector2.Distance(fromPoint, toPoint);
                ShootInfo shootInfo;
                // The controller angle, the gauge, the shooter's shoot stat and the goal centre go
                // into CalculateShootInfo, which returns the shot point and duration.
                float angle = goFocus.GetComponent<BasePlayerScript>().GetAngleController(false);
                shootInfo = Utils.CalculateShootInfo(bpsFocus.GetStatsPointShoot(), gauge, fromPoint, toPoint, angle);

                //check skill power shot
                bool skillFound = false;
                int skillId = -1;
                // Power-shot skills are only considered when IsOkForPowerShot accepts the line
                // from the player to the shot point.
                bool bCanMakePowerShot = Utils.IsOkForPowerShot(fromPoint, shootInfo.mPointShootTo, bpsFocus.mSide);
                if (bCanMakePowerShot)
                {
                    bool bHasPowerSkill = false;
                    List<int> skillIds = bpsFocus.GetListSkillId();
                    List<int> powerShootIds = Skill.GetListSkillShoot(skillIds);
                    if (powerShootIds.Count > 0)
                    {
                        bHasPowerSkill = true;
                    }
                    if (bHasPowerSkill)
                    {
                        skillFound = PlayerPointComparator.CanMakeShootSkill(goFocus);
                        if (skillFound)
                        {
                            skillId = powerShootIds[Utils.GetRandomInt(0, powerShootIds.Count - 1, false)];
                        }
                    }
                }
                PlayerScript playerScript = goFocus.GetComponent<PlayerScript>();
                if (skillId > 0)
                {
                    // A skill shot darkens the sky through CanvasScript when the Canvas has one,
                    // then plays the special shot. Other shots use ShootTo with the computed
                    // duration.
                    GameObject goCanvas = GameObject.Find("Canvas");
                    CanvasScript canvasScript = goCanvas.GetComponent<CanvasScript>();
                    if (canvasScript != null)
                    {
                        canvasScript.DarkenTheSky(playerScript);
                    }
                    playerScript.SpecialShootTo(shootInfo.mPointShootTo, skillId);
                }
                else
                {
                    playerScript.ShootTo(shootInfo.mPointShootTo, shootInfo.mDuration);
                }
            }
            else
            {
                // A goalkeeper's kick is raised to a floor of 0.7, so a tap or a weak gauge still
                // clears the ball.
                if (gauge < 0.7f)
                {
                    gauge = 0.7f;
                }
                // Example: a button shot from ButtonShootSlideClick with 0.5 kicks at 0.7, while a
                // swiped 1.2 keeps 1.2.
                ShootInfo shootInfo = Utils.CalulateShootInfoGk(gauge, bpsFocus.GetCurrentPosition(), bpsFocus.mSide);

                goFocus.GetComponent<GoalKeeperScript>().PassTo(shootInfo.mPointShootTo, shootInfo.mDuration);
            }
        }
    }

    private void ActionThroughBall()
    {
    }

    /// <summary>
    /// The dash is asked of the focus player's FieldPlayerAI, and only when that player holds the
    /// ball.
    /// </summary>
    private void ActionDash()
    {
        if (mTeamAiUnderControl == null)
        {
            return;
        }
        GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
        if (goFocus != null)
        {
            PlayerScript psFocus = goFocus.GetComponent<PlayerScript>();
            FieldPlayerAI aiFocus = goFocus.GetComponent<FieldPlayerAI>();
            if (psFocus.IsHasBall())
            {
                aiFocus.DashByController();
            }
        }
    }

    /// <summary>
    /// Common entry for every pass. It rejects a focus player in the middle of an action, picks the
    /// target mate and clears a self-target. It then hands off to the keeper routine or the
    /// field-player routine with the gauge unchanged.
    /// </summary>
    private void ActionPass(float gauge = -1)
    {
        Debug.Log("------ Pass with gauge :" + gauge);

        if (mTeamAiUnderControl == null)
        {
            return;
        }
        GameObject goFocus = mTeamAiUnderControl.GetFocusPlayer();
        if (goFocus != null)
        {
            if (goFocus.tag == "FbGoalKeeper")
            {
                GoalKeeperAI gkAI = goFocus.GetComponent<GoalKeeperAI>();
                GoalKeeperScript gkScript = goFocus.GetComponent<GoalKeeperScript>();
                if (gkAI.IsOnActionState() || gkScript.IsOnActionAnimation())
                {
                    return;
                }
            }
            else if (goFocus.tag == "FbPlayer")
            {
                FieldPlayerAI fpAI = goFocus.GetComponent<FieldPlayerAI>();
                PlayerScript fpScript = goFocus.GetComponent<PlayerScript>();
                if (fpAI.IsOnActionState() || fpScript.IsOnActionAnimation())
                {
                    return;
                }
            }

            GameObject goMarkAttention = mTeamAiUnderControl.mGoPassAttention;

            // A gauge pass keeps the mate marked when the press began, so the target does not
            // change while the gauge fills. Tap passes, with a negative gauge, use the current
            // attention target.
            if (gauge >= 0 && mGoMateMarkToPass != null)
            {
                goMarkAttention = mGoMateMarkToPass;
            }


            // A player is never made to pass to himself. Without a target, the pass falls back to
            // the controller direction.
            if (goFocus.Equals(goMarkAttention))
            {
                goMarkAttention = null;
            }

            if (goFocus.tag == "FbGoalKeeper")
            {
                ProcessPassForGk(goFocus, goMarkAttention, gauge);
            }
            else
            {
                Debug.Log("--- process pass for player: ");
                ProcessPassForPlayer(goFocus, goMarkAttention, gauge);
            }
        }
    }

    private void ProcessPassForGk(GameObject goGk, GameObject goPlayerPassTo, float gauge)
    {
        GoalKeeperScript gkScript = goGk.GetComponent<GoalKeeperScript>();
        // If the keeper holds the ball during a stoppage, the match is resumed locally and, in
        // network play, on the processor before the pass is aimed.
        if (gkScript.IsHasBall() && MatchSceneScript.Instance.mIsBallOutField)
        {
            MatchSceneScript.Instance.ContinueMatchFromBof();
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.MatchBofContinue();
            }
        }

        Debug.Log("----------- PASS GK");
        Vector2 pointPassTo = Vector2.zero;
        // A gauge below 0.3, including the -1 sentinel from a tap, aims at the marked mate. A
        // gauge of 0.3 or more aims along the controller direction instead.
        if (gauge < 0.3f)
        {
            // Example: a tap (-1) or a gauge of 0.2 aims at the mate. A gauge of 0.3 with a field
            // length of 100 goes 17.85 units along the controller angle.
            pointPassTo = FindPointPassToWithGauge(goGk, goPlayerPassTo, gauge);
        }
        else
        {
            pointPassTo = FindPointPassByDirection(goGk, gauge);
        }

        FieldPlayerAI fieldAi = goGk.GetComponent<FieldPlayerAI>();
        TeamFieldRange teamFieldRange = mTeamAiUnderControl.mTeamFieldRange;
        Vector2 pointFrom = gkScript.GetCurrentPosition();
        FieldRange fieldRange = teamFieldRange.GetFieldRangeFromXPos(pointFrom.x);
        if (gkScript.IsHasBall())
        {
            // The team AI makes the pass, and only if the keeper still holds the ball.
            mTeamAiUnderControl.TeamGkMakePass(gkScript, pointPassTo);
        }
    }

    /// <summary>
    /// In the forward field range, the in-box decision from Utils can turn the pass into a low
    /// cross along the goal or a high pass for a header. Every other case becomes a kick pass to a
    /// mate or along the controller direction, and that kick pass opens the one-two window.
    /// </summary>
    private void ProcessPassForPlayer(GameObject goPlayer, GameObject goPlayerPassTo, float gauge)
    {
        // Pass gauge is clamped to at most 1. Negative values pass through and mean a tap pass.
        if (gauge > 1)
        {
            gauge = 1;
        }
        PlayerScript playerScript = goPlayer.GetComponent<PlayerScript>();
        FieldPlayerAI fieldAi = goPlayer.GetComponent<FieldPlayerAI>();
        if (fieldAi.mState == FieldPlayerAI.STATE_KICK_OFF_PASS || fieldAi.mState == FieldPlayerAI.STATE_THROW_IN_PASS)
        {
            return;
        }

        if (playerScript.IsHasBall() && MatchSceneScript.Instance.mIsBallOutField)
        {
            MatchSceneScript.Instance.ContinueMatchFromBof();
            MatchNetworkProcessor mnp = MatchSceneScript.Instance.mMatchNetworkProcessor;
            if (mnp != null)
            {
                mnp.MatchBofContinue();
            }
        }
        TeamFieldRange teamFieldRange = mTeamAiUnderControl.mTeamFieldRange;
        Vector2 pointFrom = playerScript.GetCurrentPosition();
        // The field range is found from the passer's x position alone.
        FieldRange fieldRange = teamFieldRange.GetFieldRangeFromXPos(pointFrom.x);
        bool toMakeKickPass = false;
        if (fieldRange.mFieldType == FieldRange.FIELD_FORWARD)
        {
            InBoxAttack action = Utils.CalculateInBoxAttackMethod(playerScript);
            if (action == InBoxAttack.PASS_ACROSS_GOAL)
            {
                // For both cross types, the AI's header point is adjusted by the gauge through
                // GetPassPointHeaderWithGauge before the flight time is worked out from the
                // resulting distance.
                Vector2 pointForPass = fieldAi.GetPointToPassHeader();
                Vector2 pointReal = Utils.GetPassPointHeaderWithGauge(pointFrom, pointForPass, gauge);
                // Example: if GetTimeToPass gives 1.0 s for this distance, the low cross is given
                // 1.3 s.
                float distRun = Vector2.Distance(pointFrom, pointReal);
                // Passes in the attacking box are given 30% more flight time than the standard
                // pass time for that distance.
                float timePass = Utils.GetTimeToPass(distRun).duration * 1.3f;
                if (playerScript.IsHasBall())
                {
                    playerScript.LowPassTo(pointReal, timePass);
                }
                toMakeKickPass = false;
            }
            else if (action == InBoxAttack.PASS_HEADER)
            {
                Vector2 pointForPass;
                // During a stoppage, the header target can follow the controller angle. A NaN
                // angle falls back to the AI's default header point.
                if (MatchSceneScript.Instance.mIsBallOutField)
                {
                    float angle = playerScript.GetAngleController(true);
                    if (float.IsNaN(angle))
                    {
                        pointForPass = fieldAi.GetPointToPassHeader();
                    }
                    else
                    {
                        pointForPass = fieldAi.GetPointToPassHeader(angle);
                    }
                }
                else
                {
                    pointForPass = fieldAi.GetPointToPassHeader();
                }
                Vector2 pointReal = Utils.GetPassPointHeaderWithGauge(pointFrom, pointForPass, gauge);
                float distRun = Vector2.Distance(pointFrom, pointReal);
                float timePass = Utils.GetTimeToPass(distRun).duration * 1.3f;
                Debug.Log("------------ Pass for header: " + timePass);
                if (playerScript.IsHasBall())
                {
                    playerScript.HighPassTo(pointReal, timePass);
                }
                toMakeKickPass = false;
            }
            else
            {
                toMakeKickPass = true;
            }
        }
        else
        {
            toMakeKickPass = true;
        }
        if (toMakeKickPass)
        {
            if (playerScript.IsHasBall())
            {
                Vector2 posPlayerPassTo = Vector2.zero;
                // Example: a tap (-1) or a gauge of 0.2 goes to the mate as a low pass, while 0.3
                // or more is aimed by direction and sent high.
                if (gauge < 0.3f)
                {
                    posPlayerPassTo = FindPointPassToWithGauge(goPlayer, goPlayerPassTo, gauge);
                }
                else
                {
                    posPlayerPassTo = FindPointPassByDirection(goPlayer, gauge);
                }
                // This uses the same 0.3 threshold as the target choice above, so direction-aimed
                // passes are always high and mate-aimed passes are always low.
                if (gauge >= 0.3f)
                {
                    mTeamAiUnderControl.TeamMakeHighPass(playerScript, posPlayerPassTo, true);
                }
                else
                {
                    mTeamAiUnderControl.TeamMakePass(playerScript, posPlayerPassTo, true);
                }

                // After a kick pass, a press within the next second makes the passer run forward
                // for a one-two. That press is consumed by the run and does not start a new
                // action.
                mMarkCanMakeRunFwd = true;
                mTimePassCanRunFwd = Time.time;
                mPlayerIdPassCanRunFwd = playerScript.mPlayerId;
            }
        }
    }

    //10/2/2016 increase target for pass with gauge > 50% because pass always look weak
    private Vector2 FindPointPassByDirection(GameObject goPlayer, float gauge)
    {
        if (gauge > 1)
        {
            gauge = 1;
        }
        BasePlayerScript playerScript = goPlayer.GetComponent<BasePlayerScript>();
        // Maximum pass length is half the field length scaled by 0.7, and the minimum is 30% of
        // that. For example, a field length of 100 gives a maximum of 35 and a minimum of 10.5, so
        // a gauge of 0.5 lands at 22.75 along the controller angle.
        float maxDistPass = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldLength / 2.0f * 0.7f;
        float minDistPass = maxDistPass * 0.3f;
        // Gauge above 1 was clamped just above, so the distance stays between the minimum and
        // maximum for any gauge from 0 to 1. A negative gauge would fall below the minimum.
        float distPass = minDistPass + gauge * (maxDistPass - minDistPass);

        // The pass point is the player position plus distPass along the controller angle, which
        // Cos and Sin read in radians.
        float angle = playerScript.GetAngleController(false);
        float offsetX = Mathf.Cos(angle) * distPass;
        float offsetY = Mathf.Sin(angle) * distPass;
        Vector2 posPlayerPassTo = playerScript.GetCurrentPosition() + new Vector2(offsetX, offsetY);
        return posPlayerPassTo;
    }

    /// <summary>
    /// Chooses a low-pass target: the mate's own pass point when there is a mate, and otherwise a
    /// short random point along the controller angle. A non-negative gauge then adjusts that point,
    /// and a mate in the one-two run state gets the point shifted along x.
    /// </summary>
    private Vector2 FindPointPassToWithGauge(GameObject goPlayer, GameObject goPlayerPassTo, float gauge)
    {
        Vector2 posPlayerPassTo = Vector2.zero;
        BasePlayerScript playerScript = goPlayer.GetComponent<BasePlayerScript>();
        bool passTo12PlayerAiSkill = false;
        if (goPlayerPassTo != null)
        {
            FieldPlayerAI playerPassToAiScript = goPlayerPassTo.GetComponent<FieldPlayerAI>();
            Debug.Log("------------- state player pass to:" + playerPassToAiScript.mState);
            // The receiver's one-two run state is read before aiming, so the shift at the end can
            // be applied to whichever point is chosen.
            if (playerPassToAiScript.mState == FieldPlayerAI.STATE_RUN_12)
            {
                passTo12PlayerAiSkill = true;
            }
        }
        if (gauge < 0)
        {
            if (goPlayerPassTo != null)
            {
                //robot 1,2 run
                PlayerScript playerPassToScript = goPlayerPassTo.GetComponent<PlayerScript>();
                // A tap pass uses the mate's pass point as given, with no gauge adjustment.
                posPlayerPassTo = playerPassToScript.GetPointToPass();
            }
            else
            {

                // With no target, the pass goes a random 6.5 to 7.8 units along the controller
                // angle.
                float distPass = Random.Range(1f, 1.2f) * 1.3f * 5;
                float angle = playerScript.GetAngleController(false);
                float offsetX = Mathf.Cos(angle) * distPass;
                float offsetY = Mathf.Sin(angle) * distPass;
                posPlayerPassTo = playerScript.GetCurrentPosition() + new Vector2(offsetX, offsetY);
            }
        }
        else
        {
            if (goPlayerPassTo != null)
            {
                //robot 1,2 run
                PlayerScript playerPassToScript = goPlayerPassTo.GetComponent<PlayerScript>();
                Vector2 posPassToTmp = playerPassToScript.GetPointToPass();
                // The chosen point goes with the passer position and the gauge to
                // GetPassPointWithGauge, which returns the final target.
                posPlayerPassTo = Utils.GetPassPointWithGauge(playerScript.GetCurrentPosition(), posPassToTmp, gauge);
            }
            else
            {
                //Robot pass
                float distPass = Random.Range(1f, 1.2f) * 1.3f * 5;
                float angle = playerScript.GetAngleController(false);
                float offsetX = Mathf.Cos(angle) * distPass;
                float offsetY = Mathf.Sin(angle) * distPass;
                Vector2 posPassToTmp = playerScript.GetCurrentPosition() + new Vector2(offsetX, offsetY);
                posPlayerPassTo = Utils.GetPassPointWithGauge(playerScript.GetCurrentPosition(), posPassToTmp, gauge);
            }
        }
        if (passTo12PlayerAiSkill)
        {
            Debug.Log("--------- Pass to 12 player");
            PlayerScript playerPassToScript = goPlayerPassTo.GetComponent<PlayerScript>();
            float dist = Vector2.Distance(playerPassToScript.GetCurrentPosition(), playerScript.GetCurrentPosition());
            float time = Utils.GetTimeToPass(dist).duration;
            // The pass is moved 3 units along x. The sign flips when the receiver faces right.
            float extDist = 3;
            // Example: a receiver facing right gets -3, so a pass aimed at x = 20 lands at x = 17.
            // Facing any other way, it lands at x = 23.
            if (playerPassToScript.mFacing == GameDirection.Right)
            {
                extDist *= -1;
            }
            posPlayerPassTo = posPlayerPassTo + new Vector2(extDist, 0);
        }
        return posPlayerPassTo;
    }
}
