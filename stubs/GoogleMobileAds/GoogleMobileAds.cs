// Stands in for the Google Mobile Ads SDK (GoogleMobileAds.Api); its two event-arg classes sit in
// src/GoogleMobileAds/Api. An ad loads at once when requested and stays loaded until shown.
// Showing the rewarded video raises OnAdRewarded, then OnAdClosed, the next frame; an interstitial
// show is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    /// <summary>What a watched rewarded video gives.</summary>
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>A native ad of a custom template (named by CustomNativeEventArgs).</summary>
    public class CustomNativeTemplateAd
    {
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        // Static, so a new launch (a new test) starts with no ad loaded.
        static bool loaded;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("[ad] rewarded video shown");
            // The SDK reports the reward and the close once the video has played: here, the next frame.
            new GameObject("RewardedVideo").AddComponent<VideoPlayback>().ad = this;
        }

        internal void Finish()
        {
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    class VideoPlayback : MonoBehaviour
    {
        internal RewardBasedVideoAd ad;

        void Update()
        {
            Destroy(gameObject);
            ad.Finish();
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("[ad] interstitial shown");
        }
    }
}
