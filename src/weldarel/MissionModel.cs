using System.Collections.Generic;

namespace weldarel
{
    /// <summary>
    /// One stage of a chapter: the data file gives the opponents' ids by role and their level;
    /// DataBaseModel fills the player lists from them.
    /// </summary>
    public class MissionModel
    {
        public int id;
        public string missionName;
        public int level;
        public int gk;
        public int[] def;
        public int[] dm;
        public int[] am;
        public int[] st;

        public PlayerModel playerGK;
        public List<PlayerModel> listPlayerDef;
        public List<PlayerModel> listPlayerDM;
        public List<PlayerModel> listPlayerAM;
        public List<PlayerModel> listPlayerST;
    }
}
