/*
 * Makes its object copy another object's local position, plus an optional offset, every frame
 * until following is stopped.
 */
using UnityEngine;

public class MasterFollower : MonoBehaviour {
    Transform mTransform;
    Transform mTransformMaster;
    Vector2 mOffset = Vector2.zero;
    bool mFollow;
	// Use this for initialization
	void Awake () {
        mTransform = base.transform;
	}

    public void SetMaster(GameObject master)
    {
        mTransformMaster = master.transform;
        mFollow = true;
    }

    public void SetMaster(GameObject master, Vector2 vOffset)
    {
        mTransformMaster = master.transform;
        mFollow = true;
        mOffset = vOffset;
    }
    
    public void StopFollow()
    {
        mFollow = false;
        // Clearing the master leaves the object where it was last placed.
        mTransformMaster = null;
    }

    void Start () {
	
	}
	void Update () {
        if (mFollow)
        {
            // Local positions are copied, so the result lines up only when both objects share the
            // same parent space. The z of the result is zero.
            Vector2 newPos = mTransformMaster.localPosition + (Vector3) mOffset;
            mTransform.localPosition = newPos;
        }
	}
}
