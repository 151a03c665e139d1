// Stand-in for the game's door to the ad and sign-in services (not rebuilt): no ad is ever
// loaded and the player is never signed in; each call writes one line saying what it was asked.
using UnityEngine;

public class GoogleAPIManager : MonoBehaviour
{
    public void DisposeInterstitialAd()
    {
        Host.Output.WriteLine("ads: asked to dispose the interstitial ad; no ad is loaded");
    }

    public void SyncGooglePlayGameServices(bool ShowLeaderboard)
    {
        Host.Output.WriteLine("sign-in: asked to sync" + (ShowLeaderboard ? " and show the leaderboard" : "") + "; the player is not signed in");
    }
}
