// Stand-in for the ad services, which can't be had here: no ad network, each call logs what
// would have been shown.
using UnityEngine;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    public void HideBanner() => Debug.Log("ads: banner hidden");
}

/// <summary>The component on the object "alladsCallings" that takes the ad broadcasts.</summary>
public class AdsCallings : MonoBehaviour
{
    void applovin() => Debug.Log("ads: applovin");
    void StartAppAds() => Debug.Log("ads: StartAppAds");
}
