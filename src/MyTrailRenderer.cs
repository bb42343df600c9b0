/*
 * Drops copies of mGoTrail behind its moving object. Each time the object has moved more than mGap
 * world units since the last check, one copy is spawned under the football object, up to thirteen
 * copies until Reset clears the count.
 */
using UnityEngine;


public class MyTrailRenderer : MonoBehaviour 
{
    public GameObject mGoTrail;
    Transform mTransform;
    public int mCountAddTrail = 0;
    public float mGap = 1;
    public bool mRandomAngle = true;
	// Use this for initialization
	void Start () 
    {
        mTransform = base.transform;
        mPosLastCheck = mTransform.position;
	}

    public void Reset()
    {
        // Reset leaves mPosLastCheck unchanged, so the next gap is measured from the last check
        // point.
        mCountAddTrail = 0;
    }
    
    Vector2 mPosLastCheck = Vector2.zero;
    // Update is called once per frame
	void Update () 
    {
        var currentPos = (Vector2) mTransform.position;
        var distToLast = Vector2.Distance(currentPos, mPosLastCheck);
        // The cap is checked before spawning, so counts 0 to 12 each allow one copy, thirteen in
        // all.
        if (mCountAddTrail > 12)
            return;

        if (distToLast > mGap)
        {
            if (mGoTrail != null)
            {
                float angle = 0;
                if (mRandomAngle)
                {
                    // Integer Random.Range excludes its upper bound, giving whole degrees from 0
                    // to 359.
                    angle = Random.Range(0, 360);
                }
                else
                {
                    var diff = currentPos - mPosLastCheck;
                    angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                }
                var goTail = GameObject.Instantiate(mGoTrail, currentPos, Quaternion.Euler(0, 0, angle));
                // With worldPositionStays false, the world position given to Instantiate becomes
                // the local position under the football object.
                goTail.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
                mCountAddTrail ++;
            }

            // The check point moves even when no trail prefab is set.
            mPosLastCheck = currentPos;
        }
		
	}
}
