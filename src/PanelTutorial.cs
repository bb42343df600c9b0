/*
 * Drives a tutorial dialog in two modes. In message mode, the button either loads the home scene
 * after the last step or resets the match and switches to guide mode for the stored type. In guide
 * mode, the button loads that tutorial into MatchSceneScript and destroys the panel. While text
 * types out, Update switches the cave object's girl between talking and idle. When the panel is
 * destroyed, it destroys the cave and passes the hand to GameController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelTutorial : MonoBehaviour {


	TutorialType mTutorialType;
	/// <summary>
	/// Chooses which branch ButtonStartClick takes: set to true in guide mode and false in message
	/// mode.
	/// </summary>
	bool mLoadTutRightAway;

	public GameObject mGoTxtButton;
	public GameObject mGoTxtContent;

	public GameObject mGoCave;

	//hand check
	public GameObject mGoHand;

	TextTyping mTextTypingScript = null;

	// Use this for initialization
	void Start () {		
		// The SetMode methods below also fetch TextTyping when it is still null, so they work even
		// if called before Start has run.
		if (mGoTxtContent != null) {
			mTextTypingScript = mGoTxtContent.GetComponent<TextTyping> ();
			mGoTxtContent.GetComponent<Text>().text = string.Empty;
		}

	}


	void Update()
	{		
		if (mTextTypingScript == null)
			return;
		if(mGoCave != null)
		{
			GirlTutorial girlScript = mGoCave.GetComponent<GirlTutorial> ();

			// Idle once typing is done, and talking once typing has started while the girl is
			// idle; each animation is set only on a state change.
			if (mTextTypingScript.mDone)
			{
				if (!girlScript.isIdle)
					girlScript.SetAniIdle ();
			}
			else if(mTextTypingScript.mStart && girlScript.isIdle)
			{
				girlScript.SetAniTalking();
			}
		}

	}


	public void SetModeMessage(string textMsg , string textButton , TutorialType nextTut)
	{
		
		mTutorialType = nextTut;



		if (mTextTypingScript != null) {
			mTextTypingScript.SetText (textMsg);
		} else {
			mTextTypingScript = mGoTxtContent.GetComponent<TextTyping> ();
			mTextTypingScript.SetText (textMsg);
		}

		if (mGoTxtButton != null) {
			mGoTxtButton.GetComponent<Text> ().text = textButton;
		}

		mLoadTutRightAway = false;



		//hide hand animaiton
		if(mGoHand!=null)
		{
			mGoHand.SetActive(false);
		}



	}

	public void SetModeGuide(TutorialType tutType)
	{
		mTutorialType = tutType;

		if (mTextTypingScript != null) {
			mTextTypingScript.SetText (GetGuideForTut (tutType));
		} else {
			mTextTypingScript = mGoTxtContent.GetComponent<TextTyping> ();
			mTextTypingScript.SetText (GetGuideForTut (tutType));
		}

		if (mGoTxtButton != null) {
			if(tutType==TutorialType.TutorialSummary)
				mGoTxtButton.GetComponent<Text>().text = "Done";
			else
			   mGoTxtButton.GetComponent<Text> ().text = GetBtnTextStart ();
		}
			

		mLoadTutRightAway = true;

		//check ball to be true
		if(MatchSceneScript.Instance.mGameStats!=null)
		{
			// Clears the ball's goal state so the new tutorial begins fresh.
			BallScript ballScript = MatchSceneScript.Instance.mGameStats.GetBallScript ();
			if (ballScript != null)
			{
				ballScript.ResetGetGoal();
			}
		}




		// The hand appears one second after the guide text is set.
		StartCoroutine (DelaySetHandAnimation (1f, tutType));

	}


	public void ShowPanelAreaGuide()
	{
		
		GameObject goCanvas = GameObject.Find("Canvas");
		
		Object pfMenu = Resources.Load("Prefabs/MatchScene/PanelTutSummary", typeof(GameObject));

		GameObject goAreaGuide = Instantiate (pfMenu, Vector3.zero, Quaternion.identity) as GameObject;

		goAreaGuide.transform.SetParent(goCanvas.transform,false);
		
	}

	public IEnumerator DelaySetHandAnimation( float delay , TutorialType tut)
	{
		yield return new WaitForSeconds (delay) ;

		bool needHand = true;
		// Shoulder push and summary show no hand.
		if (tut == TutorialType.TutorialShoulderPush || tut == TutorialType.TutorialSummary) {
			needHand = false;		
		}

		if (mGoHand != null && needHand) {
			
			mGoHand.SetActive (true);

			GameObject goCamera = GameObject.Find ("Main Camera");

			Vector2 posCmr = goCamera.transform.localPosition;

			Vector2 vpSize = Utils.GetViewPortSize(goCamera);

			HandTutorial handScript = mGoHand.GetComponent<HandTutorial> ();

			float xHand = 0;
			float yHand = 0;

			// The offset from the camera is a share of half the viewport. Example: a 24 × 16
			// viewport gives y = 3.2, x = -8.4 for dribble and x = 6 for pass, shoot and slide;
			// any other type keeps x at 0 and gets no animation.
			yHand = (vpSize.y / 2f) *  0.4f;

			if (tut == TutorialType.TutorialDribble)
				xHand = -(vpSize.x/2f) * 0.7f;
			else if (tut == TutorialType.TutorialPass)
				xHand = (vpSize.x/2f) * 0.5f;
			else if (tut == TutorialType.TutorialShoot || 
					tut == TutorialType.TutorialSlide)
				xHand = (vpSize.x/2f) * 0.5f;

			Vector2 vOffset = new Vector2(xHand,yHand);
            handScript.SetMaster(goCamera, vOffset);

			if (tut == TutorialType.TutorialDribble) {
				mGoHand.GetComponent<HandTutorial> ().SetAniMoving ();
			} else if (tut == TutorialType.TutorialPass) {
				mGoHand.GetComponent<HandTutorial>().SetAniClick();
			}
			else if (tut == TutorialType.TutorialShoot) {
				mGoHand.GetComponent<HandTutorial>().SetAniSwipe();
			}

			else if (tut == TutorialType.TutorialSlide) {
				mGoHand.GetComponent<HandTutorial>().SetAniSwipe();
			}


		}
	}

	/// <summary>
	/// Clears the ball-out-of-field flag first. Summary opens the guide panel instead of loading a
	/// tutorial, and Done or an unknown type only logs.
	/// </summary>
	public void LoadData(TutorialType tut)
	{

		MatchSceneScript ms = MatchSceneScript.Instance;

		ms.mIsBallOutField = false;

		if(tut==TutorialType.TutorialDribble)
		{	
			ms.LoadTutorial(new TutorialDribble());

		}
		else if(tut==TutorialType.TutorialPass)
		{


			ms.LoadTutorial(new TutorialPass());

			

		}else if(tut==TutorialType.TutorialShoot)
		{
			
			ms.LoadTutorial(new TutorialShoot());

		}else if(tut==TutorialType.TutorialSlide)
		{
			ms.LoadTutorial(new TutorialSlide());
		}
		else if(tut==TutorialType.TutorialShoulderPush)
		{
			ms.LoadTutorial(new TutorialShoulderPush());
		}
		else if (tut == TutorialType.TutorialSummary)
		{
			ShowPanelAreaGuide();

		}
		else if(tut==TutorialType.TutorialDone)
		{
			Debug.Log("------- DONE TUTORIAL");
		}else
		{
			Debug.Log("----------- INVALID TUTORIAL TYPE : " + tut);
		}





	}


	public void OnDestroy()
	{
		//destroy girl tutorial

		if(mGoCave != null)
		{
			Destroy (mGoCave);
		}


		// The hand is not destroyed here; it is passed to the GameController at this path.
		GameObject goGameController = GameObject.Find ("Canvas/GameController");
		if (goGameController != null) {
			GameController gc = goGameController.GetComponent<GameController> ();

			if (mGoHand != null) {
				gc.SetGoDestroyWhenControllerTouch (mGoHand);
			}
		}
	}

	public void ButtonStartClick()
	{
		// Guide mode loads the tutorial and destroys this panel, which triggers OnDestroy.
		if (mLoadTutRightAway) {
			LoadData (mTutorialType);

			Destroy (this.gameObject);

		} else {

			if (mTutorialType == TutorialType.TutorialDone) {
				Application.LoadLevel ("HomeScene");
			}else
			{
				MatchSceneScript.Instance.ResetMatchParams ();
				SetModeGuide (mTutorialType);	
			}
			
		}
	}




	public static string GetBtnTextFail()
	{
		return "Retry";
	}

	public static string GetBtnTextSuccess()
	{
		return "Next";
	}

	public static string GetBtnTextEnd()
	{
		return "End";
	}

	public static string GetBtnTextStart()
	{
		return "Start";
	}

	public static string GetMsgFail()
	{
		return "No! No! No. That's not the way to do it";
	}

	public static string GetMsgSuccess()
	{
		return "Awesome. Let's continue";

	}

	public static string GetMsgEnd()
	{
		return "Congratulations! You have completed training course";
	}

	public static string GetMsgStart()
	{
		return "Welcome to Kungfu Feet. I will show you how to play";
	}

	/// <summary>
	/// TutorialDone and any type without an entry get the fallback text.
	/// </summary>
	public string GetGuideForTut(TutorialType tut)
	{
		if(tut==TutorialType.TutorialDribble)
		{
			return "Drag your finger on left side to move";	
		}
		else
		if(tut==TutorialType.TutorialPass)
		{
			return "Tap for pass. Hold for long pass";
		}
		else
		if(tut==TutorialType.TutorialShoot)
		{
			return "Swipe on right side to shoot";
		}
		else
		if(tut==TutorialType.TutorialShoulderPush)
		{
			return "Move player close to opponent's player controlling ball. Player will make shoulder push";
		}
		else
		if(tut==TutorialType.TutorialSlide)
		{
			return "Swipe on right side to slide";
		}
		else
		if(tut==TutorialType.TutorialSummary)
		{
			return "Congratulations! You have completed traning course";
		}



		return "Some guides here";
	}
}
