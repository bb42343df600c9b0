using UnityEngine;
using weldarel;
public class TipScene : ADownload
{

    // Use this for initialization
    void Start()
    {
        // Records a screen view each time the tips scene opens.
        Analytics.getInstance().googleAnalytics.LogScreen("TipScene");
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void backClick()
    {
        loadScene("HomeScene");
    }
}
