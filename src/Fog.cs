/*
 * Moves a fog object across the match field and removes it after a set lifetime. InitFog must be
 * called once after spawning: it places the fog at a random point on the field and picks a speed
 * and a heading. Update then advances the position every frame and destroys the object when its
 * timer passes TIME_TO_LIVE.
 */
using UnityEngine;

public class Fog : MonoBehaviour {

    public GameObject mGoShadow;
    public GameObject mGoLightning;
    /// <summary>
    /// Lifetime in seconds; RandomFogInfo raises it to 50 when InitFog runs.
    /// </summary>
    float TIME_TO_LIVE = 30;

    private float mCountTimeState;

    public float mFogSpeed;
    public float mMoveAngle;
    Transform mTransform;

    void Awake() {
        mTransform = GetComponent<Transform>();
    }

    // Use this for initialization
    void Start () {
	
	}

    public void InitFog() {
        ShowUp();
        RandomFogInfo();
    }

    private void RandomFogInfo() {
        TIME_TO_LIVE = 50;
        GameStats gs = MatchSceneScript.Instance.mGameStats;
        Waypoints way = gs.mWayPoint;

        Vector2 pointKickOff =  way.pointKickOff;
        float w = way.mFieldWidth;
        float l = way.mFieldLength;

        // Samples a point inside a field of width w and length l centred on the local origin, with
        // x along the length.
        float y = Random.Range(-w / 2, w / 2);
        float x = Random.Range(-l / 2, l / 2);

        transform.localPosition = new Vector2(x, y);

        // For example, w = 60 gives a speed between 0.6 and 0.9.
        mFogSpeed = (w / 60) * Random.Range(0.6f, 0.9f);

        // The heading range in radians depends on which side of the kick-off point the fog starts.
        // Any point equal to the kick-off x or y falls through to the last case.
        if (x < pointKickOff.x && y < pointKickOff.y) {
            //  1
            mMoveAngle = Random.Range(0, Mathf.PI / 2);
        }
        else if (x < pointKickOff.x && y > pointKickOff.y) {
            //  2
            mMoveAngle = Random.Range(-Mathf.PI / 2, 0);
        }
        else if (x > pointKickOff.x && y > pointKickOff.y) {
            //  3
            mMoveAngle = Random.Range(-Mathf.PI, -Mathf.PI / 2);
        }
        else {
            //  4
            mMoveAngle = Random.Range(Mathf.PI / 2, Mathf.PI);
        }
    }

    public void ShowUp() {
    }

    // Update is called once per frame
    void Update () {
        mCountTimeState += Time.deltaTime;
        // Timer-based lifetime check. Destroy takes effect at the end of the frame, so the move
        // below still runs once.
        if (mCountTimeState > TIME_TO_LIVE) {
            mCountTimeState = 0;
            Destroy(gameObject);
        }


        mTransform.localPosition = Utils.CalculateMovingNext(mTransform.localPosition, mFogSpeed, mMoveAngle, Time.deltaTime);
    }
}
