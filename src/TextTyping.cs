/*
 * Reveals a Text component's string one character at a time. SetText resets the counters and
 * starts a 0.5 s coroutine that sets mStart. Update then adds a character whenever more than 0.02
 * s has built up, and sets mDone after the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class TextTyping : MonoBehaviour
{
    private const float TIME_INTERVAL_CHAR = 0.02f;

    private string mText = string.Empty;
    private string mCurrentText = string.Empty;

    private int mCount = 0;
    public bool mStart = false;
    public bool mDone = false;

    private float mCountTime = 0;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if( mStart && !mDone )
        {
            mCountTime += Time.deltaTime;
            if( mCountTime > TIME_INTERVAL_CHAR )
            {
                // The leftover time is dropped, so at most one character appears per frame.
                mCountTime = 0;
                mCount += 1;
                // For a two-letter text the ticks show one letter, then two, then count 3 exceeds
                // 2 and sets mDone; an empty string finishes on the first tick without touching
                // the Text.
                if( mCount > mText.Length )
                {
                    mDone = true;
                    return;
                }
                mCurrentText = mText.Substring( 0, mCount );
                GetComponent<Text>().text = mCurrentText;
            }
        }
        
	}

    public void SetText( string text )
    {
        mText = text;
        mCurrentText = string.Empty;
        mStart = false;
        mDone = false;
        mCount = 0;

        Debug.Log( "------- Set typing text: " + text );

        StartCoroutine( DelayStartTyping( 0.5f ) );
    }

    IEnumerator DelayStartTyping( float delay )
    {
        yield return new WaitForSeconds( delay );
        mStart = true;
    }

}
