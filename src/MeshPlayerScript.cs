/*
 * Relays mesh-side calls to the PlayerScript on goPlayer, which is looked up once in Start. High
 * and chest stops set their window flag directly. Header, bicycle and slide-shot windows leave the
 * decision to PlayerScript's ...ByChance methods. Each ...Done call clears its flag and returns
 * the player to idle.
 */
using UnityEngine;

public class MeshPlayerScript : MonoBehaviour {

	public GameObject goPlayer;
	PlayerScript mPs;

	void Start () {
		if( goPlayer != null){
			mPs = goPlayer.GetComponent<PlayerScript>();
		}
	}

	void Update() {
	}

	// 高擋球開放
	public void HighStopAvailable(){
		mPs.mHighStopAvailable = true;
	}

	public void AniHighStopDone () {
		mPs.mHighStopAvailable = false;
		mPs.AniIdle ();
	}

	// 胸擋球開放
	public void ChestStopAvaiable(){
		mPs.mChestStopAvailable = true;
	}

	public void AniChestStopDone () {
		mPs.mChestStopAvailable = false;
		mPs.AniIdle ();
	}

	// 順頭開放
	public void HeaderAvaiable(){
		mPs.SetHeaderAvailaleByChance(); 
	}

	public void AniHeaderDone () {
		mPs.mHeaderAvailable = false;
		mPs.AniIdle ();
	}

	// 飛火球開放
	public void BicycleAvaiable(){
		mPs.SetBicycleKickAvailaleByChance();
	}

	public void AniBicycleDone () {
		mPs.mBicycleAvaiable = false;
		mPs.AniIdle ();
	}

	public void AniFallDone () {
		mPs.AniIdle ();
	}

	// 貼地鏟球開放
	public void SlideShotAvailable() {
		mPs.SetSlideShotAvailaleByChance();
	}

	public void AniSlideShotDone() {
		mPs.mSlideShotAvailable = false;
		mPs.AniIdle();
	}

	public void MovingSlideDone() {

	}

	public void AniSlideDone () {
		mPs.AniIdle ();
	}

	// 射門
	public void ShootDone(){
		mPs.AniIdle();
	}

	// 傳球完成
	public void PassDone(){
		mPs.AniIdle();
	}

	//  踢球
	public void KickTheBall() {
		// Only this call makes PlayerScript kick; the shoot and pass done calls just return to
		// idle.
		mPs.KickBall();
	}
}
