/*
 * Moves a tornado hazard across the pitch and knocks down players it touches. InitTornado places
 * it near the ball, picks a direction, a size and a first sway cycle. Update then moves it a
 * little each frame, plays its sound once, and hands it back to the object pool once it leaves the
 * field limits. Any player within the impact radius falls once, and the ball bounces away if that
 * player held it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tornado : MonoBehaviour
{
    /// <summary>
    /// Base impact radius. InitTornado multiplies it by a random scale of 0.5 to 2, giving a radius
    /// of 1.3 to 5.2.
    /// </summary>
    const float SIZE_IMPACT_BASE = 2.6f;
    float mSizeImpact = SIZE_IMPACT_BASE;

    #region attribute
    Transform mTransform;
    float mYSpeed;
    /// <summary>
    /// One full sine cycle in radians. It turns the time spent in the current sway cycle into a
    /// phase.
    /// </summary>
    const float PIx2 = 6.28f;
    float mCircleTime = 3.14f;
    float mAmplitude = 1f;
    Camera mCameraScript = null;
    /// <summary>
    /// Ids of players already knocked down by this tornado, so each is hit at most once until
    /// InitTornado clears the list.
    /// </summary>
    List<int> mLstPlayerIdPushFall = new List<int>();
    /// <summary>
    /// One field width above and below the kick-off point. Crossing either limit returns the
    /// tornado to the pool.
    /// </summary>
    float mLimitTop, mLimitBottom;
    /// <summary>
    /// Centre of the horizontal sway. Update rebuilds x from it each frame instead of adding to the
    /// current x.
    /// </summary>
    float mInitX;
    bool mPlaySound = false;
    #endregion

    void Awake()
    {
        mTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        GameObject goCamera = GameObject.Find("Main Camera");
        mCameraScript = goCamera.GetComponent<Camera>();
    }

    /// <summary>
    /// Must run before Update relies on the limits and speed. It re-randomises every value, so a
    /// pooled tornado can be reused.
    /// </summary>
    public void InitTornado()
    {
        GameStats gameStats = MatchSceneScript.Instance.mGameStats;

        Waypoints waypoint = gameStats.mWayPoint;
        Vector2 sideCenterAreaMiddle = waypoint.pointKickOff;

        float width = waypoint.mFieldWidth;
        float length = waypoint.mFieldLength;

        mLimitTop = sideCenterAreaMiddle.y + width;
        mLimitBottom = sideCenterAreaMiddle.y - width;

        float tornadoBornPos = 0f;
        // Example: when goDown is true the tornado spawns at 0.7 width above the centre with speed
        // -width/3, so it reaches the bottom limit after 1.7 / (1/3) = 5.1 seconds.
        bool goDown = Utils.GetAChance(50);
        if (goDown)
        {
            tornadoBornPos = sideCenterAreaMiddle.y + width * 0.7f;
        }
        else
        {
            tornadoBornPos = sideCenterAreaMiddle.y - width * 0.7f;
        }

        BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
        float xStartTornado = ballScript.GetBallPosition().x;
        // While the ball is in flight, the tornado spawns at the x of the ball's target point
        // instead of its current x.
        if (ballScript.onAir)  // Ball is pass or cross or shoot
        {
            xStartTornado = ballScript.mPointTo.x;
        }
        mTransform.localPosition = new Vector2(xStartTornado, tornadoBornPos);
        Debug.Log("-------- X Cloud:" + xStartTornado);
        mInitX = xStartTornado;

        if (goDown)
        {
            mYSpeed = -width / 3f;
        }
        else
        {
            mYSpeed = width / 3f;
        }

        mLstPlayerIdPushFall.Clear();

        float scale = Random.Range(0.5f, 2f);
        mSizeImpact = scale * SIZE_IMPACT_BASE;

        mTransform.localScale = new Vector3(scale, scale, 1f);
        
        GenNewCircle();
    }

    float mCountTime = 0f;
    /// <summary>
    /// Example: an amplitude of 4 gives temp 0.5 and a circle time of 1.0 s. Amplitudes 3 to 5 map
    /// to periods of 0.5 to 1.5 s.
    /// </summary>
    void GenNewCircle()
    {
        mAmplitude = Random.Range(3f, 5f);
        float temp = (mAmplitude - 3f) / 2f;
        mCircleTime = 0.5f + temp * 1f;
        mCountTime = 0f;
    }

    void Update()
    {
        // Plays the sound on the first frame the tornado is no more than 10% outside the viewport.
        // This class never clears the flag.
        if (!mPlaySound)
        {
            Vector3 posScreen = mCameraScript.WorldToViewportPoint(transform.position);
            if (posScreen.x < -0.1f || posScreen.x > 1.1f ||
                posScreen.y < -0.1f || posScreen.y > 1.1f)
            {
                // Outscreen
            }
            else
            {
                mPlaySound = true;
                Debug.Log("---------- Play sound tornado");
                weldarel.GGSoundManager.getInstance().playSFX("tornado");
            }
        }

        float dt = Time.deltaTime;

        mCountTime += dt;
        // Example: after 0.25 s of a 1.0 s cycle, radians is about 1.57, so sway reaches the full
        // amplitude.
        float radians = mCountTime / mCircleTime * PIx2;
        float sway = Mathf.Sin(radians) * mAmplitude;

        float displacement = dt * mYSpeed;
        float newY = mTransform.localPosition.y + displacement;

        Vector2 tornadoPos = new Vector2(mInitX + sway, newY);
        mTransform.localPosition = tornadoPos;

        // After each full cycle a new amplitude and period are picked, so the sway changes every
        // cycle.
        if (mCountTime > mCircleTime)
        {
            GenNewCircle();
        }

        // Try Destroy
        if (newY > mLimitTop || newY < mLimitBottom)
        {
            Debug.Log("-------- Pool tornado");
            GameObjectPool.instance.PoolObject(gameObject);
        }

        MatchSceneScript matchScene = MatchSceneScript.Instance;
        List<PlayerWrapper> lstPlayerWrapper = matchScene.mGameStats.mLstWrapperAllPlayer;

        foreach (PlayerWrapper player in lstPlayerWrapper)
        {
            PlayerScript playerCollider = player.mPs;

            if (mLstPlayerIdPushFall.Contains(playerCollider.mPlayerId))
            {
                continue;
            }

            float distance = Vector2.Distance(tornadoPos, playerCollider.GetCurrentPosition());
            // Only players whose current position lies strictly inside the impact radius are
            // knocked down.
            if (distance < mSizeImpact)
            {
                mLstPlayerIdPushFall.Add(playerCollider.mPlayerId);
                // Possession is read before FallOff, so the ball bounces only if the player held
                // it at the moment of contact.
                bool hasBall = playerCollider.IsHasBall();
                playerCollider.FallOff(FallStyle.NONE, false);

                if (hasBall)
                {
                    // Gives a bounce speed between 5.2 and 7.8 in a random direction.
                    float speed = 1.3f * Random.Range(4f, 6f);
                    GameDirection dir = Utils.GetRandomDirection();
                    BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
                    ballScript.BallBounceByForce(player.mGoPlayer, speed, dir, 2f);
                }
            }
        }
    }
}
