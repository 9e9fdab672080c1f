using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks which reward a rewarded ad should grant. Only the money reward is ever paid out here.
/// </summary>
public class RewardedAdManager : MonoBehaviour {

    public enum RewardType
    {
        none,
        isMoney,
        isItem,
        IsLevelUnlocked
    };
    public RewardType rewardType;

    public static bool isAdAvailable;

    GameManager gm;

    // Use this for initialization
    void Start( ) {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        ConsoliAds.onRewardedVideoAdCompletedEvent += OnRewardedVideoCompleted;
    }

    void OnDestroy()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= OnRewardedVideoCompleted;
    }

    void OnRewardedVideoCompleted(int placement)
    {
        isAdAvailable = true;
        StartCoroutine("GiveReward");
    }

    /// <summary>
    /// type is cast straight to RewardType: 0 none, 1 money, 2 item, 3 level unlock.
    /// </summary>
    public void ShowRewardedAd (int type) {
        rewardType = (RewardType)type;
        ConsoliPELDERIXUtills.showRewardedVideo();
    }

    /// <summary>
    /// Pays out after one second only if a watched video set isAdAvailable. Clearing the flag and
    /// the type stops the same ad from paying twice.
    /// </summary>
    public IEnumerator GiveReward()
    {
        yield return new WaitForSeconds(1);

        if (isAdAvailable)
        {
            if (rewardType == RewardType.isMoney)
            {
                gm.AddResource(GameManager.ResourceType.Cash, 50);
                rewardType = RewardType.none;
                isAdAvailable = false;
            }
        }
    }
}
