using UnityEngine;
using System;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class VideoAdHandler : MonoBehaviour
{
	public static VideoAdHandler Instance;
	static Action callBack = null;
	static Action failedCallback = null;
	static Action startCallback = null;

	void Awake()
	{
		Instance = this;
	}

	public void ShowRewardVideo(Action cb)
	{
		if (IsRewardedVideoAvailable ()) {
			ShowRewardVideo (cb, null);
		} else {
			CG_MediationHandler.Instance.RequestRewardBasedVideo ();
		}
	}

	public void ShowRewardVideo(Action onComplete, Action onFail, Action onStart = null)
	{
		if (IsRewardedVideoAvailable ()) {
			// Stored statically, so a new show overwrites callbacks still pending from an earlier
			// one.
			callBack = onComplete;
			failedCallback = onFail;

			// Subscribed on each show; OnVideoClosed removes them again.
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += OnVideoCompleted;
			CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += OnVideoClosed;
			CG_MediationHandler.Instance.ShowRewardBasedVideo ();
			// An omitted onStart keeps any earlier start callback.
			if (onStart != null) {
				startCallback = onStart;
			}
		} else {
			CG_MediationHandler.Instance.RequestRewardBasedVideo ();
		}
	}

	//called when the video is closed
	void OnVideoClosed(object sender, EventArgs args)
	{
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= OnVideoCompleted;
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= OnVideoClosed;
		// Closed before the reward: the fail callback runs (after a reward it is already cleared).
		OnVideoFailed (null);
		// Requests the next ad after closing so a later show can find one loaded.
		CG_MediationHandler.Instance.RequestRewardBasedVideo ();
        print("VideAdhandler: -OnVideoCompleted");
	}

	void OnStartCallback(string value)
	{
		if (startCallback != null) {
			startCallback ();
		}
		startCallback = null;
	}

	//called when the user is rewarded for a video
	void OnVideoCompleted(object sender, Reward args)
	{
		if (callBack != null) {
            callBack ();
		}
		// Cleared so a later reward cannot run this show's callbacks.
		callBack = null;
		failedCallback = null;
		startCallback = null;
	}

	//called when a video fails
	void OnVideoFailed(string name)
	{
        if (failedCallback != null) {
            failedCallback ();
		}
		callBack = null;
		failedCallback = null;
		startCallback = null;
	}

	// to check whether a video is available
	public bool IsRewardedVideoAvailable ()
	{
		bool a = false;
		// Without a mediation handler, no ad counts as available.
		if (CG_MediationHandler.Instance != null) {
			a = CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded ();
		}
		return a;
	}
}
