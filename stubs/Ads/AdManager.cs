// Stand-in for the ad network's AdManager: interstitial requests are logged and counted, and no
// ad is shown.
using UnityEngine;

public class AdManager
{
    /// <summary>The game's ad manager, the one Game makes.</summary>
    public static AdManager Instance
    {
        get { return Game.Instance.AdManager; }
    }

    /// <summary>How many interstitials were requested, through any instance.</summary>
    public static int InterstitialRequests;

    public void Start()
    {
        Debug.Log("AdManager: start");
    }

    public void Update()
    {
    }

    public void CreateAndRequestInterstitial()
    {
        InterstitialRequests++;
        Debug.Log("AdManager: interstitial requested (" + InterstitialRequests + ")");
    }
}
