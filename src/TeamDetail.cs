/*
 * Holds one team's identity, kit colours and players grouped by role. The constructor sets
 * identity and colours and leaves the role lists empty. One of the initTeam overloads then fills
 * them. It either takes a MissionModel's goalkeeper and lists, or sorts an array of PlayerModel by
 * the type each player reports, with or without a formation id.
 */
using System.Collections.Generic;
using UnityEngine;
using weldarel;

public class TeamDetail
{
    public PlayerModel mGkInfo;
    public string mTeamName = string.Empty;
    public int mTeamId = 1;

    public int mShirtColor = 1;
    public int mShoesColor = 6;

    public List<PlayerModel> mlstForward = new List<PlayerModel>();
    public List<PlayerModel> mlstAmf = new List<PlayerModel>();
    public List<PlayerModel> mlstDmf = new List<PlayerModel>();
    public List<PlayerModel> mlstDfd = new List<PlayerModel>();

    public TeamDetail(int teamId, string teamName, int shirtColor, int shoesColor)
    {
        mShirtColor = shirtColor;
        mShoesColor = shoesColor;
        mTeamId = teamId;
        mTeamName = teamName;

        mlstForward = new List<PlayerModel>();
        mlstAmf = new List<PlayerModel>();
        mlstDmf = new List<PlayerModel>();
        mlstDfd = new List<PlayerModel>();

        bool randomData = false;
        randomData = false;

        if (randomData)
        {
            // init player data
            mlstForward.Add(GetRandomModel());
            mlstForward.Add(GetRandomModel());

            mlstAmf.Add(GetRandomModel());
            mlstAmf.Add(GetRandomModel());

            mlstDmf.Add(GetRandomModel());
            mlstDmf.Add(GetRandomModel());

            mlstDfd.Add(GetRandomModel());
            mlstDfd.Add(GetRandomModel());
            mlstDfd.Add(GetRandomModel());
            mlstDfd.Add(GetRandomModel());

            mGkInfo = GetRandomModel();
        }
    }

    /// <summary>
    /// The role lists are replaced by the mission's, not added to, and mGkInfo becomes whatever the
    /// mission holds.
    /// </summary>
    public void initTeam(MissionModel mission)
    {
        mGkInfo = mission.playerGK;
        mlstAmf = mission.listPlayerAM;
        mlstDfd = mission.listPlayerDef;
        mlstDmf = mission.listPlayerDM;
        mlstForward = mission.listPlayerST;
    }

    /// <summary>
    /// Players are appended to the current lists, so calling this twice, or after the mission
    /// overload, adds to what is already there. If several players are goalkeepers the last one
    /// wins, and players matching none of the five types are left out.
    /// </summary>
    public void initTeam(PlayerModel[] listPlayer)
    {
        for (int i = 0; i < listPlayer.Length; i++)
        {
            if (listPlayer[i].getPlayerType() == PlayerModel.PLAYER_GK)
            {
                mGkInfo = listPlayer[i];
            }
            else if (listPlayer[i].getPlayerType() == PlayerModel.PLAYER_AM)
            {
                mlstAmf.Add(listPlayer[i]);
            }
            else if (listPlayer[i].getPlayerType() == PlayerModel.PLAYER_DEF)
            {
                mlstDfd.Add(listPlayer[i]);
            }
            else if (listPlayer[i].getPlayerType() == PlayerModel.PLAYER_DM)
            {
                mlstDmf.Add(listPlayer[i]);
            }
            else if (listPlayer[i].getPlayerType() == PlayerModel.PLAYER_ST)
            {
                mlstForward.Add(listPlayer[i]);
            }
        }
    }

    /// <summary>
    /// Sorts the same way, but asks each player's type under formationId. forwardCount is used only
    /// for the log line.
    /// </summary>
    public void initTeam(PlayerModel[] listPlayer, int formationId)
    {
        int forwardCount = 0;
        for (int i = 0; i < listPlayer.Length; i++)
        {
            if (listPlayer[i].getPlayerType(formationId) == PlayerModel.PLAYER_GK)
            {
                mGkInfo = listPlayer[i];
            }
            else if (listPlayer[i].getPlayerType(formationId) == PlayerModel.PLAYER_AM)
            {
                mlstAmf.Add(listPlayer[i]);
            }
            else if (listPlayer[i].getPlayerType(formationId) == PlayerModel.PLAYER_DEF)
            {
                mlstDfd.Add(listPlayer[i]);
            }
            else if (listPlayer[i].getPlayerType(formationId) == PlayerModel.PLAYER_DM)
            {
                mlstDmf.Add(listPlayer[i]);
            }
            else if (listPlayer[i].getPlayerType(formationId) == PlayerModel.PLAYER_ST)
            {
                forwardCount++;
                mlstForward.Add(listPlayer[i]);
            }
        }

        Debug.Log("----- Num forward:" + forwardCount);
    }

    public PlayerModel GetRandomModel()
    {
        // Looks up a player in DataBaseModel by an id drawn with Utils.GetRandomInt(1, 30, false).
        int idRandom = Utils.GetRandomInt(1, 30, false);
        return DataBaseModel.getInstanse().getPlayer(idRandom);
    }
}
