/*
 * Settings panel controller: on start it shows music and sound icons that match the GGSoundManager
 * flags and sets the d-pad toggle from the saved UserModel value. Its public click handlers flip
 * those settings and redraw the matching icon, open the tip scene, or show and hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSetting : ADownload
{
    public GameObject panelSetting;
    public Image imgMusic;
    public Image imgSfx;
    public Toggle showDpad;
    // Use this for initialization
    void Start()
    {

        // A flag of 1 means on; any other value shows the off sprite.
        if (weldarel.GGSoundManager.getInstance().isMusicOn == 1)
        {
            imgMusic.sprite = weldarel.Util.createSprite("Images/HomeScene/btn_musicon");
        }
        else
        {
            imgMusic.sprite = weldarel.Util.createSprite("Images/HomeScene/btn_musicoff");
        }

        if (weldarel.GGSoundManager.getInstance().isSFXOn == 1)
        {
            imgSfx.sprite = weldarel.Util.createSprite("Images/HomeScene/btn_soundon");
        }
        else
        {
            imgSfx.sprite = weldarel.Util.createSprite("Images/HomeScene/btn_soundoff");
        }

        // The toggle is optional here, so a panel without one still gets its sound icons set.
        if (showDpad != null)
        {
            if (weldarel.UserModel.GetInstance().showDpad == 1)
            {
                showDpad.isOn = true;
            }
            else
            {
                showDpad.isOn = false;
            }
        }
    }
    public void showDpadClick()
    {
        if (showDpad.isOn)
        {
            weldarel.UserModel.GetInstance().showDpad = 1;
        }
        else
        {
            weldarel.UserModel.GetInstance().showDpad = 0;
        }
        // Saves right away so the d-pad choice is stored as soon as it is clicked.
        weldarel.UserModel.GetInstance().saveData();
    }
    public void musicClick()
    {
        // The sound manager flips the state first and the icon is then chosen from the new flag
        // value, so these two steps must stay in this order.
        weldarel.GGSoundManager.getInstance().onOffMusic();
        if (weldarel.GGSoundManager.getInstance().isMusicOn == 1)
        {
            imgMusic.sprite = weldarel.Util.createSprite("Images/HomeScene/btn_musicon");
        }
        else
        {
            imgMusic.sprite = weldarel.Util.createSprite("Images/HomeScene/btn_musicoff");
        }
    }
    public void sfxClick()
    {
        weldarel.GGSoundManager.getInstance().onOffSFX();
        if (weldarel.GGSoundManager.getInstance().isSFXOn == 1)
        {
            imgSfx.sprite = weldarel.Util.createSprite("Images/HomeScene/btn_soundon");
        }
        else
        {
            imgSfx.sprite = weldarel.Util.createSprite("Images/HomeScene/btn_soundoff");
        }
    }
    public void showTipPanel()
    {
        loadScene("TipScene");
    }
    public void showSetting()
    {
        // Each call flips the panel between shown and hidden.
        panelSetting.SetActive(!panelSetting.activeSelf);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
