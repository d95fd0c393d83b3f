// Stand-in for the Google Mobile Ads plug-in: the GoogleMobileAds.Api namespace (the game only imports it).
namespace GoogleMobileAds.Api
{
    /// <summary>Nothing of the SDK is called by the game; this type makes the namespace exist.</summary>
    public static class MobileAds
    {
    }
}
