/*
 * Sets up the sliding-tackle lesson: a team A player at (6.6, 2.3) faces an opponent at (12, 2)
 * who is set to stay still controlling the ball at (10, 2). UpdateTutorial reports success when a
 * team A player holds the ball with SLIDE as its last tackle. It reports failure for any other
 * tackle, or when the team B holder goes below x = -12. Once the ball is marked out of the field,
 * it sets mDone; on success it switches the panel to guide mode for the summary, and on failure it
 * repeats this lesson.
 */
using UnityEngine;


using weldarel;

public class TutorialSlide : BaseTutorial
{
    public Vector2 mLimitPoint = Vector2.zero;

    // Use this for initialization
    public TutorialSlide()
    {
        mLstPlayerDataMate.Add( new PlayerTutorialInfo( 2, 90, 890, 90, 90, new Vector2( 6.6f, 2.3f ), -1 ) );

        PlayerTutorialInfo playerOpp = new PlayerTutorialInfo( 4, 90, 90, 90, 90, new Vector2( 12, 2 ), -1 );
        playerOpp.mAiStyle = AiStyle.STAY_STILL_CONTROLLING_BALL;
        mLstPlayerDataOpponent.Add( playerOpp );

        mBallPosition = new Vector2( 10, 2 );
        mTutorialType = TutorialType.TutorialSlide;

        mLimitPoint = new Vector2( -12f, 0 );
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
            Vector2 playerPos = playerScript.GetCurrentPosition();

            // The check runs on each call while the team A player holds the ball, using that
            // player's most recent tackle style.
            if( playerScript.IsHasBall() )
            {
                if( playerScript.mLastTackleStyle == TackleStyle.SLIDE )
                {
                    MatchSceneScript.Instance.SetOutFieldStopTutorial( true );
                }
                else
                {
                    MatchSceneScript.Instance.SetOutFieldStopTutorial( false );
                }
            }

        }

        GameObject goControlTeamB = teamB.GetMatePlayerControlBall();
        if( goControlTeamB != null )
        {
            PlayerScript playerScript = goControlTeamB.GetComponent<PlayerScript>();
            Vector2 playerPos = playerScript.GetCurrentPosition();

            if( playerPos.x < mLimitPoint.x )
            {
                MatchSceneScript.Instance.SetOutFieldStopTutorial( false );
            }
        }

        if( matchSceneScript.mIsBallOutField )
        {
            mDone = true;

            BallOutFieldStatus outFieldStatus = matchSceneScript.mBallOutFieldStatus;
            GameObject goPanelTut = matchSceneScript.ShowPanelTutorial();
            PanelTutorial panelTut = goPanelTut.GetComponent<PanelTutorial>();

            // Show panel message result
            if( outFieldStatus.mType == BallOutFieldType.SUCCESS_TUTORIAL )
            {
                // Unlike the other lessons, success here opens the summary guide instead of a
                // success message.
                panelTut.SetModeGuide( TutorialType.TutorialSummary );
            }
            else
            {
                panelTut.SetModeMessage( PanelTutorial.GetMsgFail(), PanelTutorial.GetBtnTextFail(), TutorialType.TutorialSlide );
            }
        }
    }
}
