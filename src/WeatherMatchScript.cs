/*
 * Runs match weather effects. Start settles the weather, taking StaticData.matchWeather over the
 * inspector value when StaticData.setWeather is set, and has FieldBySeason load the matching
 * field. InitWeather, given the field's Waypoints, then places one-off effects: particles, puddles
 * or snow stacks, and a tint or hiding of the weather panel. Each frame, rainy, foggy and windy
 * weather spawn pooled clouds, fog or tornadoes at random intervals, all timed by the single
 * counter mCountUpdate. InitWeather relies on the objects Start looks up, so Start must run before
 * it.
 */
using UnityEngine;

public class WeatherMatchScript : MonoBehaviour
{
    float mCountUpdate;
    /// <summary>
    /// These starting values are replaced in Start by random intervals, and each is drawn again
    /// after every spawn.
    /// </summary>
    float INTERVAL_ADD_CLOUD = 1;
    float INTERVAL_ADD_FOG = 1;
    float INTERVAL_ADD_TORNADO = 1;
    /// <summary>
    /// Found by name in Start; the rain, snow, wind and spawn code use it without a null check, so
    /// an Environments object must exist.
    /// </summary>
    GameObject mGoEviroment;
    /// <summary>
    /// Optional: every use of the weather panel is null-checked.
    /// </summary>
    GameObject mGoPanelWeather;
    public GameObject mGoField;
    public Weather mWeather = Weather.RAINY;
    // Use this for initialization
    void Start()
    {

        mGoEviroment = GameObject.Find("Environments");
        mGoPanelWeather = GameObject.Find("GameController/PanelWeather");

        RandomTimeAddCloud();
        RandomTimeAddFog();
        RandomTimeAddTornado();
        // The weather must be final before the field loads, since the field is chosen from it.
        if(StaticData.setWeather)
            mWeather = StaticData.matchWeather;
        if (mGoField != null)
        {
            mGoField.GetComponent<FieldBySeason>().LoadField(this.mWeather);
        }
    }

    public void InitWeather(Waypoints wps)
    {
        // Only these five values have setup; fine weather just hides the panel.
        switch (mWeather)
        {

            case Weather.FINE:
                InitFine(wps);
                break;
            case Weather.RAINY:
                InitRainy(wps);
                break;
            case Weather.WINDY:
                InitWindy(wps);
                break;
            case Weather.FOGGY:
                InitFoggy(wps);
                break;
            case Weather.SNOWY:
                InitSnowy(wps);
                break;

        }
    }
    void RandomTimeAddCloud()
    {
        // Clouds come every 8 to 12 seconds, fog every 40 to 60, tornadoes every 8 to 15.
        INTERVAL_ADD_CLOUD = Random.Range(8.0f, 12.0f);
    }

    void RandomTimeAddFog()
    {
        INTERVAL_ADD_FOG = Random.Range(40.0f, 60.0f);
    }
    void RandomTimeAddTornado()
    {
        INTERVAL_ADD_TORNADO = Random.Range(8.0f, 15.0f);
    }
    // Update is called once per frame
    void Update()
    {

        // Fine and snowy weather have no per-frame work.
        switch (mWeather)
        {

            case Weather.FINE:
                break;
            case Weather.RAINY:
                UpdateRainy(Time.deltaTime);
                break;
            case Weather.WINDY:
                UpdateWindy(Time.deltaTime);
                break;
            case Weather.SNOWY:
                break;
            case Weather.FOGGY:
                UpdateForgy(Time.deltaTime);
                break;

        }
    }


    void InitFine(Waypoints wps)
    {
        if (mGoPanelWeather != null)
        {
            mGoPanelWeather.SetActive(false);
        }

    }
    void InitRainy(Waypoints wps)
    {
        Utils.LoadPrefab("Prefabs/MatchScene/ParticleRain", mGoEviroment.transform, new Vector2(-8, 20));

        float x = wps.mFieldWidth;
        float y = wps.mFieldLength;
        int puddleCount = Utils.GetRandomInt(1, 4);
        // Positions stay within 90% of each half-size from the center; e.g. width 40 gives sx 20
        // and rx between -18 and 18.
        float sx = x / 2;
        float sy = y / 2;
        for (int i = 0; i < puddleCount; i++)
        {
            float rx = Random.Range(-sx * 0.9f, sx * 0.9f);
            float ry = Random.Range(-sy * 0.9f, sy * 0.9f);

            float scalex = Random.Range(2.0f, 3);
            // The y scale is 1 to 1.3 times the x scale, so it is never smaller than the x scale.
            float scaley = scalex * Random.Range(1.0f, 1.3f);
            string path = "Prefabs/MatchScene/WaterPuddle";
            // Even indexes use WaterPuddle2, so the first puddle always uses that prefab.
            if (i % 2 == 0)
            {
                path = "Prefabs/MatchScene/WaterPuddle2";
            }
            GameObject go =
                Utils.LoadPrefab(path, mGoEviroment.transform, new Vector2(ry, rx));
            go.transform.localScale = new Vector3(scalex, scaley, 1);
        }

        if (mGoPanelWeather != null)
        {
            UnityEngine.UI.Image img = mGoPanelWeather.GetComponent<UnityEngine.UI.Image>();
            // Rain darkens the screen with a 10% black tint; fog uses 10% white instead.
            img.color = new Color(0.0f, 0.0f, 0.0f, 0.1f);
        }

    }

    void UpdateRainy(float deltaTime)
    {
        // When the count passes the interval it restarts from zero, dropping any overshoot, and a
        // new interval is drawn; this happens even when no pool exists, so that cloud is simply
        // skipped.
        mCountUpdate += deltaTime;
        if (mCountUpdate > INTERVAL_ADD_CLOUD)
        {
            if (GameObjectPool.instance != null)
            {
                GameObject go = GameObjectPool.instance.GetObjectForType("CloudLightning");

                if (go != null)
                {
                    // Reparenting with false keeps local values, which are then reset so the cloud
                    // starts at the environment origin at unit scale before InitCloud runs.
                    go.transform.SetParent(mGoEviroment.transform, false);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.GetComponent<CloudLightning>().InitCloud();

                }
            }
            mCountUpdate = 0;
            RandomTimeAddCloud();
        }
    }
    void InitSnowy(Waypoints wps)
    {
        Utils.LoadPrefab("Prefabs/MatchScene/ParticleSnow", mGoEviroment.transform, new Vector2(-8, 20));
        float x = wps.mFieldWidth;
        float y = wps.mFieldLength;
        int stackCount = Utils.GetRandomInt(2, 5);
        float sx = x / 2;
        float sy = y / 2;
        for (int i = 0; i < stackCount; i++)
        {
            float rx = Random.Range(-sx * 0.9f, sx * 0.9f);
            float ry = Random.Range(-sy * 0.9f, sy * 0.9f);

            // Stacks scale 1 to 3 in x and up to 1.5 times that in y, placed by the same 90% rule
            // as puddles; the weather panel is then hidden.
            float scalex = Random.Range(1, 3.0f);
            float scaley = scalex * Random.Range(1.0f, 1.5f);
            GameObject go =
                Utils.LoadPrefab("Prefabs/MatchScene/SnowStack", mGoEviroment.transform, new Vector2(ry, rx));
            go.transform.localScale = new Vector3(scalex, scaley, 1);
        }
        if (mGoPanelWeather != null)
        {
            mGoPanelWeather.SetActive(false);
        }
    }
    void InitFoggy(Waypoints wps)
    {
        if (mGoPanelWeather != null)
        {
            UnityEngine.UI.Image img = mGoPanelWeather.GetComponent<UnityEngine.UI.Image>();
            img.color = new Color(1.0f, 1.0f, 1.0f, 0.1f);
        }
    }
    void UpdateForgy(float deltaTime)
    {
        // Fog follows the same timer cycle as rain, with a longer interval.
        mCountUpdate += deltaTime;
        if (mCountUpdate > INTERVAL_ADD_FOG)
        {
            if (GameObjectPool.instance != null)
            {
                GameObject go = GameObjectPool.instance.GetObjectForType("ParticleFog");

                if (go != null)
                {
                    go.transform.SetParent(mGoEviroment.transform, false);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.GetComponent<Fog>().InitFog();

                }
            }
            mCountUpdate = 0;
            RandomTimeAddFog();
        }
    }

    void InitWindy(Waypoints wps)
    {
        Utils.LoadPrefab("Prefabs/MatchScene/ParticleLeaf", mGoEviroment.transform, new Vector2(0, 20));
    }
    void UpdateWindy(float deltaTime)
    {
        // The tornado timer pauses while there is no match instance or the ball is out of the
        // field, since the method returns before counting.
        MatchSceneScript match = MatchSceneScript.Instance;
        if (match == null || match.mIsBallOutField)
            return;
        mCountUpdate += deltaTime;
        if (mCountUpdate > INTERVAL_ADD_TORNADO)
        {
            if (GameObjectPool.instance != null)
            {
                GameObject go = GameObjectPool.instance.GetObjectForType("Tornado");

                if (go != null)
                {
                    go.transform.SetParent(mGoEviroment.transform, false);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.GetComponent<Tornado>().InitTornado();

                }
            }
            mCountUpdate = 0;
            RandomTimeAddTornado();
        }
    }
}
