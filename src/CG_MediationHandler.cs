using UnityEngine;
using GoogleMobileAds.Api;

public class CG_MediationHandler : MonoBehaviour
{
	public static CG_MediationHandler Instance;
	public string rewardedAdUnitId;
	public string interstitialAdUnitId;

	public RewardBasedVideoAd rewardBasedVideo;
	InterstitialAd interstitial;

	void Awake()
	{
		Instance = this;
		rewardBasedVideo = RewardBasedVideoAd.Instance;
	}

	void Start()
	{
		RequestRewardBasedVideo ();
		RequestInterstitial ();
	}

	public void RequestRewardBasedVideo()
	{
		rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (), rewardedAdUnitId);
	}

	// The next video is requested by whoever watched this one, once it closes.
	public void ShowRewardBasedVideo()
	{
		if (rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.Show ();
		}
	}

	void RequestInterstitial()
	{
		interstitial = new InterstitialAd (interstitialAdUnitId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	// An interstitial shows once, so a new one is requested right after it.
	public void ShowInterstitial()
	{
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		}
		RequestInterstitial ();
	}
}
