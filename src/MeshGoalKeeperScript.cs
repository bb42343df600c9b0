/*
 * Relays mesh-side calls (catch, punch, pass, kick, stand-up and fall) to the GoalKeeperScript on
 * goGk, which is looked up once in Start. Each ...Available call opens a catch or punch window by
 * setting its flag. The matching ...Done call closes that window and returns the keeper to idle,
 * so the two calls must pair up.
 */
using UnityEngine;

public class MeshGoalKeeperScript : MonoBehaviour {

	public GameObject goGk;
	GoalKeeperScript mGs;

	void Start() {
		if( goGk != null){
			mGs = goGk.GetComponent<GoalKeeperScript>();
		}
	}

	void Update() {
	}

	// 高截球開放
	public void HighCatchAvailable(){
		mGs.mHighCatchAvailable = true;
	}

	public void AniHighCatchDone () {
		mGs.mHighCatchAvailable = false;
		mGs.AniIdle ();
	}
	// 低截球開放
	public void LowCatchAvailable(){
		mGs.mLowCatchAvailable = true;
	}

	public void AniLowCatchDone () {
		mGs.mLowCatchAvailable = false;
		mGs.AniIdle ();
	}

	// 高揮拳開放
	public void HighPunchAvailable(){
		mGs.mHighPunchAvailable = true;
	}

	public void AniHighPunchDone () {
		mGs.mHighPunchAvailable = false;
		mGs.AniIdle ();
	}

	// 低揮拳開放
	public void LowPunchAvailable(){
		mGs.mLowPunchAvailable = true;
	}

	public void AniLowPunchDone () {
		mGs.mLowPunchAvailable = false;
		mGs.AniIdle ();
	}

	// 傳球完成
	public void PassDone(){
		mGs.AniIdle();
	}

	//  踢球
	public void KickTheBall() {
		mGs.KickBall();
	}

	/// <summary>
	/// This only raises mStandUpDone. Unlike the other done calls, it does not switch the keeper to
	/// idle.
	/// </summary>
	public void StandUpDone() {
		mGs.mStandUpDone = true;
	}
	public void FallDone() {
		mGs.AniIdle();
	}



}
