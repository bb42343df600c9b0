/*
 * Shows one player's profile and stats, builds a horizontal row of selectable profile cells, one
 * per player in UserModel.listPlayer, and lets the user step through them with wrap-around
 * next/previous buttons. The static currentId is shared with the cells and with CellItemLvlUp,
 * which sets it before loading this scene. Start shows the first player, then builds the grid,
 * which calls playerClick on the cell at currentId. Upgrading spends gold, raises the level,
 * redraws the panel and saves the user data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using weldarel;

public class ProfileScene1 : ADownload
{

    public Text playerName;
    public Text goldUp;
    public Text level;
    public Image ballControll;
    public Image shot;
    public Image pass;
    public Image tackle;
    public Text skillName;
    public Image iconSkill;
    public Image iconPlayer;
    public Text labelBallControll;
    public Text labelShot;
    public Text labelPass;
    public Text labelTackle;

    public PlayerModel mPlayer;

    public RectTransform gridView;
    private float defX;
    private float maxX;
    private PlayerProfileItem currentProfile;

    private List<PlayerProfileItem> listProfile;
    public Button btnUp;
    /// <summary>
    /// Static, so it survives the scene load and keeps its value from the previous visit.
    /// </summary>
    public static int currentId;
    // Use this for initialization
    void Start()
    {
        initPlayer(UserModel.GetInstance().listPlayer[0]);
        initGird();
        defX = gridView.anchoredPosition.x;
    }

    public void buttonNext()
    {
        // Wraps past the end, e.g. with 3 players 2 becomes 3 and then 0; this needs at least one
        // built cell.
        currentId++;
        if (currentId == listProfile.Count)
        {
            currentId = 0;
        }
        listProfile[currentId].playerClick();
    }

    public void buttonPrevious()
    {
        // Wraps before the start, e.g. with 3 players 0 becomes -1 and then 2.
        currentId--;
        if (currentId == -1)
        {
            currentId = listProfile.Count - 1;
        }
        listProfile[currentId].playerClick();
    }

    public void initGird()
    {
        // Counts the cells built, so it ends equal to the player count.
        int sizeW = 0;
        listProfile = new List<PlayerProfileItem>();
        for (int i = 0; i < UserModel.GetInstance().listPlayer.Count; i++)
        {
            
            PlayerModel ply = UserModel.GetInstance().listPlayer[i];
            Object prefab = Resources.Load("Prefabs/ProfileScene/PlayerProfile", typeof(Object));
            GameObject goProfile = Instantiate(prefab) as GameObject;
            // Passing false keeps the prefab's local layout values under the grid instead of
            // preserving its world position.
            goProfile.transform.SetParent(gridView, false);
            sizeW++;
            PlayerProfileItem profile = goProfile.GetComponent<PlayerProfileItem>();
            profile.mPlayer = ply;
            profile.idItem = i;
            profile.labelName.text = ply.playerName;
            // The cell at currentId (0, or the one a popup cell chose) is selected during build.
            if (i == currentId)
            {
                profile.playerClick();
            }
            goProfile.GetComponentInChildren<AvatarPlayer>().initSkinPlayer(ply.id, 1, 1);
            listProfile.Add(profile);
        }

        int witform = 130;
        maxX = -(sizeW * witform) / 2;
        gridView.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(5 * witform, 0);
        // Each cell is 130 wide, so 4 players give a 520 by 123 grid; the grid always starts at x
        // 650, five cell widths.
        gridView.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeW * witform, 123);
    }

    public void selectItem(PlayerProfileItem profile)
    {
        // Only the previous cell's hover is hidden here; on the first selection there is nothing
        // to hide.
        if (currentProfile != null)
        {
            currentProfile.hover.SetActive(false);
        }
        currentProfile = profile;
    }

    public void initPlayer(PlayerModel mPlayer)
    {
        this.mPlayer = mPlayer;
        playerName.text = mPlayer.playerName;
        level.text = "Level: " + mPlayer.level;
        // Bars fill relative to 9, so a raw stat of 9 fills the bar and 4.5 fills half; the labels
        // below show the getBase values instead.
        float maxStat = 9;
        ballControll.fillAmount = mPlayer.drible / maxStat;
        shot.fillAmount = mPlayer.shoot / maxStat;
        pass.fillAmount = mPlayer.pass / maxStat;
        tackle.fillAmount = mPlayer.tackle_slide / maxStat;

        labelBallControll.text = "" + mPlayer.getBaseDrible();
        labelShot.text = "" + mPlayer.getBaseShoot();
        labelPass.text = "" + mPlayer.getBasePass();
        labelTackle.text = "" + mPlayer.getBaseSlide();

        goldUp.text = "" + mPlayer.getGoldUpgrade();

        //Load skill Icon
        iconSkill.sprite = Util.createSprite("Images/Skills/ico_skill_" + mPlayer.skill_id);
        skillName.text = DataBaseModel.getInstanse().getSkillModel(mPlayer.skill_id).skillName;

        //Load player Icon
        Sprite sprite = Util.createSprite("Images/Players/player" + mPlayer.id);
        // Falls back to a shared default portrait when no sprite exists for this player id.
        if (sprite == null)
        {
            sprite = Util.createSprite("Images/Players/player_def");
        }

        iconPlayer.sprite = sprite;
        iconPlayer.SetNativeSize();

        //Button upgrade 
        if (UserModel.GetInstance().gold >= mPlayer.getGoldUpgrade())
        {
            // The next level must not exceed the team level, e.g. a level 3 player needs team
            // level 4 or more.
            if (UserModel.GetInstance().teamLevel < mPlayer.level + 1)
            {
                btnUp.interactable = false;
                btnUp.gameObject.GetComponent<Image>().sprite = Util.createSprite("Images/ProfileScene/btn_plus_off");
            }
            else
            {
                btnUp.interactable = true;
                btnUp.gameObject.GetComponent<Image>().sprite = Util.createSprite("Images/ProfileScene/btn_plus");
            }
        }
        else
        {
            // Without enough gold the button state is left as it was, and the cost is shown in red
            // via a rich-text colour tag.
            goldUp.text = "<color=\"red\">" + mPlayer.getGoldUpgrade() + "</color>";
        }

    }

    public void upgradePlayer()
    {
        // Same checks in the same order as initPlayer, so the toast matches the button state
        // shown.
        if (UserModel.GetInstance().gold >= mPlayer.getGoldUpgrade())
        {
            if (UserModel.GetInstance().teamLevel < mPlayer.level + 1)
            {
                toastMsg("Team level require " + (mPlayer.level + 1));
            }
            else
            {
                // The cost is read before the level rises, then initPlayer redraws the panel with
                // the new cost and button state before the data is saved.
                UserModel.GetInstance().gold -= mPlayer.getGoldUpgrade();
                mPlayer.level++;
                initPlayer(mPlayer);
                UserModel.GetInstance().saveData();
            }
        }
        else
        {
            toastMsg("Not enough gold");
        }
    }

    // Update is called once per frame
    void Update()
    {
        defX = gridView.anchoredPosition.x;
    }

    public void backScene()
    {
        loadScene("HomeScene");
    }
}
