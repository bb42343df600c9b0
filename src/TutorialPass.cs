/*
 * Sets up the passing lesson with two team A players, the ball and one opponent set to stay still.
 * Each UpdateTutorial call reports success when the team A player holding the ball is the second
 * mate, and failure whenever any team B player controls the ball. Once the ball is marked out of
 * the field, it sets mDone and shows the result panel, leading to shooting on success or repeating
 * passing on failure.
 */
using UnityEngine;

using weldarel;

public class TutorialPass : BaseTutorial
{
    private const int PLAYER_MATE_1 = 22;
    /// <summary>
    /// These ids are passed as the last constructor argument, and PLAYER_MATE_2 is the one
    /// UpdateTutorial compares with mPlayerId.
    /// </summary>
    private const int PLAYER_MATE_2 = 23;

	// Use this for initialization
	public TutorialPass()
    {
        mLstPlayerDataMate.Add( new PlayerTutorialInfo( 2, 90, 90, 90, 90, new Vector2( -8, 0 ), PLAYER_MATE_1 ) );
        mLstPlayerDataMate.Add( new PlayerTutorialInfo( 4, 90, 90, 90, 90, new Vector2( 7, 2 ), PLAYER_MATE_2 ) );

        PlayerTutorialInfo playerOppo = new PlayerTutorialInfo( 5, 90, 90, 90, 90, new Vector2( 4, 1 ), -1 );
        // The opponent stands at x = 4, between the ball at x = -4 and the receiver at x = 7.
        playerOppo.mAiStyle = AiStyle.STAY_STILL_ALWAYS;
        mLstPlayerDataOpponent.Add( playerOppo );

        mBallPosition = new Vector2( -4, 0 + 1 );
        mTutorialType = TutorialType.TutorialPass;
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
            if( playerScript.IsHasBall() && playerScript.mPlayerId == PLAYER_MATE_2 )
            {
                MatchSceneScript.Instance.SetOutFieldStopTutorial( true );
                Debug.Log( "------------ Success " );
            }
        }

        GameObject goControlTeamB = teamB.GetMatePlayerControlBall();
        // This check runs after the team A one, so in a frame where both hold, the failure call
        // comes last.
        if( goControlTeamB != null )
        {
            MatchSceneScript.Instance.SetOutFieldStopTutorial( false );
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
                panelTut.SetModeMessage( PanelTutorial.GetMsgSuccess(), PanelTutorial.GetBtnTextSuccess(), TutorialType.TutorialShoot );
            }
            else
            {
                panelTut.SetModeMessage( PanelTutorial.GetMsgFail(), PanelTutorial.GetBtnTextFail(), TutorialType.TutorialPass );
            }
        }
    }
}
