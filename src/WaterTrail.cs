/*
 * Switches a water particle effect on while the player keeps moving and off while they stand
 * still. Every 0.3 seconds it compares the world position with the last sample.
 */
using UnityEngine;

public class WaterTrail : MonoBehaviour
{
    #region attribute
    public GameObject mParticle = null;
    public PlayerScript mPs = null;
    Transform mTransform;
    float mCountTime = 0f;
    /// <summary>
    /// Seconds between position samples.
    /// </summary>
    float mIntervalCheck = 0.3f;
    Vector2 mLastPosWorld = Vector2.zero;
    #endregion

    void Awake()
    {
        mTransform = transform;
    }

    // Use this for initialization
    void Start()
    {

    }

    #region public
    public void EnableTrail()
    {
        if (!mParticle.activeSelf)
        {
            mParticle.SetActive(true);
        }
    }

    public void DisableTrail()
    {
        if (mParticle.activeSelf)
        {
            mParticle.SetActive(false);
        }
    }

    public void SetPlayerScript(PlayerScript ps)
    {
        mPs = ps;
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        // Does nothing until SetPlayerScript has run, and nothing while the player hides the
        // trail.
        if (null == mPs)
        {
            return;
        }

        if (!mPs.mShowWaterTrail)
        {
            return;
        }

        mCountTime += Time.deltaTime;

        if (mCountTime > mIntervalCheck)
        {
            mCountTime = 0f;

            Vector2 posNowWorld = mTransform.position;
            // Example: if the player moved between samples 0.3 s apart, the particle stays on. The
            // same position at the next sample turns it off.
            if (posNowWorld != mLastPosWorld)
            {
                mLastPosWorld = posNowWorld;
                EnableTrail();
            }
            else
            {
                DisableTrail();
            }
        }
    }
}
