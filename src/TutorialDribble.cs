/*
 * Sets up the dribbling lesson with one team A player, the ball and a single checkpoint. Each
 * UpdateTutorial call reports success to the match scene once the team A player holding the ball
 * is within 0.5 of the checkpoint. When the ball is marked out of the field, it sets mDone and
 * shows the result panel, pointing to the pass lesson on success or back to dribbling on failure.
 */
using UnityEngine;

using weldarel;

public class TutorialDribble : BaseTutorial
{
    public Vector2 mCheckPoint = Vector2.zero;

	// Use this for initialization
	public TutorialDribble()
    {
        mLstPlayerDataMate.Add( new PlayerTutorialInfo( 2, 90, 90, 90, 90, new Vector2( -8, 0 ), -1 ) );

        mBallPosition = new Vector2( -4, 0 + 1 );
        mTutorialType = TutorialType.TutorialDribble;

        // The checkpoint is kept in its own field for the distance test and is also added to the
        // shared list.
        mCheckPoint = new Vector2( 4, 0 + 2 );
        mLstCheckPoint.Add( mCheckPoint );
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
            // For example, a player at (3.7, 2) is 0.3 from (4, 2), which is close enough to
            // count.
            float dis = Vector2.Distance( playerPos, mCheckPoint );
            if( playerScript.IsHasBall() && dis < 0.5f )
            {
                MatchSceneScript.Instance.SetOutFieldStopTutorial( true );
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
                panelTut.SetModeMessage( PanelTutorial.GetMsgSuccess(), PanelTutorial.GetBtnTextSuccess(), TutorialType.TutorialPass );
            }
            else
            {
                panelTut.SetModeMessage( PanelTutorial.GetMsgFail(), PanelTutorial.GetBtnTextFail(), TutorialType.TutorialDribble );
            }
        } 
    }
}
