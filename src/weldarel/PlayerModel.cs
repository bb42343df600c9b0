namespace weldarel
{
    /// <summary>
    /// One player: the data file's fields (stats 1 to 9) plus the squad state the user model keeps.
    /// </summary>
    public class PlayerModel
    {
        public const int PLAYER_GK = 1;
        public const int PLAYER_DEF = 2;
        public const int PLAYER_DM = 3;
        public const int PLAYER_AM = 4;
        public const int PLAYER_ST = 5;
        private static readonly string[] CLASS_NAMES = { "", "Goalkeeper", "Defender", "Defensive Midfielder", "Attacking Midfielder", "Striker" };

        public int id;
        public string playerName;
        public int type;
        public int skin;
        public int head;
        public int level = 1;
        public int status;
        public int drible;
        public int shoot;
        public int pass;
        public int tackle_slide;
        public int skill_id;
        public int skill_id5;
        public int skill_id10;
        public int unlock_skill5;
        public int unlock_skill10;
        public int map_unlock;
        public int unlock;
        public bool onStadium;
        public int indexStadium = -1;

        public PlayerModel clone() { return (PlayerModel)MemberwiseClone(); }

        public int getBaseDrible() { return drible * 10; }
        public int getBaseShoot() { return shoot * 10; }
        public int getBasePass() { return pass * 10; }
        public int getBaseSlide() { return tackle_slide * 10; }

        // Each level above 1 adds 2 points to every stat in the match.
        public int getDrible() { return getBaseDrible() + (level - 1) * 2; }
        public int getShoot() { return getBaseShoot() + (level - 1) * 2; }
        public int getPass() { return getBasePass() + (level - 1) * 2; }
        public int getSlide() { return getBaseSlide() + (level - 1) * 2; }

        public int getStrength() { return (getDrible() + getShoot() + getPass() + getSlide()) / 4; }

        public int getGoldUpgrade() { return 1000 * level; }

        public int getPlayerType() { return type; }

        /// <summary>
        /// Role on the pitch under a formation: slot 0 is the goalkeeper, slots 1 to 10 take the
        /// formation's roles; a substitute keeps its own type.
        /// </summary>
        public int getPlayerType(int formationId)
        {
            if (!onStadium) return type;
            return indexStadium == 0 ? PLAYER_GK : DataBaseModel.getInstanse().getFormation(formationId).type[indexStadium - 1];
        }

        public string getplayerClassName() { return CLASS_NAMES[type]; }
    }
}
