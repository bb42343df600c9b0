/*
 * Sets up the shooting lesson with one team A player near the ball at (19, 3.2). UpdateTutorial
 * reports failure if the team A player in control moves past x = 26. After the ball is marked out
 * of the field, it waits more than 1.5 s of accumulated deltaTime before ShowTutResult runs, and
 * runs it once. A GOAL_CHEERING status counts as success and leads to the slide lesson; any other
 * status repeats shooting.
 */
using UnityEngine;


using weldarel;

public class TutorialShoot : BaseTutorial
{
    private bool mShowResult = false;
    private float mCountTimeShowResult = 0;

    public Vector2 mLimitPoint = Vector2.zero;

    // Use this for initialization
    public TutorialShoot()
    {
        mLstPlayerDataMate.Add( new PlayerTutorialInfo( 2, 990, 90, 90, 90, new Vector2( 16f, 3.2f ), -1 ) );

        mBallPosition = new Vector2( 19, 3.2f );
        mTutorialType = TutorialType.TutorialShoot;

        mLimitPoint = new Vector2( 26f, 0 );
    }

    public override void UpdateTutorial( float deltaTime )
    {
        MatchSceneScript matchSceneScript = MatchSceneScript.Instance;

        TeamAI teamA = matchSceneScript.aiTeamA;
        TeamAI teamB = matchSceneScript.aiTeamB;

        GameObject goControlTeamA = teamA.GetMatePlayerControlBall();
        if( goControlTeamA != null )
        {
            PlayerScript playerScript = goControlTeamA.GetComponent<PlayerScript>();
            if( playerScript.GetCurrentPosition().x > mLimitPoint.x )
            {
                MatchSceneScript.Instance.SetOutFieldStopTutorial( false );
            }
        }

        // mShowResult stops both the timer and the panel after the first showing, even while the
        // ball stays out.
        if( matchSceneScript.mIsBallOutField && !mShowResult )
        {
            mCountTimeShowResult += ( deltaTime );
            // At 60 frames per second, with deltaTime about 0.0167, this takes about 90 frames.
            if( mCountTimeShowResult > 1.5f )
            {
                mShowResult = true;
                ShowTutResult();
            }
            
        }
    }

    public void ShowTutResult()
    {
        MatchSceneScript matchSceneScript = MatchSceneScript.Instance;
        mDone = true;

        BallOutFieldStatus outFieldStatus = matchSceneScript.mBallOutFieldStatus;
        GameObject goPanelTut = matchSceneScript.ShowPanelTutorial();
        PanelTutorial panelTut = goPanelTut.GetComponent<PanelTutorial>();

        // Show panel message result
        if( outFieldStatus.mType == BallOutFieldType.GOAL_CHEERING )
        {
            panelTut.SetModeMessage( PanelTutorial.GetMsgSuccess(), PanelTutorial.GetBtnTextSuccess(), TutorialType.TutorialSlide );
        }
        else
        {
            panelTut.SetModeMessage( PanelTutorial.GetMsgFail(), PanelTutorial.GetBtnTextFail(), TutorialType.TutorialShoot );
        }
    }
}
