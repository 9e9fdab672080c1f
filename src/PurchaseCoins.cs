/*
 * Sells three in-app items through AndroidInAppPurchases and hides the matching store buttons once
 * they are owned. Each button handler logs a Firebase click event and calls PurchaseItem, passing
 * this object as the callback receiver. transactionSuccessfulEvent forwards the product ID to
 * PurchaseSuccessful, which records ownership in PlayerPrefs flags and deactivates buttons. Start
 * reads the same flags so the buttons stay hidden in later sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Firebase.Analytics;
using GSSAndroidInApp;


public class PurchaseCoins : MonoBehaviour, IinAppPurchaseEvents
{
    public string RemoveAdds_ID;
    public string UnlockedAllLevelsId = "android.test.purchased";
    public string Both;

    public GameObject UnlockAllLevelsPurchase;
    public GameObject RemoveAdds;
    public GameObject Doboth;
    public GameObject RewardedVideoButton;

    void Start()
    {
        // GetInt returns 0 for a missing key, so on a fresh install every button stays visible.
        if (PlayerPrefs.GetInt("AllLevelsUnlocked") == 1)
        {
            UnlockAllLevelsPurchase.SetActive(false);
            RewardedVideoButton.SetActive(false);
            Doboth.SetActive(false);
        }

        // A value of 1 here means ads were removed, because the remove-ads purchase sets it.
        if (PlayerPrefs.GetInt("ShowAds") == 1)
        {
            RemoveAdds.SetActive(false);
            Doboth.SetActive(false);
        }
        // This check hides every button, so the bundle purchase alone is enough.
        if (PlayerPrefs.GetInt("DidBoth") == 1)
        {
            Doboth.SetActive(false);
            UnlockAllLevelsPurchase.SetActive(false);
            RemoveAdds.SetActive(false);
            RewardedVideoButton.SetActive(false);
        }
    }

    public void PurchaseSuccessful(string id)
    {
        // The ID is checked against the fields in order, so if two fields hold the same string the
        // first match wins. For example, if RemoveAdds_ID equals Both, a bundle purchase only
        // removes ads.
        if(id == RemoveAdds_ID)
        {
            PlayerPrefs.SetInt("ShowAds", 1);
            ConsoliPELDERIXUtills.removeAds();
            RemoveAdds.SetActive(false);
            Doboth.SetActive(false);
            FirebaseAnalytics.LogEvent("Purchase: Remove ads Purchased Successfully");
        }

        else if (id == UnlockedAllLevelsId)
        {
            PlayerPrefs.SetInt("AllLevelsUnlocked", 1);
            UnlockAllLevelsPurchase.SetActive(false);
            RewardedVideoButton.SetActive(false);
            Doboth.SetActive(false);
            FirebaseAnalytics.LogEvent("Purchase: Unlocked all level Purchased Successfully");
        }

        else if (id == Both)
        {
            // All three flags are set, so each of the separate checks in Start also applies after
            // a restart.
            PlayerPrefs.SetInt("AllLevelsUnlocked", 1);
            PlayerPrefs.SetInt("ShowAds", 1);
            PlayerPrefs.SetInt("DidBoth", 1);
            ConsoliPELDERIXUtills.removeAds();
            RemoveAdds.SetActive(false);
            Doboth.SetActive(false);
            UnlockAllLevelsPurchase.SetActive(false);
            RewardedVideoButton.SetActive(false);
            FirebaseAnalytics.LogEvent("Purchase: Both Purchased Successfully");
        }
        
    }

    public void RestorePurchase()
    {
        AndroidInAppPurchases.RestorePurchases(this);

    }

    public void UnlockedAllLevels()
    {
        FirebaseAnalytics.LogEvent("Purchase: Unlock all levels Clicked");
        AndroidInAppPurchases.PurchaseItem(UnlockedAllLevelsId, this);
    }

    public void RemoveAdsPermanent()
    {
        FirebaseAnalytics.LogEvent("Purchase: Remove ads Clicked");
        AndroidInAppPurchases.PurchaseItem(RemoveAdds_ID, this);
    }

    public void BothUnlock()
    {
        FirebaseAnalytics.LogEvent("Purchase: Do Both Clicked");
        AndroidInAppPurchases.PurchaseItem(Both, this);
    }

    public void BuyCoins10000()
    {
       // With the default UnlockedAllLevelsId, a successful purchase here takes the
       // unlock-all-levels branch of PurchaseSuccessful.
       AndroidInAppPurchases.PurchaseItem("android.test.purchased", this);
    }

    public void BuyCoins3000DUMMY()
    {
       Debug.Log("han");
       Debug.Log("bhai");
        AndroidInAppPurchases.PurchaseItem("android.test.purchased", this);

    }

    #region Interface implementations

    public void RestoreSuccessful()
    {
        print("Restore_Succesf");
    }

    /// <summary>
    /// Every successful transaction goes through this path, not only restores.
    /// </summary>
    public void transactionSuccessfulEvent(string restoreID)
    {
        print("Transaction_Succesf");
        PurchaseSuccessful(restoreID);
    }
    #endregion
}
