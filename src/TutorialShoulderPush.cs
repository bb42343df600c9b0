/*
 * Sets up the shoulder-push lesson: a team A player at (-2, 2) faces an opponent at (12, 2) who is
 * set to stay still controlling the ball at (10, 2). UpdateTutorial reports success when a team A
 * player holds the ball with PUSH_SHOULDER as its last tackle. It reports failure when a team A
 * player holds it after another tackle, or when the team B holder goes below x = -12. Once the
 * ball is out, it sets mDone and shows the result panel, leading to the slide lesson on success or
 * repeating this one on failure.
 */
using UnityEngine;


using weldarel;

public class TutorialShoulderPush : BaseTutorial
{
    public Vector2 mLimitPoint = Vector2.zero;

    // Use this for initialization
    public TutorialShoulderPush()
    {
        mLstPlayerDataMate.Add( new PlayerTutorialInfo( 2, 90, 890, 90, 90, new Vector2( -2, 2 ), -1 ) );

        PlayerTutorialInfo playerOpp = new PlayerTutorialInfo( 8, 1, 1, 1, 1, new Vector2( 12, 2 ), -1 );
        playerOpp.mAiStyle = AiStyle.STAY_STILL_CONTROLLING_BALL;
        mLstPlayerDataOpponent.Add( playerOpp );

        mBallPosition = new Vector2( 10, 2 );
        mTutorialType = TutorialType.TutorialShoulderPush;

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

            if( playerScript.IsHasBall() )
            {
                // Winning the ball any other way, such as with a slide, counts as a failure here.
                if( playerScript.mLastTackleStyle == TackleStyle.PUSH_SHOULDER )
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

            // For example, a team B holder at x = -12.5 is below -12 and triggers the failure
            // report.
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
                panelTut.SetModeMessage( PanelTutorial.GetMsgSuccess(), PanelTutorial.GetBtnTextSuccess(), TutorialType.TutorialSlide );
            }
            else
            {
                panelTut.SetModeMessage( PanelTutorial.GetMsgFail(), PanelTutorial.GetBtnTextFail(), TutorialType.TutorialShoulderPush );
            }
        }
    }
}
