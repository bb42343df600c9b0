/*
 * Registers three tutorial panel prefabs built from blank art and adds TutorialWatch, which polls
 * the scene each frame. It logs a newly opened summary panel. In tutorial mode it also logs the
 * hand's and coach's animator states when the hand's changes, and, one frame after aiTeamA is
 * replaced, the drill type with every player's position and the ball shadow's.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host.Scenes
{
	/// <summary>The tutorial's prefabs: the hint panel with the coach and the pointing hand, the summary, the pause menu of the drills.</summary>
	public partial class MatchSceneBuilder
	{
		partial void RegisterTutorialPrefabs()
		{
			Resources.Register("Prefabs/MatchScene/PanelTutorial", PanelTutorial);
			Resources.Register("Prefabs/MatchScene/PanelTutSummary", PanelTutSummary);
			Resources.Register("Prefabs/MatchScene/PanelListTutorial", PanelListTutorial);
		}

		partial void BuildTutorial(GameObject scripts)
		{
			scripts.AddComponent<TutorialWatch>();
		}

		static GameObject PanelTutorial()
		{
			GameObject go = UI("PanelTutorial");
			Img("Background", go.transform, "bg_tutorial", 0, -200);
			PanelTutorial p = go.AddComponent<PanelTutorial>();
			// The coach sprite is stored in mGoCave and gets an Animator and GirlTutorial.
			p.mGoCave = Img("Coach", go.transform, "girl_tutorial", -480, -180).gameObject;
			p.mGoCave.AddComponent<Animator>();
			p.mGoCave.AddComponent<GirlTutorial>();
			p.mGoTxtContent = Txt("TxtContent", go.transform, "", 0, -180).gameObject;
			p.mGoTxtContent.AddComponent<TextTyping>();
			p.mGoTxtButton = Txt("Text", Btn("ButtonStart", go.transform, p, "ButtonStartClick", null, 420, -280).transform).gameObject;
			p.mGoHand = Sprite("Hand", go.transform);
			p.mGoHand.AddComponent<Animator>();
			p.mGoHand.AddComponent<HandTutorial>();
			// The hand starts hidden. It is a sibling of Coach, which TutorialWatch relies on when
			// it looks up parent/Coach.
			p.mGoHand.SetActive(false);
			return go;
		}

		static GameObject PanelTutSummary()
		{
			GameObject go = UI("PanelTutSummary");
			Img("ImgAreaGuide", go.transform, "tut_area_guide");
			PanelTutSummary p = go.AddComponent<PanelTutSummary>();
			Txt("Text", Btn("ButtonHome", go.transform, p, "ButtonHome", null, 0, -300).transform, "Home");
			return go;
		}

		static GameObject PanelListTutorial()
		{
			GameObject go = UI("PanelListTutorial");
			Img("Background", go.transform, "bg_pause");
			PanelPauseTutorial p = go.AddComponent<PanelPauseTutorial>();
			string[,] buttons = { { "Dribble", "BtnTutDribble" }, { "Pass", "BtnTutPass" }, { "Shoot", "BtnTutShoot" }, { "Slide", "BtnTutSlide" },
				{ "Push", "BtnTutPush" }, { "Summary", "BtnTutSummary" }, { "Continue", "BtnContinueClick" }, { "Back", "BtnBackClick" } };
			// Buttons stack downward 70 units apart, from Dribble at y 250 to Back at 250 - 7 * 70
			// = -240. Each label is also the button name suffix.
			for (int i = 0; i < buttons.GetLength(0); i++)
				Txt("Text", Btn("Button" + buttons[i, 0], go.transform, p, buttons[i, 1], null, 0, 250 - i * 70).transform, buttons[i, 0]);
			return go;
		}
	}

	/// <summary>Prints the summary panel when it opens and, in tutorial mode, the hand's gesture and each drill as it loads
	/// (its players and the ball).</summary>
	public class TutorialWatch : MonoBehaviour
	{
		TeamAI mTeam;
		bool mNewTeam;
		string mHand;
		PanelTutSummary mSummary;

		void Update()
		{
			MatchSceneScript m = MatchSceneScript.Instance;
			PanelTutSummary summary = FindObjectOfType<PanelTutSummary>();
			// Logs once per panel instance, reading the label under ButtonHome/Text as
			// PanelTutSummary builds it.
			if (summary != null && summary != mSummary) UnityEngine.Debug.Log("Summary panel open, its button: " + summary.transform.Find("ButtonHome/Text").GetComponent<Text>().text);
			mSummary = summary;
			// The summary check runs in every game mode; everything below it runs only in tutorial
			// mode.
			if (m.mGameMode != GameMode.MODE_TUTORIAL) return;
			HandTutorial hand = FindObjectOfType<HandTutorial>();
			string h = hand == null ? null : hand.GetComponent<Animator>().CurrentState;
			if (h != mHand && hand != null) UnityEngine.Debug.Log("Hand shows " + h + ", coach " + hand.transform.parent.Find("Coach").GetComponent<Animator>().CurrentState);
			mHand = h;
			if (m.aiTeamA == null || m.mGameStats == null) return;
			// The drill is logged on the frame after the team change, so that players left from
			// the previous drill are gone.
			if (mNewTeam)	// a frame later, when the last drill's players are gone
			{
				mNewTeam = false;
				// Reads the private mTutorial field of MatchSceneScript by reflection; a null
				// value prints an empty drill type.
				var tut = typeof(MatchSceneScript).GetField("mTutorial", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(m) as BaseTutorial;
				UnityEngine.Debug.Log("Drill " + tut?.mTutorialType + ": " + string.Join(", ", System.Linq.Enumerable.Select(FindObjectsOfType<PlayerScript>(), ps => P(ps.gameObject) + " side " + ps.mSide))
					+ "; ball " + P(m.mGameStats.GetBallScript().goBallShadow));
			}
			// A new aiTeamA reference marks a new drill. The first team seen counts as one too.
			if (m.aiTeamA != mTeam) { mTeam = m.aiTeamA; mNewTeam = true; }
		}

		static string P(GameObject go) { Vector2 v = go.transform.localPosition; return go.name + " (" + v.x.ToString("F1") + ", " + v.y.ToString("F1") + ")"; }
	}
}
