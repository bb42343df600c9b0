/*
 * Drives one weather cloud over the pitch. InitCloud makes it transparent, starts a fade-in, and
 * picks a random position, heading, speed, lifetime and first cooldown. Update then moves it every
 * frame while it steps through show-up, wander and fade-away states. During wander, UpdateWander
 * alternates a cooldown with a charging phase that shows the flash object. When charging ends,
 * StrikeSomeone picks a player near the cloud, and TrikeToPoint aims, stretches and plays the bolt
 * and stuns everyone near the strike point. Once faded out, the cloud returns itself to
 * GameObjectPool.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudLightning : MonoBehaviour 
{
	/// <summary>
	/// Cached in Awake from mGoIdle and mGoShadow, and SetAlpha tints both, so those two objects
	/// must be assigned before the cloud wakes.
	/// </summary>
	private SpriteRenderer renderCloud;
	private SpriteRenderer renderShadow;
	const float MAX_CLOUD_ALPHA = 0.8f;
	const float MAX_SHADOW_ALPHA = 0.5f;

	public GameObject mGoShadow;
	public GameObject mGoIdle;
	public GameObject mGoFlash;
	public GameObject mGoLightning;

	private Transform mTransform;
	/// <summary>
	/// Seconds spent in the current mState. Every state change resets it to zero, and during wander
	/// it stops advancing while a charge is in progress.
	/// </summary>
	public float mCountTimeState;
	float mCountTimeCoolDown;
	private Camera mCameraScript;

	public float mCloudSpeed;
	public float mMoveAngle;

	// Lightning info
	const float mLengthLightning = 3.6f;
	const float MAX_RANGE = 5.3999996f;

	/// <summary>
	/// Randomised per cloud: RandomTimeCoolDown sets 8 to 12 seconds and RandomCloudInfo sets a 30
	/// to 50 second wander lifetime, so these defaults only hold until InitCloud runs.
	/// </summary>
	float TIME_COOL_DOWN = 10;
	float TIME_TO_LIVE = 30f;
	const float TIME_SHOW_UP = 5f;
	const float TIME_FADE_AWAY = 5f;

	const int STATE_SHOW_UP = 1;
	const int STATE_WANDER = 2;
	const int STATE_FADE_AWAY = 3;

	const int SUB_STATE_COOL_DOWN = 1;
	const int SUB_STATE_CHARGING = 2;

	/// <summary>
	/// -1 matches no case in Update, so before InitCloud the cloud only drifts with whatever
	/// mCloudSpeed and mMoveAngle hold.
	/// </summary>
	int mState = -1;

	public int mSubState = SUB_STATE_COOL_DOWN;
	float mCountTimeCharging;
	float mTimeCharging = 2;

	private void Awake()
	{
		renderCloud = mGoIdle.GetComponent<SpriteRenderer>();
		renderShadow = mGoShadow.GetComponent<SpriteRenderer>();
		mTransform = GetComponent<Transform>();
	}

	// Use this for initialization
	private void Start () 
	{
		// TrikeToPoint needs this camera to decide whether the flash is inside the viewport.
		mCameraScript = GameObject.Find("Main Camera").GetComponent<Camera>();
	}

	public void InitCloud()
	{
		// Alpha = 0.0f at first time
		SetAlpha(0.0f);

		ShowUp();
		RandomCloudInfo();
		RandomTimeCoolDown();

		// The charge flash is hidden on every initialisation; UpdateWander shows it again only
		// when a charge starts.
		mGoFlash.SetActive(false);
	}

	private void RandomCloudInfo()
	{
		// Wander lifetime in seconds. Update counts it only outside charging, so the time spent
		// wandering can be longer than this value.
		TIME_TO_LIVE = UnityEngine.Random.Range(30f, 50f);

		GameStats gameInfo = MatchSceneScript.Instance.mGameStats;
		Waypoints wayPoint = gameInfo.mWayPoint;
		Vector2 pointMid = wayPoint.pointKickOff;
		float width = wayPoint.mFieldWidth;
		float length = wayPoint.mFieldLength;
		float randomX = UnityEngine.Random.Range(-width / 2f, width / 2f);
		float randomY = UnityEngine.Random.Range(-length / 2f, length / 2f);
		// randomY, drawn across the field length, becomes x, and randomX, drawn across the width,
		// becomes y. The cloud therefore starts anywhere in a length-by-width rectangle around the
		// local origin.
		transform.localPosition = new Vector2(randomY, randomX);
		// Speed scales with field width: a width of 20 gives 0.5 times 0.6 to 0.9, that is 0.3 to
		// 0.45.
		mCloudSpeed = width / 40f * UnityEngine.Random.Range(0.6f, 0.9f);

		// The heading is chosen by which quadrant the start point lies in relative to the kick-off
		// point, each quadrant getting its own quarter-turn range of angles in radians. Points
		// exactly on either kick-off line fall through to the last branch.
		if (randomY < pointMid.x && randomX < pointMid.y)
		{
			mMoveAngle = UnityEngine.Random.Range(0f, Mathf.PI / 2);
		}
		else if (randomY < pointMid.x && randomX > pointMid.y)
		{
			mMoveAngle = UnityEngine.Random.Range(-Mathf.PI / 2, 0f);
		}
		else if (randomY > pointMid.x && randomX > pointMid.y)
		{
			mMoveAngle = UnityEngine.Random.Range(-Mathf.PI, -Mathf.PI / 2);
		}
		else
		{
			mMoveAngle = UnityEngine.Random.Range(Mathf.PI / 2, Mathf.PI);
		}
	}

	public void RandomTimeCoolDown()
	{
		TIME_COOL_DOWN = UnityEngine.Random.Range(8f, 12f);
	}

	/// <summary>
	/// Aims and plays the bolt toward pointStrike, then stuns nearby players. If there is no pool
	/// or no pooled "Ev_thunder" object, it returns before the stun, so that strike affects no one.
	/// </summary>
	public void TrikeToPoint(Vector2 pointStrike)
	{
        // For debug
        Debug.Log("------ Strike to point:" + pointStrike);

        GameObjectPool pool = GameObjectPool.instance;

        if (pool == null)
        {
            return;
        }

        GameObject goLightningEffect = pool.GetObjectForType("Ev_thunder" , false);

        if (goLightningEffect == null)
        {
            return;
        }

        // The flash and sound play only when the cloud is within 10% outside the viewport, but the
        // stun below applies either way; an unseen flash goes straight back to the pool.
        Vector3 pointScreen = mCameraScript.WorldToViewportPoint(transform.position);

        bool isShowEffect = false;
        if (pointScreen.x < -0.1f || pointScreen.x > 1.1f
            || pointScreen.y < -0.1f || pointScreen.y > 1.1f)
        {
            isShowEffect = false;
        }
        else
        {
            isShowEffect = true;
            weldarel.GGSoundManager.getInstance().playSFX("lightning_strike");
        }

        // The effect is parented under mGoLightning at local (0, -3.55), along the bolt's local
        // downward axis, so the rotation and scale set below carry it toward the target. An
        // off-screen effect is still placed, then handed straight back to the pool.
        goLightningEffect.transform.SetParent(mGoLightning.transform, false);
        goLightningEffect.transform.localRotation = Quaternion.identity;
        goLightningEffect.transform.localPosition = new Vector2(0f, -3.55f);
        goLightningEffect.transform.localScale = Vector3.one;
        if (!isShowEffect)
        {
            pool.PoolObject(goLightningEffect);
        }

        Vector2 pointCloud = transform.localPosition;
        Vector2 targetVect = pointStrike - pointCloud;
        float angleRad = UnityEngine.Mathf.Atan2(targetVect.y, targetVect.x);

        // Adding 90 degrees turns the object's local -y axis onto the target direction, because
        // rotating (0,-1) by the atan2 angle plus 90 gives the cosine and sine of that angle. For
        // example, a target straight to the right gives 0 + 90 = 90 degrees.
        float angle = (Mathf.Rad2Deg * angleRad) + 90f;
        mGoLightning.transform.eulerAngles = new Vector3(0, 0, angle);

        // Find scale values.
        float distanceOrigi = UnityEngine.Vector2.Distance(pointCloud, pointStrike);
        // The bolt is 3.6 units long unscaled, so only y is stretched: a target 7.2 units away
        // gives a y scale of 2.
        float scaleRate = distanceOrigi / mLengthLightning;
        mGoLightning.transform.localScale = new Vector2(1f, 1f * scaleRate);

        // Check if player in range, stun player
        MatchSceneScript matchInfo = MatchSceneScript.Instance;
        List<PlayerWrapper> lstWrapperAllPlayer = matchInfo.mGameStats.mLstWrapperAllPlayer;

        foreach (PlayerWrapper wrap in lstWrapperAllPlayer)
        {
            PlayerScript ps = wrap.mPs;
            FieldPlayerAI ai = wrap.mAi;

            float distance = Vector2.Distance(ps.GetCurrentPosition(), pointStrike);

            // Every player within 2.6 units of the strike point is hit, not only the one
            // StrikeSomeone chose.
            if (distance < 2.6f)
            {
                // Possession is read before LostBall runs, so the bounce below depends on who held
                // the ball at the moment of the strike.
                bool hasBall = ps.IsHasBall();

                float timeStun = UnityEngine.Random.Range(3f, 5f);
                ps.LostBall();
                ai.PerformBurnOut(timeStun);

                if (hasBall)
                {
                    // Bounce power ranges from 1.3 times 2 to 1.3 times 3, that is 2.6 to 3.9.
                    float powerBounceRate = 1.3f * UnityEngine.Random.Range(2f, 3f);
                    GameDirection direction = Utils.GetRandomDirection();

                    BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
                    ballScript.BallBounceByForce(wrap.mGoPlayer, powerBounceRate, direction, 1.5f);
                }
            }
        }
	}

	public void ShowUp()
	{
		mState = STATE_SHOW_UP;
		mCountTimeState = 0f;
		// iTween calls SetAlpha by name on this GameObject each update with a value going from 0
		// to 1. Update's own timer uses the same TIME_SHOW_UP, so the switch to wander lines up
		// with the end of the fade.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1.0f, "time", TIME_SHOW_UP, "easetype", "linear", "onupdate", "SetAlpha"));
	}

	public void FadeAway()
	{
		mState = STATE_FADE_AWAY;
		mCountTimeState = 0f;
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0f, "time", TIME_FADE_AWAY, "easetype", "linear", "onupdate", "SetAlpha"));
	}

	// rate: A number from 0 to 1
	private void SetAlpha(float alphaRate)
	{
		// Cloud alpha: 0 --> 0.8
		float alphaCloud = MAX_CLOUD_ALPHA * alphaRate;
		renderCloud.color = new Color(1f, 1f, 1f, alphaCloud);

		// Shadow alpha: 0 --> 0.5
		float alphaShadow = MAX_SHADOW_ALPHA * alphaRate;
		renderShadow.color = new Color(1f, 1f, 1f, alphaShadow);
	}

	/// <summary>
	/// Returns true when the cooldown cycle should restart: either a strike was made, or the ball
	/// is out of the field and nothing happens. Returns false when no player is within MAX_RANGE of
	/// the cloud, which leaves UpdateWander charging and retrying each frame.
	/// </summary>
	public bool StrikeSomeone()
	{
		MatchSceneScript matchInfo = MatchSceneScript.Instance;
        BallOutFieldStatus ballStatus = matchInfo.mBallOutFieldStatus;

		// No strike when there is a special event match
		if (matchInfo.mIsBallOutField)
		{
			// Reset cooldown time
			return true;
		}

		List<PlayerWrapper> lstWrapperAllPlayer = matchInfo.mGameStats.mLstWrapperAllPlayer;
        Vector2 pointCloud = transform.localPosition;

        List<PlayerWrapper> lstReady = new List<PlayerWrapper>();

        foreach (PlayerWrapper wrap in lstWrapperAllPlayer)
        {
            PlayerScript ps = wrap.mPs;
            float distance = Vector2.Distance(ps.GetCurrentPosition(), pointCloud);

            if (distance < MAX_RANGE)
            {
                lstReady.Add(wrap);
            }
        }

        if (lstReady.Count > 0)
        {
            // Each in-range player is a candidate, and one index is drawn with Utils.GetRandomInt
            // between 0 and Count - 1.
            PlayerWrapper wrap = lstReady[Utils.GetRandomInt(0, lstReady.Count - 1, false)];
            TrikeToPoint(wrap.mPs.GetCurrentPosition());
            return true;
        }

        return false;
	}

	// Update is called once per frame
	private void Update () 
	{
		// The movement after this switch runs in every state, including before InitCloud and
		// during fade-out.
		switch (mState)
		{
			case STATE_SHOW_UP:
			{
				mCountTimeState += Time.deltaTime;
				if (mCountTimeState > TIME_SHOW_UP)
				{
					mCountTimeState = 0f;
					mState = STATE_WANDER;
				}
				break;
			}
			case STATE_WANDER:
			{
				// Lifetime is paused while charging, so a cloud does not start fading in the
				// middle of a charge.
				if (mSubState != SUB_STATE_CHARGING)
				{
					mCountTimeState += Time.deltaTime;
				}

				if (mCountTimeState > TIME_TO_LIVE)
				{
					mCountTimeState = 0f;
					mState = STATE_FADE_AWAY;
					// FadeAway sets the state and zero timer itself and starts the 1 to 0 alpha
					// tween.
					FadeAway();
				}
				else
				{
                    UpdateWander(Time.deltaTime);
				}
				break;
			}
			case STATE_FADE_AWAY:
			{
				mCountTimeState += Time.deltaTime;

				if (mCountTimeState > TIME_FADE_AWAY)
				{
					mCountTimeState = 0f;
                    if (GameObjectPool.instance != null)
                    {
                        // Without a pool the object stays, and this state restarts its countdown
                        // from zero.
                        GameObjectPool.instance.PoolObject(gameObject);
                    }
				}
				break;
			}
		}

		// Move cloud accordingly
		Vector2 pos = Utils.CalculateMovingNext(mTransform.localPosition, mCloudSpeed, mMoveAngle, Time.deltaTime);

		mTransform.localPosition = pos;
	}

    void UpdateWander(float deltaTime)
    {
        switch (mSubState)
        {
            case SUB_STATE_COOL_DOWN:
                {
                    // mCountTimeCoolDown keeps its value through charging and is cleared only when
                    // a charge ends.
                    mCountTimeCoolDown += deltaTime;
                    if (mCountTimeCoolDown > TIME_COOL_DOWN)
                    {
                        mSubState = SUB_STATE_CHARGING;
                        // A new charge length is drawn each time. For example, after a 10.2 second
                        // cooldown a 1.3 second charge passes before the first strike attempt.
                        mTimeCharging = UnityEngine.Random.Range(1f, 1.5f);
                        mCountTimeCharging = 0f;

                        mGoFlash.SetActive(true);
                    }

                    break;
                }
            case SUB_STATE_CHARGING:
                {
                    mCountTimeCharging += deltaTime;
                    if (mCountTimeCharging > mTimeCharging)
                    {
                        // Once the charge time has passed, a strike is attempted every frame until
                        // StrikeSomeone returns true.
                        bool sucess = StrikeSomeone();

                        if (sucess)
                        {
                            // Reset cool down time
                            mCountTimeCoolDown = 0f;
                            RandomTimeCoolDown();
                            mGoFlash.SetActive(false);
                            mSubState = SUB_STATE_COOL_DOWN;

                            // Reset charging in case there is a match special event
                            mCountTimeCharging = 0f;
                        }
                    }

                    // If no player comes in range, charging is abandoned once its counter passes
                    // 10 seconds, and the cooldown restarts without a strike.
                    if (mCountTimeCharging > 10f)
                    {
                        // Reset cool down time
                        mCountTimeCoolDown = 0f;
                        RandomTimeCoolDown();
                        mGoFlash.SetActive(false);
                        mSubState = SUB_STATE_COOL_DOWN;

                        // Reset charging in case there is a match special event
                        mCountTimeCharging = 0f;
                    }

                    break;
                }
        }
    }
}
