using UnityEngine;

/// <summary>
/// Sets the AppsFlyer key at startup, then prints this device's AppsFlyer id.
/// </summary>
public class StartUp : MonoBehaviour {

	// Use this for initialization
    void Start() {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        print("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
