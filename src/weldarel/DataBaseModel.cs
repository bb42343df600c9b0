using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace weldarel
{
    /// <summary>
    /// The game's static data (players, skills, formations, chapters and their missions), read once
    /// from Resources/Data/database.json.
    /// </summary>
    public class DataBaseModel
    {
        /// <summary>
        /// type and pos cover slots 1 to 10 (slot 0 is the goalkeeper): a role each, and x, y pairs.
        /// </summary>
        public class FormationModel
        {
            public string name;
            public int[] type;
            public float[] pos;
        }

        public class Data
        {
            public int[] squad;
            public PlayerModel[] players;
            public SkillModel[] skills;
            public FormationModel[] formations;
            public MapModel[] maps;
        }

        private static DataBaseModel instance;
        private Data data;
        /// <summary>
        /// Formation names by id; formations start at id 1, so entry 0 is left empty.
        /// </summary>
        public string[] arrFormation;

        public static DataBaseModel getInstanse()
        {
            if (instance == null)
            {
                instance = new DataBaseModel();
            }
            return instance;
        }

        private DataBaseModel()
        {
            data = JsonSerializer.Deserialize<Data>(Resources.Load<TextAsset>("Data/database").text, new JsonSerializerOptions { IncludeFields = true });
            arrFormation = new string[data.formations.Length + 1];
            arrFormation[0] = "";
            for (int i = 0; i < data.formations.Length; i++)
            {
                arrFormation[i + 1] = data.formations[i].name;
            }
            foreach (MapModel map in data.maps)
            {
                foreach (MissionModel mission in map.listMission)
                {
                    mission.playerGK = getPlayers(new int[] { mission.gk }, mission.level)[0];
                    mission.listPlayerDef = getPlayers(mission.def, mission.level);
                    mission.listPlayerDM = getPlayers(mission.dm, mission.level);
                    mission.listPlayerAM = getPlayers(mission.am, mission.level);
                    mission.listPlayerST = getPlayers(mission.st, mission.level);
                }
            }
        }

        private List<PlayerModel> getPlayers(int[] ids, int level)
        {
            List<PlayerModel> list = new List<PlayerModel>();
            foreach (int id in ids)
            {
                PlayerModel player = getPlayer(id);
                player.level = level;
                list.Add(player);
            }
            return list;
        }

        /// <summary>
        /// The user's squad in order: the first eleven start on the pitch, slot 0 in goal.
        /// </summary>
        public int[] squad { get { return data.squad; } }

        /// <summary>
        /// A fresh copy each call, so a team's changes to it never reach the data; null for an
        /// unknown id.
        /// </summary>
        public PlayerModel getPlayer(int id)
        {
            foreach (PlayerModel player in data.players)
            {
                if (player.id == id) return player.clone();
            }
            return null;
        }

        public SkillModel getSkillModel(int id)
        {
            foreach (SkillModel skill in data.skills)
            {
                if (skill.id == id) return skill;
            }
            return null;
        }

        public MapModel getMapModel(int id)
        {
            return data.maps[id - 1];
        }

        public FormationModel getFormation(int id)
        {
            return data.formations[id - 1];
        }
    }
}
