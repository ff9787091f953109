// Stand-in for the ad and analytics service: it prints events; no ad can be watched here, so a rewarded video fails unless a test sets it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum RewardType { Gun }
public enum RewardVideoResults { Completed, Failed }

public class AdsManager : MonoBehaviour {
	public static AdsManager Instance;
	internal RewardVideoResults rewardedVideoResult = RewardVideoResults.Failed;
	public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

	void Awake() {
		Instance = this;
	}

	public void SetEventWithParam(string eventName, Dictionary<string, object> parameters) {
		print("Analytics: " + eventName + " " + string.Join(", ", parameters));
	}

	public void OnReplayButton() {
		print("Interstitial ad: replay");
	}

	public void OnHomeButton() {
		print("Interstitial ad: home");
	}

	public void ShowUnityAds_RewardedVideo(RewardType type, int amount) {
		OnRewardedVideoCallBack?.Invoke(rewardedVideoResult, type, amount);
	}
}
