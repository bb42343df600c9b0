/*
 * Plays a talking or an idle animator state, tracking which one in isIdle. After SetMaster, it
 * keeps the character each frame at the target's local position plus a fixed offset.
 */
using UnityEngine;

public class GirlTutorial : MonoBehaviour
{
    private GameObject mGoMaster = null;
    private Vector2 mMasterOffset = Vector2.zero;

    public bool isIdle = true;

    // Use this for initialization
    void Start ()
    {
	    
	}

    public void SetAniTalking()
    {
        isIdle = false;
        GetComponent<Animator>().Play( "Girl_talking" );
    }

    public void SetAniIdle()
    {
        isIdle = true;
        GetComponent<Animator>().Play( "Girl_Ide" );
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
            Vector2 masterPos = mGoMaster.transform.localPosition;
            // The Vector2 result is widened to a Vector3 with z set to 0.
            transform.localPosition = masterPos + mMasterOffset;
        }
    }
}
