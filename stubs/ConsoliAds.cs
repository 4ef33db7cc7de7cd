// Stand-in for the ConsoliAds ad SDK: no ad is shown here. A rewarded video that was loaded and is
// then shown counts as watched to its end on the next frame, when onRewardedVideoAdCompletedEvent
// is raised, as the SDK raises it once the player has watched.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public static event Action onRewardedVideoAdCompletedEvent;
    readonly HashSet<int> ready = new HashSet<int>();

    public void initialize(bool userConsent) { }

    public void LoadRewarded(int sceneIndex) => ready.Add(sceneIndex);

    public void ShowRewardedVideo(int sceneIndex)
    {
        if (!ready.Remove(sceneIndex))
        {
            Debug.Log("ConsoliAds: no rewarded video is ready at " + sceneIndex);
            return;
        }
        Debug.Log("ConsoliAds: rewarded video " + sceneIndex + " watched");
        new GameObject("ConsoliAds video").AddComponent<RewardedVideo>();
    }

    public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds: interstitial " + sceneIndex);

    class RewardedVideo : MonoBehaviour
    {
        void Update()
        {
            Destroy(gameObject);
            onRewardedVideoAdCompletedEvent?.Invoke();
        }
    }
}
