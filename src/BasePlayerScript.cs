/*
 * Drives a single on-field player. It holds the stats, skill list, facing and controller angle
 * that other game logic reads, and each frame it samples its own position to flag standing still
 * and leaving the camera view. A model is applied through SetModel, which fills the stat points
 * and skill ids, and stats for the local team get a flat bonus. Touch control comes in through
 * SetFocus, UpdateAngleDirection and ClearFocus, and the angle getters fall back to the facing
 * when no direction is held. Start must run before SetLayerOrder, because it records the starting
 * sorting orders that later offsets build on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

public class BasePlayerScript : MonoBehaviour {

	/// <summary>
	/// Seconds between copies of the live controller angle into mDelayAngleController while the
	/// player is focused.
	/// </summary>
	private const float INTERVAL_DELAY_UPDATE_ANGLE_CONTROLLER = 1f;

	[HideInInspector]
	protected float mPlayerSpeed = 1f;

	[HideInInspector]
	public GameDirection mFacing = GameDirection.Right;

	public GameSide mSide;

	// [0-1]TAN([0-90]DEG)
	// No direction: NaN
	// this value number set at update function of child class
	[HideInInspector]
	public float mAngleControllerRad = float.NaN;

	[HideInInspector]
	public int mCurrentAnimation = -1;
	[HideInInspector]
	public float mTackleSpeed;
	[HideInInspector]
	public float mBlockAHeadSpeed;
	[HideInInspector]
	public float mTackleBehindSpeed;

	/// <summary>
	/// current player id get from game index.append to sub server
	/// </summary>
	public int mPlayerId = -1;

	/// <summary>
	/// current level player. use for calculate current status point
	/// </summary>
	public float mLevel = 1;

	/// <summary>
	/// shoot point, use for calculate shoot status when gameplay
	/// </summary>
	public float mStatsPointShoot = 50;

	/// <summary>
	/// pass point, use for calculate pass status when gameplay
	/// </summary>
	public float mStatsPointPass = 50;

	/// <summary>
	/// tackle point, use for calculate tackle status when gameplay
	/// </summary>
	public float mStatsPointTackle = 50;

	/// <summary>
	/// dribble point, use for calculate dribble status when gameplay
	/// </summary>
	public float mStatsPointDribble = 50;

	public GameObject mGoSweat;

	public GameObject mParticleSweat;

	/// <summary>
	/// set when the player stays at the same position
	/// </summary>
	[HideInInspector]
	public bool mStayStill;

	/// <summary>
	/// set when the player stays at the same position for too long
	/// </summary>
	[HideInInspector]
	public bool mIsDeadFish;
	[HideInInspector]
	public bool mNeedSortLayerOrder;
	/// <summary>
	/// every player will have mark focus, only be show if player be focus by any touch finger.
	/// </summary>
	[HideInInspector]
	public GameObject mGoMarkFocus;

	/// <summary>
	/// every player will have mark attention on top head, only show if player get passing attention
	/// </summary>
	[HideInInspector]
	public GameObject mGoMarkAttention;

	[HideInInspector]
	public GameObject mGoDirection;

	/// <summary>
	/// Lagging copy of mAngleControllerRad, refreshed at most once per
	/// INTERVAL_DELAY_UPDATE_ANGLE_CONTROLLER while focused. GetAngleToCheckPass falls back to it
	/// when the live angle is NaN, so a direction that has just been released still counts for a
	/// pass.
	/// </summary>
	[HideInInspector]
	public float mDelayAngleController = float.NaN;
	//only allow avoid deadfish if deadfish by this state
	[HideInInspector]
	public bool mAvoidDeadFish = true;
	//check delay angle controller
	[HideInInspector]
	public bool mOnFocus;

	[HideInInspector]
	public bool mGotPassAttention;
	/// <summary>
	/// Time since the last delayed-angle copy. UpdateAngleDirection sets it to 99 to force an
	/// immediate copy.
	/// </summary>
	private float mCountDelayUpdateAngleController;

	/// <summary>
	/// list skill id will get from mModel
	/// original skill, skill_id5: unlock when level>= 5
	/// skill_id10: unlock when level >= 10
	/// </summary>
	[HideInInspector]
	List<int> mLstSkillId = new List<int>();

	public int debugSkillId = -1;

	public bool hasBall;
	public weldarel.PlayerModel mModel;
	public float mStatsPointOverall;
	public GameObject goMesh;
	public GameObject goGuidePoint;

	/// <summary>
	/// Starts at 2, above the 0.1 interval, so the first Update already runs the out-of-view check.
	/// </summary>
	private float mCountCheckOutView = 2;
	[HideInInspector]
	public bool mIsOutView = false;
	private float INTEVAL_CHECK_OUTVIEW = 0.1f;

	/// <summary>
	/// Every child renderer, inactive ones included, cached in Start. Its order must match
	/// lstOrderDefaultValue index by index.
	/// </summary>
	private Renderer[] lstSpriteRender;

	protected Transform mTransform;
	
	public GameObject mGoMeshTest;

	private GameObject mGoCamera;
	private Camera mCameraScript;
	private Puppet2D_GlobalControl control;
	//Status init right after initial model
	[HideInInspector]
	private int mStatusInit;

	private float mCountTimeStayStill;

	private float INTERVAL_CHECK_STAY_STILL = 0.2f;

	private Vector2 mPointStayLast = Vector2.zero;

	private Vector2 velocity = Vector2.zero;

	private Vector2 tmpV;

	private Vector2 off;

	/// <summary>
	/// Cached position from SetPlayerPosition. Utils.VECTOR2_NULL means none has been set yet, so
	/// GetCurrentPosition reads the transform instead.
	/// </summary>
	private Vector2 mCurrentPosition = Utils.VECTOR2_NULL;
	/// <summary>
	/// Number of consecutive 0.2 s samples in which the position did not change.
	/// </summary>
	private int mCountStayStill = 0;

	//check and set this player is leader or not
	public bool mAutoChase = false;

	private List<int> lstOrderDefaultValue = new List<int>();

	/// <summary>
	/// Caches the transform and looks up the object named "Main Camera" by name. Update skips the
	/// view check while mGoCamera is null.
	/// </summary>
	virtual public void Awake(){
		mTransform = transform;
		mGoCamera = GameObject.Find ("Main Camera");
		mCameraScript = mGoCamera.GetComponent<Camera> ();
	}

	virtual public float GetStatsPointShoot(){
		return mStatsPointShoot;
	}

	virtual public float GetStatsPointPass(){
		return mStatsPointPass;
	}

	virtual public float GetStatsPointTackle(){
		return mStatsPointTackle;
	}

	virtual public float GetStatsPointDribble(){
		return mStatsPointDribble;
	}

	
	/// <summary>
	/// Hides the focus, attention and direction marks, and records each child renderer's starting
	/// sorting order for SetLayerOrder. It then turns off renderers on the Control and Bone sorting
	/// layers.
	/// </summary>
	virtual public void Start () {
		if (mGoMarkFocus != null) {
			mGoMarkFocus.SetActive (false);
		}
		
		if (mGoMarkAttention != null) {
			mGoMarkAttention.SetActive (false);
		}
		
		if (mGoDirection != null) {
			mGoDirection.SetActive (false);
		}
		
		lstSpriteRender = this.GetComponentsInChildren<Renderer> (true);
		foreach (Renderer render in lstSpriteRender) {
			lstOrderDefaultValue.Add(render.sortingOrder);
		}
		DeActiveBoneAndControl ();
	}

	/// <summary>
	/// Turns the Puppet2D control's late update back on, caching the component on first use. The
	/// flags are written only when they change, and nothing happens without mGoMeshTest.
	/// </summary>
	public void ShowMesh(){
		if (mGoMeshTest == null) {
			return;
		}
		if (control == null) {
			control = mGoMeshTest.GetComponent<Puppet2D_GlobalControl> ();
		}
		if (!control.lateUpdate) {
			control.lateUpdate = true;
			control.updateTemp = true;
		}
	}
	
	/// <summary>
	/// Counterpart of ShowMesh, called while the player is out of view so the Puppet2D rig stops
	/// its late update.
	/// </summary>
	public void HideMesh(){
		if (mGoMeshTest == null) {
			return;
		}
		if (control == null) {
			control = mGoMeshTest.GetComponent<Puppet2D_GlobalControl> ();
		}
		if (control.lateUpdate) {
			control.lateUpdate = false;
			control.updateTemp = false;
		}
	}

	public void DeActiveBoneAndControl(){
		Renderer [] lst = GetComponentsInChildren<Renderer> (true);
		foreach (Renderer render in lst) {
			if (render.sortingLayerName.Equals ("Control") || render.sortingLayerName.Equals("Bone")) {
				render.enabled = false;
			}
		}
	}

	public List<int> GetListSkillId(){
		return mLstSkillId;
	}

	public float GetSpeedPure(){
		return mPlayerSpeed;
	}

	/// <summary>
	/// Stores the model and derives stats from it. A null model is stored but leaves stats and
	/// skills as they were. For the local team each of the four stats gets +20, so a pass of 60
	/// becomes 80; the level gets no bonus.
	/// </summary>
	public void SetModel(weldarel.PlayerModel model, bool isTeamMe){
		mModel = model;
		if (model == null) {
			return;
		}

		float plusPoint = 0;
		if (isTeamMe) {
			plusPoint = 20f;
		}
		SetPlayerPoint (model.level, model.getPass() + plusPoint, model.getDrible()+ plusPoint, model.getShoot()+ plusPoint, model.getSlide()+ plusPoint);

		mStatusInit = model.status;
		debugSkillId = model.skill_id;

		// The base skill is always listed. The higher threshold is checked first, so reaching it
		// adds both extra skills. For example, level 7 with unlock_skill5 at 5 and unlock_skill10
		// at 10 gives [skill_id, skill_id5].
		mLstSkillId.Clear ();
		int level = mModel.level;
		mLstSkillId.Add (mModel.skill_id);
		if (level >= mModel.unlock_skill10) {
			mLstSkillId.Add (mModel.skill_id5);
			mLstSkillId.Add (mModel.skill_id10);
		} else if (level >= mModel.unlock_skill5) {
			mLstSkillId.Add (mModel.skill_id5);
		}
	}

	public void SetPlayerPoint(float level, float pass, float dribble, float shoot,float tackle){
		mLevel = level;
		mStatsPointPass = pass;
		mStatsPointDribble = dribble;
		mStatsPointShoot = shoot;
		mStatsPointTackle = tackle;
		// Overall is the level divided by 90, so level 45 gives 0.5. The stat points play no part
		// in it.
		mStatsPointOverall = level * 1f / 90f;
	}

	public string GetPlayerInfo(){
		// -111 marks a player with no model in the log line. The {6} slot prints the model id
		// right after the player id.
		int modelId = -111;
		if (mModel != null) {
			modelId = mModel.id;
		}
		return string.Format ("-- PlayerId: {0}, ModelId: {6}, Side:{1}, Pass:{2}, Dribble:{3}, Shoot:{4}, Tackle:{5}"
		                              , mPlayerId, mSide, mStatsPointPass, mStatsPointDribble, mStatsPointShoot, mStatsPointTackle, modelId);
	}

	/// <summary>
	/// Clears the dead-fish flag and restarts the stay-still count, so another 10 s of stillness is
	/// needed to set it again. mStayStill is left as it is.
	/// </summary>
	public void ResetDeadFish(){
		mIsDeadFish = false;
		mCountStayStill = 0;
	}
	
	virtual public void Update () {
		float deltaTime = Time.deltaTime;

		// While focused, copies the live angle into mDelayAngleController once per second, NaN
		// included.
		if (mOnFocus) {
			mCountDelayUpdateAngleController += deltaTime;
			if (mCountDelayUpdateAngleController > INTERVAL_DELAY_UPDATE_ANGLE_CONTROLLER) {
				mDelayAngleController = mAngleControllerRad;
				mCountDelayUpdateAngleController = 0;
			}
		}
		
		// Every 0.2 s, compares the position with the last sample. The first unchanged sample sets
		// mStayStill, and dead fish is set once the counted still time exceeds 10 s. Any movement
		// clears both flags and starts a new reference point.
		mCountTimeStayStill += deltaTime;
		if (mCountTimeStayStill > INTERVAL_CHECK_STAY_STILL) {
			mCountTimeStayStill = 0;
			Vector2 currentPoint = GetCurrentPosition ();
			if (currentPoint == mPointStayLast) {
				mCountStayStill ++;
				if (mCountStayStill * INTERVAL_CHECK_STAY_STILL >= INTERVAL_CHECK_STAY_STILL) {
					mStayStill = true;
				}
				if (mCountStayStill * INTERVAL_CHECK_STAY_STILL > 10f) {
					mIsDeadFish = true;
				}
			} else {
				mStayStill = false;
				mIsDeadFish = false;
				mPointStayLast = currentPoint;
				mCountStayStill = 0;
			}
		}
		
		// Every 0.1 s, maps the position to viewport coordinates, where 0 to 1 is the screen.
		// Anything beyond -0.1 or 1.1 counts as out of view and hides the mesh; otherwise the mesh
		// is shown.
		mCountCheckOutView += deltaTime;
		if (mCountCheckOutView > INTEVAL_CHECK_OUTVIEW) {
			mCountCheckOutView = 0;
			if(mGoCamera != null){
				Vector3 screenPos = mCameraScript.WorldToViewportPoint(gameObject.transform.position);
				bool checkIsOutView = false;
				if( screenPos.x < -0.1f || screenPos.x > 1.1f || screenPos.y < -0.1f || screenPos.y > 1.1f ){//make 10% bigger device view.
					checkIsOutView = true;
				}
				mIsOutView = checkIsOutView;
				if(checkIsOutView){
					HideMesh();
				} else{
					ShowMesh();
				}
			}
		}
	}

	public bool IsHasBall (){
		return hasBall;
	}

	/// <summary>
	/// Uses the live controller angle first, then the delayed copy, then the facing: 0 rad for
	/// right and PI for left.
	/// </summary>
	public float GetAngleToCheckPass(){
		float angle = 0;
		if (float.IsNaN (mAngleControllerRad)) {
			angle = mDelayAngleController;
		} else {
			angle = mAngleControllerRad;
		}
		if (float.IsNaN (angle)) {
			if(mFacing == GameDirection.Right){
				angle = 0;
			} else{
				angle = Mathf.PI;
			}
		}
		return angle;
	}

	/// <summary>
	/// Returns the live angle. When no direction is held, it returns NaN if asked for it, or else
	/// the facing angle. Unlike GetAngleToCheckPass, it ignores the delayed copy.
	/// </summary>
	public float GetAngleController(bool allowNaN = false){
		if (float.IsNaN (mAngleControllerRad)) {
			if(allowNaN){
				return float.NaN;
			}
			if(mFacing == GameDirection.Right){
				return 0;
			} else{
				return Mathf.PI;
			}
		}
		return mAngleControllerRad;
	}

	/// <summary>
	/// Clears possession on both the ball, where -1 means no owner, and this player.
	/// </summary>
	public void LostBall(){
		BallScript bs = MatchSceneScript.Instance.mGameStats.GetBallScript ();
		bs.playerPossesed = -1;
		hasBall = false;
	}

	public void SetPassAttenion(){
		mGotPassAttention = true;
		mGoMarkAttention.SetActive (true);
	}

	public void ClearPassAttention(){
		mGotPassAttention = false;
		mGoMarkAttention.SetActive (false);
	}

	public void SetAutoChase(){
		mAutoChase = true;
	}

	public void ClearAutoChase(){
		mAutoChase = false;
	}

	/// <summary>
	/// Repeat calls do nothing. Entering focus drops any previous angle and delayed angle, so an
	/// old direction does not carry over.
	/// </summary>
	public void SetFocus(){
		if (mOnFocus) {
			return;	
		}
		mOnFocus = true;
		mGoMarkFocus.SetActive (true);
		mGoDirection.SetActive (false);
		mAngleControllerRad = float.NaN;
		mDelayAngleController = float.NaN;
	}

	/// <summary>
	/// Also ends auto chase, but leaves the angle values unchanged.
	/// </summary>
	public void ClearFocus(){
		mOnFocus = false;
		mGoMarkFocus.SetActive (false);
		mGoDirection.SetActive (false);
		mAutoChase = false;
	}

	/// <summary>
	/// Stores the new angle, with NaN meaning no direction. It shows the direction arrow rotated to
	/// that angle in degrees, so PI/2 rad shows as 90.
	/// </summary>
	public void UpdateAngleDirection(float deltaTime, float angleRad){
		// send a direction to update logic AI base on angle
		if (float.IsNaN (mAngleControllerRad) && !float.IsNaN (angleRad)) {
			// Going from no direction to a direction sets the counter past the 1 s interval. The
			// next focused Update then copies the new angle into the delayed slot at once.
			mCountDelayUpdateAngleController = 99;
		}
		mAngleControllerRad = angleRad;

		// update guide direction visual
		if (float.IsNaN (angleRad)) {
			mGoDirection.SetActive (false);
		} else {
			mGoDirection.SetActive (true);
			float angleVisual = Mathf.Rad2Deg * angleRad;
			mGoDirection.transform.eulerAngles = new Vector3(0f, 0f, angleVisual);
		}
	}
	
	/// <summary>
	/// Mirrors the rig, guide point and sweat sprite on x, and turns the sweat particle 180 degrees
	/// about z. Without goMesh nothing changes, not even mFacing. A repeat call for the current
	/// facing also returns early.
	/// </summary>
	public void FaceLeft(){
		if (goMesh == null) {
			return;
		}
		if (mFacing == GameDirection.Left) {
			return;
		}
		mFacing = GameDirection.Left;
		Puppet2D_GlobalControl control = goMesh.GetComponent<Puppet2D_GlobalControl> ();
		if (control != null) {
			control.flip = true;
		}
		
		if (goGuidePoint != null) {
			goGuidePoint.transform.localScale = new Vector3(-1, 1, 1);
		}

		if( mGoSweat != null){
			mGoSweat.transform.localScale = new Vector3(-1, 1, 1);
		}
		
		if (mParticleSweat != null) {
			mParticleSweat.transform.localRotation = Quaternion.Euler (-90f, 0f, 180f);
		}
	}
	
	/// <summary>
	/// Undoes FaceLeft's mirroring and its particle turn, under the same early returns.
	/// </summary>
	public void FaceRight(){
		if (goMesh == null) {
			return;
		}
		if (mFacing == GameDirection.Right) {
			return;
		}
		mFacing = GameDirection.Right;
		Puppet2D_GlobalControl control = goMesh.GetComponent<Puppet2D_GlobalControl> ();
		if (control != null) {
			control.flip = false;
		}
		
		if (goGuidePoint != null) {
			goGuidePoint.transform.localScale = new Vector3(1, 1, 1);
		}

		if( mGoSweat != null){
			mGoSweat.transform.localScale = new Vector3(1, 1, 1);
		}
		
		if (mParticleSweat != null) {
			mParticleSweat.transform.localRotation = Quaternion.Euler (-90f, 0f, 0f);
		}
	}

	public void SetSide(GameSide side){
		mSide = side;
	}

	/// <summary>
	/// Adds the offset to each renderer's recorded start order, writing only when the value
	/// differs. For example, a default of 3 with orderLayer 100 gives 103. Before Start has run,
	/// the renderer list is null and the call does nothing.
	/// </summary>
	virtual public void SetLayerOrder(int orderLayer){
		if (lstSpriteRender == null) {
			return;
		}
		int counter = 0;
		foreach (Renderer render in lstSpriteRender) {
			if(render.sortingOrder != orderLayer + lstOrderDefaultValue[counter]){
				render.sortingOrder = orderLayer + lstOrderDefaultValue[counter];
			}
			counter ++;
		}
	}
	
	/// <summary>
	/// Writes the transform only when the destination differs from the cached position, and updates
	/// the cache.
	/// </summary>
	public void SetPlayerPosition(Vector2 destination){
		if ( mCurrentPosition != destination) {
			mTransform.localPosition = destination;
			mCurrentPosition = destination;
		}
	}

	/// <summary>
	/// Before any SetPlayerPosition call, this returns the transform's local position.
	/// </summary>
	public Vector2 GetCurrentPosition(){
		if (mCurrentPosition == Utils.VECTOR2_NULL) {
			return mTransform.localPosition;
		}
		return mCurrentPosition;
	}

	public int GetCurrentAnimation(){
		return mCurrentAnimation;
	}
}
