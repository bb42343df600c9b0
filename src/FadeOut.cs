/*
 * After mDelay seconds, fades every listed sprite from opaque to transparent over
 * mFadeOutDuration, using an iTween value tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeOut : MonoBehaviour
{
	public float mDelay;
	public float mFadeOutDuration = 1f;
	public List<SpriteRenderer> mLstSpriteRenderer;

	private float mCountTime;
	private bool mStartFadeOut;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!mStartFadeOut)
		{
			mCountTime += Time.deltaTime;
			if (mCountTime > mDelay)
			{
				// The flag is set before the tween starts, so the tween is started only once.
				mStartFadeOut = true;
				
				// onupdate calls SetAlpha by name with each value, so renaming that method breaks
				// the fade.
				iTween.ValueTo (gameObject, iTween.Hash (
					"from",			1f,
					"to",			0f,
					"time",			mFadeOutDuration,
					"easetype",		"linear",
					"onupdate",		"SetAlpha"));
			}
		}
	}

	private void SetAlpha(float alphaRate)
	{
		foreach (SpriteRenderer s in mLstSpriteRenderer)
		{			
			// The colour is reset to white, dropping any tint.
			s.color = new Color(1f, 1f, 1f, alphaRate);
		}
	}
}
