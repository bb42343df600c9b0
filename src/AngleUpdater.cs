/*
 * Rotates its object about z to face the way it is travelling, sampling its position about every
 * 0.1 seconds; InitAngle sets a starting rotation, given in radians, before any movement is
 * measured.
 */
using UnityEngine;

public class AngleUpdater : MonoBehaviour
{
	private const float TIME_CHECK = 0.1f;

	private float mCountTime;
	private Transform mTransform;
	private Vector2 mPosLast = Vector2.zero;

	// Use this for initialization
	void Awake ()
	{
		mTransform = transform;
	}

	void Start ()
	{
		// The position is captured in Start, so the first direction measures movement since then.
		mPosLast = mTransform.position;
	}

	public void InitAngle(float rad)
	{
		float angle = rad * Mathf.Rad2Deg;
		mTransform.localRotation = Quaternion.Euler(0f, 0f, angle);
	}
	
	// Update is called once per frame
	void Update ()
	{
		mCountTime += Time.deltaTime;

		if (mCountTime > TIME_CHECK)
		{
			Vector2 currentPos = mTransform.position;
			Vector2 direction = currentPos - mPosLast;

			// If the object has not moved, Atan2 of a zero vector gives 0, turning the object to
			// angle zero.
			float angle = Mathf.Atan2(direction.y, direction.x);
			
			float angleDegree = angle * Mathf.Rad2Deg;
			
			mTransform.localRotation = Quaternion.Euler(0f,0f,angleDegree);
			
			mPosLast = currentPos;
			mCountTime = 0f;
		}			
	}
}
