/*
 * Moves an orthographic camera toward a target in LateUpdate with SmoothDamp, clamping the
 * destination so the view stays inside the waypoint viewport edges. A new target can be set at
 * once, or after a delay counted with Time.deltaTime. Nothing runs while the match scene or its
 * stats are missing, and the delay timer pauses then too.
 */
using UnityEngine;

public class CameraControler : MonoBehaviour
{
    public Transform target;

    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;

	float mLastCheckVpSize = -1;

	public float minX;
    public float minY;

    public float maxX;
    public float maxY;

	/// <summary>
	/// A pending delayed switch is not cleared by a later immediate call, so it still replaces the
	/// target once the count exceeds DELAY_TIME.
	/// </summary>
	bool mOnDelaySetFollow = false;
	Transform mTransformTmp;
	float mCountTimeDelay = 0;

	float DELAY_TIME = 1.0f;


    // Use this for initialization
    void Start()
    {
    }

    //tutorial mode
    public void SetTargetToFollow(Transform transform , float delay = 0 )
    {
		if (delay <= 0) {
			target = transform;	
		} else {
			
			mCountTimeDelay = 0;
			mOnDelaySetFollow = true;

			mTransformTmp = transform;

			DELAY_TIME = delay;
		}


    }

    void LateUpdate()
    {

		MatchSceneScript soccerGameScene = MatchSceneScript.Instance;

		if (soccerGameScene == null || soccerGameScene.mGameStats == null)
			return;

		if (mOnDelaySetFollow) {
		
			mCountTimeDelay += Time.deltaTime;

			if (mCountTimeDelay > DELAY_TIME) {
				Debug.Log("--------- Camera change follow target");
				mOnDelaySetFollow = false;

				target = mTransformTmp;
			}
		}


		float size = GetComponent<Camera> ().orthographicSize;


		// Bounds are recomputed only when the orthographic size changes; the -1 start forces the
		// first pass. Example: size 8 and aspect 1.5 give height 16 and width 24, so minX = left +
		// 12 and minY = bottom + 8.
		if (size != mLastCheckVpSize) {

			mLastCheckVpSize = size;

			Waypoints wayPoints = soccerGameScene.mGameStats.mWayPoint;



			float height = 2f * size;
			float width = (GetComponent<Camera> ().aspect * height);


			minY = (wayPoints.pointVpBottom.y) + height / 2;
			maxY = (wayPoints.pointVpTop.y) - height / 2;

			minX = (wayPoints.pointVpLeft.x) + width / 2;
			maxX = (wayPoints.pointVpRight.x) - width / 2;


		}

        if (target)
        {
			
	       Vector3 point = 	GetComponent<Camera>().WorldToViewportPoint(target.position);

		 	Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f,0.5f,point.z ));

		   	Vector3 destination = transform.position + delta;



			
			// Apply clamping for x and y   

			    if (destination.x > maxX) destination.x = maxX;   

			    // The min checks run after the max checks, so when the view is larger than the
			    // area the min edge wins.
			    if (destination.x < minX) destination.x = minX;   

			    if (destination.y > maxY) destination.y = maxY;   

			    if (destination.y < minY) destination.y = minY;

            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }
}
