/*
 * Preselects match weather from a panel. Each Start advances a static index through rain, snow and
 * wind, wrapping back to the first, and applies the result through the matching button handler.
 * Each handler sets the StaticData weather flag and value and moves the selection marker onto its
 * button. The panel then stays visible only for one named team.
 */
using UnityEngine;
using weldarel;

public class PanelWeatherSelect : MonoBehaviour
{
    public GameObject mGoSelection;
    public GameObject mBtnRain;
    public GameObject mBtnWind;
    public GameObject mBtnSun;
    public GameObject mBtnFog;
    public GameObject mBtnSnow;

    /// <summary>
    /// Static, so the value carries over between panel instances. Starting at -1 makes the first
    /// Start pick index 0, which is rain.
    /// </summary>
    public static int weatherIndex = -1;

    // Use this for initialization
    void Start()
    {
        Weather[] weatherOrigin = { Weather.RAINY, Weather.SNOWY, Weather.WINDY };

        weatherIndex++;

        if (weatherIndex > weatherOrigin.Length - 1)
        {
            weatherIndex = 0;
        }

        Weather weather = weatherOrigin[weatherIndex];

        switch (weather)
        {
            case Weather.FINE:
                ButtonSunClick();
                break;

            case Weather.FOGGY:
                ButtonFogClick();
                break;

            case Weather.RAINY:
                ButtonRainClick();
                break;

            case Weather.SNOWY:
                ButtonSnowClick();
                break;

            case Weather.WINDY:
                ButtonWindClick();
                break;
        }

        // The weather has already been written to StaticData above, so it applies even when the
        // panel is hidden here.
        if ("qa_team_1" == weldarel.UserModel.GetInstance().nameTeam)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void ButtonRainClick()
    {
        StaticData.setWeather = true;
        StaticData.matchWeather = Weather.RAINY;
        mGoSelection.transform.localPosition = mBtnRain.transform.localPosition;
    }

    public void ButtonWindClick()
    {
        StaticData.setWeather = true;
        StaticData.matchWeather = Weather.WINDY;
        mGoSelection.transform.localPosition = mBtnWind.transform.localPosition;
    }

    public void ButtonSunClick()
    {
        StaticData.setWeather = true;
        StaticData.matchWeather = Weather.FINE;
        mGoSelection.transform.localPosition = mBtnSun.transform.localPosition;
    }

    public void ButtonFogClick()
    {
        StaticData.setWeather = true;
        StaticData.matchWeather = Weather.FOGGY;
        mGoSelection.transform.localPosition = mBtnFog.transform.localPosition;
    }

    public void ButtonSnowClick()
    {
        StaticData.setWeather = true;
        StaticData.matchWeather = Weather.SNOWY;
        mGoSelection.transform.localPosition = mBtnSnow.transform.localPosition;
    }
}
