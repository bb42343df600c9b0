/*
 * Runs a daily prize wheel: Start builds ten 36-degree pieces, spinClick spends one stored spin
 * and starts acceleration, and Update drives the rotation frame by frame. During speed-up a
 * weighted random prize is drawn on the 50th frame; once speed passes the cap, a constant
 * deceleration is computed so the wheel coasts to that prize. CheckResult then highlights the
 * piece under the 90-degree mark and pays the prize. Total rotation lives in mAngle, and the
 * static enableButtonSpin flag locks the spin and back buttons until the wheel stops.
 */
using weldarel;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WheelScene : ADownload {
    public Text labelSpinTimes;

    /// <summary>
    /// Angular offset added to each piece's start angle when CheckResult tests which 36-degree span
    /// holds the 90-degree mark.
    /// </summary>
    private const float DEGREE_ITEM_1 = 70;
    private TouchScreenKeyboard keyboard;

    #region Khai bao cac bien
    public RectTransform groupWheelPiece;

    /// <summary>
    /// Speed cap in degrees per second, set to 700 by spinClick; crossing it ends the speed-up
    /// phase once a prize is drawn.
    /// </summary>
    private float spinSpeedTop;
    private float accelerationUp;
    /// <summary>
    /// Negative deceleration computed once per spin so the wheel stops after a chosen angle.
    /// </summary>
    private float accelerationDown;

    /// <summary>
    /// True from spinClick until the prize is drawn and the cap is passed; false means Update is
    /// slowing the wheel.
    /// </summary>
    private bool onSpeedUp;

    /// <summary>
    /// Bounds for the tick interval: faster spins give shorter intervals, clamped to this range.
    /// </summary>
    private const float TIME_INTERVAL_SOUND_WHEEL_MAX = 0.4f;
    private const float TIME_INTERVAL_SOUND_WHEEL_MIN = 0.1f;

    private int mNumSpinFree;

    float spinSpeed;
    /// <summary>
    /// Total rotation since the scene started, never wrapped; CheckResult and the stop computation
    /// take it modulo 360.
    /// </summary>
    float mAngle;

    /// <summary>
    /// Drawn prize index 0..9, or -1 while not yet drawn; the slow-down phase starts only once it
    /// is set.
    /// </summary>
    int mIndexPieceResult = -1;

    List<GameObject> lstWheelPiece = new List<GameObject>();

    float mTimeIntervalSoundWheel = TIME_INTERVAL_SOUND_WHEEL_MIN;
    float mCountTimeSoundWheel;

    /// <summary>
    /// Frames counted since the spin began; the prize is drawn on the 50th.
    /// </summary>
    int mCountFrameSpeedUp;
    #endregion
    /// <summary>
    /// Static, so the lock survives scene reloads and is shared by every instance; false while a
    /// spin is running.
    /// </summary>
    public static bool enableButtonSpin = true;
    // Use this for initialization
    private void Start() {
        Analytics.getInstance().googleAnalytics.LogScreen("WheelScene");
        CacheSound();
        InitWheel();


    }

    private void CacheSound() {
        GGSoundManager.getInstance().preLoadSFX("wheel_of_fortune");
    }

    void InitWheel() {
        // The date is compared. On a new day the count is set to 1, not added to, so unused spins
        // are lost.
        if (UserModel.GetInstance().lastTimeLucky.Date != System.DateTime.Now.Date) {
            UserModel.GetInstance().wheelCount = 1;
            UserModel.GetInstance().lastTimeLucky = System.DateTime.Now;
        }
        labelSpinTimes.text = "x " + UserModel.GetInstance().wheelCount;
        float delta = 0;
        // Ten pieces rotated 0, 36, ..., 324 degrees tile the full circle; list index i holds
        // sprite i + 1, matching the prize index from RandomNumber.
        for (int i = 0; i < 10; ++i) {
            Object pfPiece = Resources.Load("Prefabs/WheelScene/WheelPiece");
            GameObject goPiece = Instantiate(pfPiece) as GameObject;
            goPiece.transform.SetParent(groupWheelPiece, false);
            goPiece.transform.Rotate(new Vector3(0, 0, delta));
            delta += 36;
            Sprite spritePiece = Util.createSprite("Images/WheelScene/" + (i + 1));
            goPiece.transform.Find("Image").GetComponent<Image>().sprite = spritePiece;
            lstWheelPiece.Add(goPiece);
        }
    }

    private void OnGUI() {
        if (keyboard != null) {
            if (keyboard.done && keyboard.text.Length > 0) {
                UserModel.GetInstance().nameTeam = keyboard.text;
                UserModel.GetInstance().saveData();
            }
        }
    }

    void sunWheel() {
        Debug.Log("-------------------Sound ");

        GGSoundManager.getInstance().playSFX("wheel_of_fortune");
    }

    /// <summary>
    /// Weighted draw: index i is added lstWeight[i] times, and the weights total 100, so each one
    /// is a percentage. Random.Range with ints excludes max, so the pick runs 0..99; for example,
    /// 30 falls after 22 zeros and 5 ones, among the six 2s, and returns 2. Indexes 0 and 7
    /// together hold 44 of the 100 entries.
    /// </summary>
    int RandomNumber() {
        int resutl = 0;
        List<int> tracDiceNumber = new List<int>();
        List<int> lstWeight = new List<int>() { 22, 5, 6, 10, 2, 6, 3, 22, 21, 3 };

        for (int i = 0; i < 10; ++i) {
            int value = lstWeight[i];
            for (int j = 0; j < value; ++j) {
                tracDiceNumber.Add(i);
            }
        }

        int max = tracDiceNumber.Count;
        int index = Random.Range(0, max); //(0-tong tat ca xuc sac)
        resutl = tracDiceNumber[index];

        return resutl;
    }




    // Update is called once per frame
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
        // Speed is exactly zero only before the first spin and after a stop, so the wheel stays
        // idle until spinClick sets speed to 1.
        if (spinSpeed == 0)
            return;

        if (onSpeedUp) {
            spinSpeed += accelerationUp * Time.deltaTime;
            float deltaAngle = spinSpeed * Time.deltaTime;
            groupWheelPiece.transform.Rotate(new Vector3(0, 0, deltaAngle));
            mAngle += deltaAngle;
            mCountFrameSpeedUp++;
            // The draw depends on a frame count, so at low frame rates speed may pass the cap
            // first; the else branch below then holds speed at the cap until the draw happens.
            if (mCountFrameSpeedUp == 50) {
                mIndexPieceResult = RandomNumber();
            }
            if (spinSpeed > spinSpeedTop) {
                if (mIndexPieceResult >= 0) {
                    onSpeedUp = false;
                    // Stop distance: finish the current turn, add four full turns (1440), back off
                    // by the prize's 36-degree slot and add 0..9 degrees. For example, mAngle %
                    // 360 = 100 with prize 2 gives 260 + 1440 - 72 + r = 1628 + r degrees.
                    float currentAngle = mAngle % 360;
                    float angToMoveWhole = 360f - currentAngle;
                    float angOfIndexResult = mIndexPieceResult * 36;
                    float angToMove = angToMoveWhole + 1440 - angOfIndexResult + Random.Range(0, 10);
                    // From v^2 = 2ad, a constant deceleration of -v^2/(2d) brings the current
                    // speed to zero after d degrees; at about 700 deg/s and d = 1628, that is
                    // about -150.5 deg/s^2.
                    accelerationDown = -(Mathf.Pow(spinSpeed, 2) / (2 * angToMove));
                    Debug.Log("----------- Will stop at item:" + (mIndexPieceResult + 1));
                } else {
                    spinSpeed = spinSpeedTop;
                }
            }

            // The interval is refreshed only when the counter passes it, so it follows speed in
            // steps rather than every frame.
            mCountTimeSoundWheel += Time.deltaTime;
            if (mCountTimeSoundWheel > mTimeIntervalSoundWheel) {
                mCountTimeSoundWheel = 0;
                mTimeIntervalSoundWheel = GetCurrentSoundWheelInteval(spinSpeed);
            }
        } else {
            spinSpeed += accelerationDown * Time.deltaTime;
            float deltaAngle = spinSpeed * Time.deltaTime;
            groupWheelPiece.transform.Rotate(new Vector3(0, 0, deltaAngle));
            mAngle += deltaAngle;
            // The last frame overshoots below zero. Clamping to 0 makes the early return at the
            // top of Update idle the wheel, and then the button is unlocked and the prize paid.
            if (spinSpeed < 0) {
                spinSpeed = 0;
                enableButtonSpin = true;
                CheckResult();
            }
            else {
                mCountTimeSoundWheel += Time.deltaTime;
                if (mCountTimeSoundWheel > mTimeIntervalSoundWheel) {
                    mCountTimeSoundWheel = 0;
                    mTimeIntervalSoundWheel = GetCurrentSoundWheelInteval(spinSpeed);
                }
            }
        }

    }

    /// <summary>
    /// Finds the piece whose span, from (70 + 36i + mAngle) mod 360 to 36 degrees further, contains
    /// 90, and highlights it. For example, mAngle = 1700 puts piece 3 at 78..114. A span crossing
    /// 360 wraps to a smaller end value and fails the test, but such a span cannot contain 90. The
    /// prize paid comes from mIndexPieceResult, not from i.
    /// </summary>
    void CheckResult() {
        float angOfItem = 36f;
        float angWheel = 90;
        for (int i = 0; i < lstWheelPiece.Count; i++) {
            float angstart = (DEGREE_ITEM_1 + angOfItem * i + mAngle) % 360;
            float angEnd = (angstart + angOfItem) % 360;

            if (angstart < angWheel && angWheel < angEnd) {
                lstWheelPiece[i].GetComponent<WheelPieceScript>().SetPieceBackground("" + (i + 1));
                lstWheelPiece[i].GetComponent<WheelPieceScript>().Blink();
                // Prizes 1 and 4 add 3 and 5 spins; 2, 5 and 9 add 1, 3 and 5 stamina; 3, 6 and 8
                // add 5,000, 10,000 and 1,000 gold; 0 and 7 give nothing. The popup's second
                // argument groups them: 1 for spins, 2 for stamina, 3 for gold. Each prize is
                // saved at once.
                switch (mIndexPieceResult) {
                    case 0:
                        break;
                    case 1:
                        showPopupSpinGift("3", 1);
                        UserModel.GetInstance().wheelCount += 3;
                        UserModel.GetInstance().saveData();
                        labelSpinTimes.text = "x " + UserModel.GetInstance().wheelCount;
                        break;
                    case 2:
                        showPopupSpinGift("1", 2);
                        UserModel.GetInstance().stamina += 1;
                        UserModel.GetInstance().saveData();
                        break;
                    case 3:
                        showPopupSpinGift("5.000", 3);
                        UserModel.GetInstance().gold += 5000;
                        UserModel.GetInstance().saveData();
                        //cong coin vao vi
                        break;
                    case 4:
                        showPopupSpinGift("5", 1);
                        UserModel.GetInstance().wheelCount += 5;
                        UserModel.GetInstance().saveData();
                        labelSpinTimes.text = "x " + UserModel.GetInstance().wheelCount;
                        break;
                    case 5:
                        showPopupSpinGift("3", 2);
                        UserModel.GetInstance().stamina += 3;
                        UserModel.GetInstance().saveData();
                        break;
                    case 6:
                        showPopupSpinGift("10.000", 3);
                        UserModel.GetInstance().gold += 10000;
                        UserModel.GetInstance().saveData();
                        break;
                    case 7:
                        break;
                    case 8:
                        showPopupSpinGift("1.000", 3);
                        UserModel.GetInstance().gold += 1000;
                        UserModel.GetInstance().saveData();
                        break;
                    case 9:
                        showPopupSpinGift("5", 2);
                        UserModel.GetInstance().stamina += 5;
                        UserModel.GetInstance().saveData();
                        break;
                }
            }


        }
    }
    /// <summary>
    /// Interval = 0.1 * (spinSpeedTop / speed), clamped to 0.1..0.4: 350 deg/s gives 0.2, 100 gives
    /// 0.7, clamped to 0.4, and any speed at or above the cap gives 0.1. A zero speed divides to
    /// infinity and clamps to 0.4; a negative speed returns int.MaxValue.
    /// </summary>
    private float GetCurrentSoundWheelInteval(float currentSpeed) {
        if (currentSpeed < 0)
            return int.MaxValue;

        float result = TIME_INTERVAL_SOUND_WHEEL_MIN * (spinSpeedTop / currentSpeed);

        if (result < TIME_INTERVAL_SOUND_WHEEL_MIN)
            result = TIME_INTERVAL_SOUND_WHEEL_MIN;
        if (result > TIME_INTERVAL_SOUND_WHEEL_MAX)
            result = TIME_INTERVAL_SOUND_WHEEL_MAX;
        return result;
    }

    private void OnDestroyed() {
    }

    public void backClick() {
        // Leaving the scene is blocked while a spin is running.
        if (!enableButtonSpin)
            return;
        loadScene("HomeScene");
    }

    /// <summary>
    /// With spins left and no spin running, it locks the buttons, clears the draw, and starts from
    /// speed 1 with acceleration 600 toward a 700 cap. It deducts and saves one spin before the
    /// wheel stops. With no spins left, it offers the buy popup unless a spin is still running.
    /// </summary>
    public void spinClick() {
        if (UserModel.GetInstance().wheelCount > 0) {
            if (!enableButtonSpin)
                return;
            // This always sets false, since the guard above passes only when the flag is true.
            enableButtonSpin = !enableButtonSpin;
            mCountFrameSpeedUp = 0;
            if (mNumSpinFree > 0)
                mNumSpinFree--;
            sunWheel();
            mIndexPieceResult = -1;
            // Any nonzero speed passes Update's idle check, and 1 starts the wheel from near rest.
            spinSpeed = 1;
            accelerationUp = 600;
            spinSpeedTop = 700;
            onSpeedUp = true;
            mTimeIntervalSoundWheel = 0.05f;
            UserModel.GetInstance().wheelCount -= 1;
            UserModel.GetInstance().saveData();
            labelSpinTimes.text = "x " + UserModel.GetInstance().wheelCount;
        } else {
            if (!enableButtonSpin)
                return;

            showPopupBuySpin();
        }
    }
}
