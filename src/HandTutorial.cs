/*
 * Plays one of four hand-gesture animator states on request. After SetMaster, it follows a target
 * each frame at the target's local position plus an offset; for example, a master at (3, 1) with
 * offset (0.5, -1) puts the hand at (3.5, 0).
 */
using UnityEngine;

public class HandTutorial : MonoBehaviour
{
    private GameObject mGoMaster = null;
    private Vector2 mMasterOffset = Vector2.zero;

    // Use this for initialization
    void Start ()
    {
	    
	}

    public void SetAniSwipe()
    {
        GetComponent<Animator>().Play( "Swiper" );
    }

    public void SetAniMoving()
    {
        GetComponent<Animator>().Play( "Mover" );
    }

    public void SetAniClick()
    {
        GetComponent<Animator>().Play( "1click" );
    }

    public void SetAniIdle()
    {
        GetComponent<Animator>().Play( "Ide" );
    }

    public void SetMaster( GameObject goMaster, Vector2 offset )
    {
        mGoMaster = goMaster;
        mMasterOffset = offset;
    }

    
    // Update is called once per frame
    void Update () 
    {
        if( mGoMaster != null )
        {
            Vector2 posMaster = mGoMaster.transform.localPosition;
            // The Vector2 sum becomes a Vector3 with z set to 0.
            transform.localPosition = posMaster + mMasterOffset;
        }
    }
}
