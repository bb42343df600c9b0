/*
 * Destroys its own game object once the seconds summed over frames exceed mTimeExisted, five by
 * default.
 */
using UnityEngine;

public class PointDebugScript : MonoBehaviour {
	float mCountTime;
	public float mTimeExisted = 5.0f;

	void  Start ()
	{
	
	}
	
	void  Update ()
	{
        mCountTime += Time.deltaTime;
        if (mCountTime > mTimeExisted)
        {
            GameObject.Destroy(this.gameObject);
            
        }
	}
}
