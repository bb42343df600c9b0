/*
 * Provides a test button that fires a high shot between two scene waypoints, plus a
 * lightning-strike test aimed at the first waypoint. Before the shot, the test clears the ball's
 * out-of-field and goal state and makes the current holder lose the ball, so the shot starts from
 * a free ball.
 */
using UnityEngine;

using weldarel;

public class TestAbc : MonoBehaviour {

    public GameObject mGoCloud;

    // Use this for initialization
    void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    public void ButtonTest()
    {
        TestBallShoot();
    }

    private void TestBallShoot()
    {
        GameObject goP1 = GameObject.Find( "TestWaypoints/Point1" );
        GameObject goP2 = GameObject.Find( "TestWaypoints/Point2" );

        Vector2 posP1 = goP1.transform.localPosition;
        Vector2 posP2 = goP2.transform.localPosition;

        MatchSceneScript.Instance.mIsBallOutField = false;

        BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript();
        ballScript.ResetGetGoal();

        // Remove player control ball
        GameObject goSamePlayerControl = MatchSceneScript.Instance.mGameStats.GetPlayer( ballScript.playerPossesed );
        // When no player object is found for the possessor, the shot goes ahead without
        // dispossessing anyone.
        if( goSamePlayerControl != null )
        {
            BasePlayerScript playerScript = goSamePlayerControl.GetComponent<BasePlayerScript>();
            playerScript.LostBall();
        }

        // Shoot test
        ballScript.ShootHigh( null, posP1, posP2, 1f );
    }

    private void TestLightningStrike()
    {
        // Does nothing until a cloud object is assigned.
        if( mGoCloud == null ) return;

        CloudLightning cloudScript = mGoCloud.GetComponent<CloudLightning>();

        GameObject goP1 = GameObject.Find( "TestWaypoints/Point1" );
        Vector2 posP1 = goP1.transform.localPosition;

        cloudScript.TrikeToPoint( posP1 );
    }
    

}
