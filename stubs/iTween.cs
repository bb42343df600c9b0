// Stand-in for the iTween tweening plug-in: MoveTo and ValueTo over the frames, with "time", "delay",
// "easetype" (linear, or iTween's default easeOutExpo), "islocal" and the onupdate/oncomplete callbacks.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Hashtable mArgs;
	private bool mMove;
	private bool mStarted;
	private float mTime, mDelay, mElapsed;
	private Vector3 mFrom, mTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd last argument is dropped here, unlike iTween's Hash, which logs an error and
		// returns null when the count is odd.
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	// A new tween of the same kind replaces the one running on the target, as in iTween.
	private static void Launch(GameObject target, Hashtable args, bool move)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.mMove == move)
				Destroy(old);
		iTween tween = target.AddComponent<iTween>();
		tween.mArgs = args;
		tween.mMove = move;
		tween.mTime = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.mDelay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	void Update()
	{
		if (mDelay > 0) {
			mDelay -= Time.deltaTime;
			return;
		}
		bool local = mArgs.Contains("islocal") && (bool)mArgs["islocal"];
		if (!mStarted) {
			mStarted = true;
			if (mMove) {
				mFrom = local ? transform.localPosition : transform.position;
				mTo = (Vector3)mArgs["position"];
			} else {
				mFrom = new Vector3(Convert.ToSingle(mArgs["from"]), 0, 0);
				mTo = new Vector3(Convert.ToSingle(mArgs["to"]), 0, 0);
			}
		}
		mElapsed += Time.deltaTime;
		float p = mTime > 0 ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		string ease = mArgs.Contains("easetype") ? mArgs["easetype"].ToString() : "easeOutExpo";
		// Every easetype other than linear runs as easeOutExpo in this stub, unlike iTween, which
		// applies the named curve.
		float e = p >= 1f || ease == "linear" ? p : 1f - Mathf.Pow(2f, -10f * p);
		Vector3 value = mFrom + (mTo - mFrom) * e;
		if (mMove) {
			if (local)
				transform.localPosition = value;
			else
				transform.position = value;
			Callback("onupdate", null);
		} else {
			Callback("onupdate", value.x);
		}
		if (p >= 1f) {
			Callback("oncomplete", null);
			Destroy(this);
		}
	}

	private void Callback(string key, object value)
	{
		if (!mArgs.Contains(key))
			return;
		GameObject target = mArgs.Contains(key + "target") ? (GameObject)mArgs[key + "target"] : gameObject;
		object param = mArgs.Contains(key + "params") ? mArgs[key + "params"] : value;
		if (param == null)
			target.SendMessage((string)mArgs[key]);
		else
			target.SendMessage((string)mArgs[key], param);
	}
}
