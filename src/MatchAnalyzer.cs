/*
 * Analyses one team's players for the AI, one player per call, and caches a PlayerMatchInfo per
 * player. MatchAnalyzer takes each call's player from the side's list in GameStats in turn. For
 * that player it sorts opponents and teammates into ahead/behind, close/far and lateral-reach
 * lists, and records distances to the field borders, the opponent goal and the ball holder.
 * PlayerMatchInfo holds these results and scores or searches them to choose a target, a
 * through-ball score or a through-ball landing point. Every threshold comes from the field width
 * given to the constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MatchAnalyzer
{
    float DISTANCE_Y_CAN_INTERFERE = 1f;
    float DISTANCE_CLOSE = 1f;
    float DISTANCE_FAR = 1f;

    GameSide mSide;

    public List<PlayerMatchInfo> mLstMateInfo = new List<PlayerMatchInfo>();

    bool mSetUpList = false;
    List<GameObject> mLstGoMate;
    int mIdxAnalyze = 0;

    /// <summary>
    /// All three thresholds scale with field width. For example, a width of 20 gives 5 for lateral
    /// reach, 3.5 for close and 4.55 for far, so far is always 1.3 times close.
    /// </summary>
    public MatchAnalyzer(GameSide side, Waypoints wp)
    {
        mSide = side;

        float fWidth = wp.mFieldWidth;

        DISTANCE_Y_CAN_INTERFERE = fWidth / 4f;
        DISTANCE_CLOSE = DISTANCE_Y_CAN_INTERFERE * 0.7f;
        DISTANCE_FAR = DISTANCE_CLOSE * 1.3f;

        if( DISTANCE_Y_CAN_INTERFERE < DISTANCE_CLOSE )
        {
            Debug.Log("----- ERRROOR in analyzing match's params");
        }

    }

    /// <summary>
    /// Empties the cache and makes the next AnalyzeMatch fetch the player list again and start over
    /// at index 0.
    /// </summary>
    public void ClearPlayerMatchInfo()
    {
        mSetUpList = false;
        mLstMateInfo.Clear();
    }

    /// <summary>
    /// Keeps a reference to the side's player list in GameStats and resets the round-robin index.
    /// It runs once, until ClearPlayerMatchInfo is called.
    /// </summary>
    void SetUpList()
    {
        mSetUpList = true;
        mIdxAnalyze = 0;
        GameStats gs = MatchSceneScript.Instance.mGameStats;

        if (mSide == GameSide.A)
        {
            mLstGoMate = gs.mLstGoPlayerSideA;
        }
        else
        {
            mLstGoMate = gs.mLstGoPlayerSideB;
        }
    }

    /// <summary>
    /// Analyses one player per call and moves the index along, so with five players, five calls
    /// cover the team before index 4 wraps back to 0. An existing entry is matched by player id and
    /// reused, so each player keeps one PlayerMatchInfo. Reset clears the entry before it is filled
    /// again.
    /// </summary>
    public void AnalyzeMatch()
    {
        if (mSetUpList == false)
        {
            SetUpList();
        }

        // Returns without doing anything when the side has no players yet.
        if(mLstGoMate == null || mLstGoMate.Count == 0)
        {
            return;
        }
        GameObject goMate = mLstGoMate[mIdxAnalyze];
        mIdxAnalyze++;
        if( mIdxAnalyze > mLstGoMate.Count - 1)
        {
            mIdxAnalyze = 0;
        }

        PlayerScript ps = goMate.GetComponent<PlayerScript>();
        PlayerMatchInfo pmi = null;
        foreach (PlayerMatchInfo pmiLoop in mLstMateInfo)
        {
            GameObject goCheck = pmiLoop.goPlayer;
            PlayerScript psCheck = goCheck.GetComponent<PlayerScript>();

            if (psCheck.mPlayerId == ps.mPlayerId)
            {
                pmi = pmiLoop;
                break;
            }
        }
        if( pmi == null )
        {
            pmi = new PlayerMatchInfo();
            mLstMateInfo.Add(pmi);
        }
        pmi.Reset();

        AnalazyPlayer2(goMate, pmi);
    }

    /// <summary>
    /// Fills pmi by comparing the checked player's position with every other player on the field.
    /// "Ahead" depends on side: for side A it means an equal or larger x, and for side B an equal
    /// or smaller x.
    /// </summary>
    void AnalazyPlayer2(GameObject goMateCheck, PlayerMatchInfo pmi)
    {
        GameStats gs = MatchSceneScript.Instance.mGameStats;
        List<PlayerWrapper> lstMate;
        List<PlayerWrapper> lstOpponent;
        if (mSide == GameSide.A)
        {
            lstMate = gs.mLstWrapperPlayerA;
            lstOpponent = gs.mLstWrapperPlayerB;
        }
        else
        {
            lstMate = gs.mLstWrapperPlayerB;
            lstOpponent = gs.mLstWrapperPlayerA;
        }

        // If more than one mate reports holding the ball, the last one in the list wins. The
        // checked player can be the holder, which gives a distance of 0.
        PlayerScript psHasBall = null;
        foreach (PlayerWrapper pw in lstMate)
        {
            PlayerScript ps = pw.mPs;
            if( ps.IsHasBall() )
            {
                psHasBall = ps;
            }
        }

        Waypoints wp = gs.mWayPoint;
        Vector2 posGoalOpponent = Vector2.zero; 
        if( mSide == GameSide.A )
        {
            posGoalOpponent = wp.pointMidGoalB;
        }
        else
        {
            posGoalOpponent = wp.pointMidGoalA;
        }

        PlayerScript psMateCheck = goMateCheck.GetComponent<PlayerScript>();

        Vector2 posMateCheck = psMateCheck.GetCurrentPosition();

        float distToTopBorder = wp.pointFieldTopLeft.y - posMateCheck.y;
        float distToBottomBorder = posMateCheck.y - wp.pointFieldBottomLeft.y;
        // The goal distance is signed and only along x, so its sign follows the side's attacking
        // direction.
        float distToMidOpponentGoal = posGoalOpponent.x - posMateCheck.x;

        // Stays at 1000 when no mate holds the ball, which marks the value as "no holder".
        float distToPlayerPossesdBall = 1000f;
        if (psHasBall != null)
        {
            distToPlayerPossesdBall = Vector2.Distance(posMateCheck, psHasBall.GetCurrentPosition());
        }

        foreach (PlayerWrapper pw in lstOpponent)
        {
            PlayerScript ps = pw.mPs;
            FieldPlayerAI pai = pw.mAi;

            // An opponent that is using an ability is left out of every list.
            if(pai.mOnPerformAbility)
            {
                continue;
            }

            Vector2 posOpponent = ps.GetCurrentPosition();

            bool opponentIsAHead = false;
            if (mSide == GameSide.A)
            {
                opponentIsAHead = posOpponent.x >= posMateCheck.x;
            }
            else
            {
                opponentIsAHead = posOpponent.x <= posMateCheck.x;
            }

            float dist = Vector2.Distance(posMateCheck, posOpponent);

            // An opponent behind is recorded only when it is within DISTANCE_CLOSE. It is never
            // added to the ahead lists.
            if ( opponentIsAHead == false )
            {
                if( dist < DISTANCE_CLOSE )
                {
                    pmi.lstOpponentCloseBehind.Add( pw.mGoPlayer );
                }
                continue;
            }
            else
            {
                pmi.lstOpponentAllAHead.Add(pw.mGoPlayer);

                // Tackle reach checks only the lateral y gap, so an opponent far ahead in x still
                // counts if it is in a nearby lane.
                if( Mathf.Abs( posOpponent.y - posMateCheck.y ) < DISTANCE_Y_CAN_INTERFERE )
                {
                    pmi.lstOpponentCanTackleAHead.Add( pw.mGoPlayer );
                }

                if( dist < DISTANCE_CLOSE )
                {
                    pmi.lstOpponentCloseAHead.Add( pw.mGoPlayer );
                }

                // Far is larger than close, so every close opponent ahead is also in the far list.
                if( dist < DISTANCE_FAR )
                {
                    pmi.lstOpponentFarAHead.Add( pw.mGoPlayer );
                }
            }
        }

        foreach (PlayerWrapper pw in lstMate)
        {
            PlayerScript ps = pw.mPs;

            Vector2 posMate = ps.GetCurrentPosition();

            if( ps.mPlayerId == psMateCheck.mPlayerId )
            {
                continue;
            }

            bool bAHead = false;
            if (mSide == GameSide.A)
            {
                bAHead = posMate.x >= posMateCheck.x;
            }
            else
            {
                bAHead = posMate.x <= posMateCheck.x;
            }

            if (bAHead == false)
            {
                pmi.lstMateBehind.Add(pw.mGoPlayer);
            }
            else
            {
                pmi.lstMateAllAHead.Add(pw.mGoPlayer);

                // A mate ahead whose y is within lateral reach is counted as able to join the
                // attack quickly.
                if (Mathf.Abs(posMate.y - posMateCheck.y) < DISTANCE_Y_CAN_INTERFERE)
                {
                    pmi.lstMateCanQuickJoinAttack.Add(pw.mGoPlayer);
                }
            }
        }

        pmi.distToTopBorder = distToTopBorder;
        pmi.distToBottomBorder = distToBottomBorder;
        pmi.distToOpponentGoal = distToMidOpponentGoal;
        pmi.distToPlayerPossesdBall = distToPlayerPossesdBall;
        // goPlayer is set last. Reset nulls it, and the id lookups in AnalyzeMatch and
        // GetPlayerMatchInfo read it from every entry.
        pmi.goPlayer = goMateCheck;
    }


    /// <summary>
    /// Returns null when that player has not been analysed since the last clear.
    /// </summary>
    public PlayerMatchInfo GetPlayerMatchInfo(int playerId)
    {
        foreach (PlayerMatchInfo pmi in mLstMateInfo)
        {
            GameObject goCheck = pmi.goPlayer;
            PlayerScript psCheck = goCheck.GetComponent<PlayerScript>();

            if (psCheck.mPlayerId == playerId)
            {
                return pmi;
            }
        }

        return null;
    }
}

public class PlayerMatchInfo
{
    public float distToOpponentGoal;
    public float distToPlayerPossesdBall;
    public float distToTopBorder;
    public float distToBottomBorder;

    public GameObject goPlayer;

    public float mScored = 0f;

    public List<GameObject> lstOpponentCloseAHead = new List<GameObject>();
    public List<GameObject> lstOpponentFarAHead = new List<GameObject>();
    public List<GameObject> lstOpponentCloseBehind = new List<GameObject>();
    public List<GameObject> lstOpponentCanTackleAHead = new List<GameObject>();
    public List<GameObject> lstOpponentAllAHead = new List<GameObject>();
    public List<GameObject> lstMateAllAHead = new List<GameObject>();
    public List<GameObject> lstMateBehind = new List<GameObject>();
    public List<GameObject> lstMateCanQuickJoinAttack = new List<GameObject>();

    public void Reset()
    {
        mScored = 0f;

        distToTopBorder = 0f;
        distToBottomBorder = 0f;
        distToOpponentGoal = 0f;
        distToPlayerPossesdBall = 0f;

        lstOpponentCloseAHead.Clear();
        lstOpponentFarAHead.Clear();
        lstOpponentCloseBehind.Clear();
        lstOpponentCanTackleAHead.Clear();
        lstOpponentAllAHead.Clear();
        lstMateAllAHead.Clear();
        lstMateBehind.Clear();
        lstMateCanQuickJoinAttack.Clear();

        goPlayer = null;
    }

    /// <summary>
    /// Searches every player on the other side, whether or not they are ahead or using an ability.
    /// It returns null if none is closer than 999.
    /// </summary>
    public GameObject GetClosestOpponent()
    {
        List<GameObject> lstOpponent = null;
        PlayerScript psMate = goPlayer.GetComponent<PlayerScript>();

        if (psMate.mSide == GameSide.A)
        {
            lstOpponent = MatchSceneScript.Instance.mGameStats.mLstGoPlayerSideB;
        }
        else
        {
            lstOpponent = MatchSceneScript.Instance.mGameStats.mLstGoPlayerSideA;
        }

        float distMin = 999f;
        GameObject goResult = null;
        foreach (GameObject go in lstOpponent)
        {
            PlayerScript psOpponent = go.GetComponent<PlayerScript>();

            float dist = Vector2.Distance(psOpponent.GetCurrentPosition(), psMate.GetCurrentPosition());
            if (dist < distMin)
            {
                goResult = go;
                distMin = dist;
            }
        }

        return goResult;
    }

    /// <summary>
    /// Searches only lstOpponentFarAHead, so it returns null when no opponent ahead is within
    /// DISTANCE_FAR.
    /// </summary>
    public GameObject GetClosestOpponentAHead()
    {
        PlayerScript psMate = goPlayer.GetComponent<PlayerScript>();

        float distMin = 999f;
        GameObject goResult = null;
        foreach (GameObject go in lstOpponentFarAHead)
        {
            PlayerScript psOpponent = go.GetComponent<PlayerScript>();

            float dist = Vector2.Distance(psOpponent.GetCurrentPosition(), psMate.GetCurrentPosition());
            if (dist < distMin)
            {
                goResult = go;
                distMin = dist;
            }
        }

        return goResult;

    }

    /// <summary>
    /// Starts at 10 and takes 2 off for two or more close opponents ahead, or 1 for exactly one. It
    /// takes 1 more if any opponent can tackle, so the result ranges from 7 to 10.
    /// </summary>
    public float CalculateScoreForThroughBall()
    {
        float fResult = 10f;

        if (lstOpponentCloseAHead.Count > 1)
        {
            fResult -= 2.0f;
        }
        else if (lstOpponentCloseAHead.Count == 1)
        {
            fResult -= 1.0f;
        }

        if (lstOpponentCanTackleAHead.Count > 0)
        {
            fResult -= 1.0f;
        }

        return fResult;
    }
    /// <summary>
    /// Refuses outright when any opponent is close ahead. Otherwise it looks for a landing point on
    /// the mate's own y row. It starts halfway to the opponent goal and steps back toward the mate,
    /// returning the first point that no opponent ahead can reach sooner.
    /// </summary>
    public ThroughBallInfo FindBestThroughBallSolution( Vector2 posPlayerPass )
    {
        if( lstOpponentCloseAHead.Count > 0)
        {
            return null;
        }

        PlayerScript psMate = goPlayer.GetComponent<PlayerScript>();
        Vector2 posMate = psMate.GetCurrentPosition();
        Vector2 posGoalOpponent;
        posGoalOpponent = MatchSceneScript.Instance.mGameStats.mWayPoint.GetPointMidGoal(Utils.ReverseGameSide(psMate.mSide));

        float xWantToReach = posMate.x + ( posGoalOpponent.x - posMate.x ) / 2f;

        // The half-distance is split into 15 steps, and the step's sign is flipped so the search
        // moves from the far end back toward the mate. For example, with the mate at x=0 and the
        // goal at x=30, candidates run 14, 13, 12 and so on.
        float stepX = Mathf.Abs(xWantToReach - posMate.x) / 15f;

        if (xWantToReach > posMate.x)
        {
            stepX *= -1;
        }

        bool checkDone = false;
        bool found = false;
        Vector2 resultFound = Vector2.zero;

        float elapseX = xWantToReach;

        while (checkDone == false)
        {
            elapseX += stepX;
            Vector2 posLoop = new Vector2(elapseX, posMate.y);

            float distInAxis = Mathf.Abs(elapseX - posMate.x);
            float distPlayerPass = Vector2.Distance(posPlayerPass, posLoop);

            // Points that are nearer the passer than the mate's running distance are skipped.
            if( distPlayerPass < distInAxis )
            {
                continue;
            }

            // The mate gets 0.5 taken off its time and each opponent gets 0.4 added, which favours
            // the mate. For example, a mate running 10 at speed 5 needs 1.5. An opponent 6 away at
            // speed 6 needs 1.4, which is less, so that point is rejected.
            float timeMateReach = distInAxis / psMate.GetSpeedPure() - 0.5f;

            bool foundThreat = false;
            foreach (GameObject go in lstOpponentAllAHead)
            {
                PlayerScript psOpponent = go.GetComponent<PlayerScript>();

                float distOpponent = Vector2.Distance(posLoop, psOpponent.GetCurrentPosition());
                float timeOpponentReach = (distOpponent / psOpponent.GetSpeedPure()) + 0.4f;

                if (timeOpponentReach < timeMateReach)
                {
                    foundThreat = true;
                    break;
                }
            }
            if (foundThreat == false)
            {
                found = true;
                resultFound = posLoop;
                checkDone = true;
                continue;
            }
            else
            {
                // Once the search steps past the mate's own x without finding a point, the search
                // ends and the method returns null.
                if (xWantToReach > posMate.x)
                {
                    checkDone = elapseX < posMate.x;
                }
                else
                {
                    checkDone = elapseX > posMate.x;
                }
            }
        }
        if (found)
        {
            return new ThroughBallInfo(goPlayer, resultFound);
        }

        return null;
    }
};
