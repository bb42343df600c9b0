/*
 * GetInstance builds the single user model on first call and fills it through loadData, which
 * needs DataBaseModel for the squad ids and their players. Team fields take their defaults until
 * something has been saved. Each squad player starts as a fresh copy, then gets its saved level
 * and a pitch slot from its place in the squad. saveData writes everything back and recomputes
 * unlock from currentMapUnlock, so unlock follows a new chapter only after a save. Interstitial
 * ads go through an AdService kept for the run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace weldarel
{
    /// <summary>
    /// The player's saved state, loaded from PlayerPrefs on first use and written back by saveData:
    /// "user_&lt;field&gt;" for the team's fields, "player_&lt;id&gt;_level" for each squad player.
    /// </summary>
    public class UserModel
    {
        private static UserModel instance;

        public string nameTeam;
        public int gold;
        public int diamond;
        public int stamina;
        public int teamLevel;
        public int currentTeamFormation;
        public int currentMap;
        public int currentMapUnlock;
        public int currentMision;
        public int wheelCount;
        public DateTime lastTimeLucky;
        public int showDpad;
        public List<PlayerModel> listPlayer = new List<PlayerModel>();

        // Kept for this run only.
        public int typeMatch;
        public bool unlockAll;
        public int index_Interstitial;
        private AdService interstitial;

        public static UserModel GetInstance()
        {
            if (instance == null)
            {
                instance = new UserModel();
                instance.loadData();
            }
            return instance;
        }

        private void loadData()
        {
            nameTeam = PlayerPrefs.GetString("user_nameTeam", "My Team");
            gold = PlayerPrefs.GetInt("user_gold", 5000);
            diamond = PlayerPrefs.GetInt("user_diamond", 20);
            stamina = PlayerPrefs.GetInt("user_stamina", 5);
            teamLevel = PlayerPrefs.GetInt("user_teamLevel", 1);
            currentTeamFormation = PlayerPrefs.GetInt("user_currentTeamFormation", 1);
            currentMap = PlayerPrefs.GetInt("user_currentMap", 1);
            currentMapUnlock = PlayerPrefs.GetInt("user_currentMapUnlock", 1);
            currentMision = PlayerPrefs.GetInt("user_currentMision", 1);
            wheelCount = PlayerPrefs.GetInt("user_wheelCount", 1);
            // The wheel time is stored as a tick count string; with nothing saved it parses "0",
            // which gives DateTime.MinValue.
            lastTimeLucky = new DateTime(long.Parse(PlayerPrefs.GetString("user_lastTimeLucky", "0")));
            showDpad = PlayerPrefs.GetInt("user_showDpad", 1);
            int[] squad = DataBaseModel.getInstanse().squad;
            for (int i = 0; i < squad.Length; i++)
            {
                PlayerModel player = DataBaseModel.getInstanse().getPlayer(squad[i]);
                // With no saved level, the player keeps the data file's level, or 1 from
                // PlayerModel's initializer when the file omits it.
                player.level = PlayerPrefs.GetInt("player_" + player.id + "_level", player.level);
                // The first eleven ids take slots 0 to 10 in squad order; every later id becomes a
                // substitute with slot -1.
                player.onStadium = i < 11;
                player.indexStadium = player.onStadium ? i : -1;
                // A player joins once the chapter he comes with is unlocked.
                player.unlock = player.map_unlock < currentMapUnlock ? 1 : 0;
                listPlayer.Add(player);
            }
        }

        public void saveData()
        {
            PlayerPrefs.SetString("user_nameTeam", nameTeam);
            PlayerPrefs.SetInt("user_gold", gold);
            PlayerPrefs.SetInt("user_diamond", diamond);
            PlayerPrefs.SetInt("user_stamina", stamina);
            PlayerPrefs.SetInt("user_teamLevel", teamLevel);
            PlayerPrefs.SetInt("user_currentTeamFormation", currentTeamFormation);
            PlayerPrefs.SetInt("user_currentMap", currentMap);
            PlayerPrefs.SetInt("user_currentMapUnlock", currentMapUnlock);
            PlayerPrefs.SetInt("user_currentMision", currentMision);
            PlayerPrefs.SetInt("user_wheelCount", wheelCount);
            PlayerPrefs.SetString("user_lastTimeLucky", "" + lastTimeLucky.Ticks);
            PlayerPrefs.SetInt("user_showDpad", showDpad);
            foreach (PlayerModel player in listPlayer)
            {
                PlayerPrefs.SetInt("player_" + player.id + "_level", player.level);
                // Recomputed here because ResultScene raises currentMapUnlock and then saves; with
                // currentMapUnlock 2, a player with map_unlock 1 becomes unlocked while map_unlock
                // 2 stays locked.
                player.unlock = player.map_unlock < currentMapUnlock ? 1 : 0;
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The eleven players on the pitch, ordered by slot (slot 0 in goal).
        /// </summary>
        public PlayerModel[] getPlayerOnStadium()
        {
            // A slot that no player holds stays null, and when two players share a slot the one
            // later in listPlayer wins.
            PlayerModel[] players = new PlayerModel[11];
            foreach (PlayerModel player in listPlayer)
            {
                if (player.onStadium) players[player.indexStadium] = player;
            }
            return players;
        }

        /// <summary>
        /// Requests a fresh interstitial ad on each call.
        /// </summary>
        public void initInterstitialAd()
        {
            // ShowInterstitial needs this called first, because interstitial starts null.
            interstitial = new AdService();
            interstitial.RequestInterstitial();
        }

        /// <summary>
        /// Shows the interstitial if one has loaded, and starts counting visits again.
        /// </summary>
        public void ShowInterstitial(bool shown)
        {
            // With AdService, Show clears the loaded flag, so a second call without a new request
            // shows nothing and leaves index_Interstitial as it was.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                index_Interstitial = 0;
            }
        }
    }
}
