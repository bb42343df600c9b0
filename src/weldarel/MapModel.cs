using System.Collections.Generic;

namespace weldarel
{
    /// <summary>
    /// One chapter of the story map with its seven missions.
    /// </summary>
    public class MapModel
    {
        public int id;
        public string mapName;
        public List<MissionModel> listMission;
    }
}
