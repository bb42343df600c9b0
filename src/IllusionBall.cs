/*
 * Makes its object jitter around its parent's origin. Each move picks a point whose x and y
 * offsets are 0.2 to 0.5 units with a random sign, slides toward it at mSpeed, and picks a new
 * point once the computed duration has passed.
 */
using UnityEngine;

public class IllusionBall : MonoBehaviour {
    const float MIN_DIST = 0.2f;
    const float MAX_DIST = 0.5f;
    float mSpeed = 20;
    float mDuration;
    Vector2 mPointFrom;
    Vector2 mPointTo;
    Transform mTransform;
    float mSin;
    float mCos;
	void Awake () {
        mTransform = this.transform;
	}

    void Start ()
    {
        GenNewMove();
    }

    Vector2 mLastPos;
    float mCountTime;
    void GenNewMove()
    {
        mPointFrom = mTransform.localPosition;
        mLastPos = mPointFrom;
        var disX = Random.Range(MIN_DIST, MAX_DIST);
        var disY = Random.Range(MIN_DIST, MAX_DIST);
        float signX = (Utils.GetAChance(50)) ? 1 : -1;
        float signY = (Utils.GetAChance(50)) ? 1 : -1;
        // The target is absolute in local space, not relative to the current position, so the
        // object stays near the parent's origin.
        mPointTo = new Vector2(disX * signX, disY * signY);
        var directToMove = mPointTo - mPointFrom;
        var angle = Mathf.Atan2(directToMove.y, directToMove.x);
        mCos = Mathf.Cos(angle);
        mSin = Mathf.Sin(angle);
        var dist = Vector2.Distance(mPointFrom, mPointTo);
        // For example, from (0, 0) to (0.3, -0.4) the distance is 0.5, so the move lasts 0.5 / 20
        // = 0.025 seconds.
        mDuration = dist / mSpeed;
        mCountTime = 0;
    }
    
    // Update is called once per frame
	void Update ()
    {
        var deltaTime = Time.deltaTime;
        mCountTime += deltaTime;
        // On the frame the duration runs out, the object does not move. The next move starts from
        // wherever stepping left it, which may be up to one step past the target.
        if (mCountTime > mDuration)
        {
            //gen new move for next
            GenNewMove();
        }
        else
        {
            var ds = mSpeed * deltaTime;
            var dx = mCos * ds;
            var dy = mSin * ds;
            var newPos = mLastPos + new Vector2(dx, dy);
            transform.localPosition = newPos;
            mLastPos = newPos;

        }
	
	}
}
