/*
 * Main menu buttons. Play and Exit dispose any interstitial ad on a GoogleAPIManager found in the
 * scene, then load scene 1 or quit. LeaderBoard asks the assigned manager to sync game services.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {

    public GoogleAPIManager GAPIManager;

    public void OnButtonClick_Play() {
        if (FindObjectOfType<GoogleAPIManager>() != null) {
            FindObjectOfType<GoogleAPIManager>().DisposeInterstitialAd();
        }
        Application.LoadLevel(1);
    }

    public void OnButtonClick_LeaderBoard() {
        GAPIManager.SyncGooglePlayGameServices(true);
    }

    public void OnButtonClick_Exit() {
        if (FindObjectOfType<GoogleAPIManager>() != null) {
            FindObjectOfType<GoogleAPIManager>().DisposeInterstitialAd();
        }
        Application.Quit();
    }
}
