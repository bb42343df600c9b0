// Stand-in for the mobile ad SDK's interstitial (Google Mobile Ads): a request is answered at once,
// and Show shows nothing.
public class AdService
{
    private bool loaded;

    public void RequestInterstitial() { loaded = true; }

    public bool IsLoaded() { return loaded; }

    public void Show() { loaded = false; }
}
