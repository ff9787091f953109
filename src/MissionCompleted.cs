/*
 * Shows the mission-complete screen. On start it raises the unlocked-mission count in PlayerPrefs,
 * works out cash and gold from kills and player health, picks the gun to offer, shows the elapsed
 * time and then sets timeScale to 0. Each navigation button sets timeScale back to 1 before it
 * reloads the level or goes home. The rewarded-video handler is subscribed to the ads callback
 * just before the ad is shown and removes itself inside the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FPSWeapons {
	public class MissionCompleted : MonoBehaviour {
		public Text cashText;
		public Text goldText;
		public Text unlockGunText;
		public Text missionTimeText;
		[SerializeField]
		private InventoryType unlockGun;
		private int currentMission;
		private int unlockedMission;

		private void Start() {
			SetMissionCompleteValue();
			AdsManager.Instance.SetEventWithParam ("Mission Completed", new Dictionary<string, object> () {
				{"Mission NO.", GameController.Instance.missionNo}
			});

		}

		public void SetMissionCompleteValue() {

			currentMission = PlayerPrefs.GetInt("CurrentMission", 1);
			unlockedMission = PlayerPrefs.GetInt("UnlockedMission", 1);
			print("current mission " + currentMission + "unlockedMission" + unlockedMission);
			// unlock Next Mission
			if (currentMission >= unlockedMission){
				unlockedMission += 1;
				PlayerPrefs.SetInt("UnlockedMission" , unlockedMission);
			}

			// set score 
			int _score = GameController.Instance.currentMissionHandler.getTotalEnemiesKilled();
			float health = GameController.Instance.playerController.getHealth();
			// Health is cut to an int before multiplying, so 7 kills at health 63.8 gives 7 * 63 =
			// 441 cash; gold is the kill count alone.
			int killedEnemyCash = _score * (int)health;
			int killedEnemyGold = _score;
			GameController.Instance.uiController.SetTotalCash(killedEnemyCash);
			GameController.Instance.uiController.SetTotalGold(killedEnemyGold);

			goldText.text = killedEnemyGold.ToString();
			cashText.text = killedEnemyCash.ToString();
			
			// set unlock gun
			if (currentMission > 15) {
				currentMission -= 15;
			}
			unlockGun = (InventoryType)(currentMission + 2);
			unlockGunText.text = unlockGun.ToString();


			// realtimeSinceStartup keeps running while timeScale is 0, so paused time is counted;
			// TimeSpan.Hours drops whole days.
			float missionCompleteTime = Time.realtimeSinceStartup - GameController.Instance.gameStartTime;
			TimeSpan t = TimeSpan.FromSeconds( missionCompleteTime );
			missionTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);

			// Scaled time stays frozen while this screen is up; the restart, next and home
			// handlers below set it back to 1.
			Time.timeScale = 0;
		}

		public void OnWatchVideoClick() {
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			// Added here and removed in WatchVideoReward, so the handler responds only to the ad
			// started by this click.
			AdsManager.Instance.OnRewardedVideoCallBack += WatchVideoReward;
			// GetHashCode on an enum returns its underlying value, so the gun's number is passed
			// along with the reward type.
			AdsManager.Instance.ShowUnityAds_RewardedVideo (RewardType.Gun, unlockGun.GetHashCode ());
		}


		private void WatchVideoReward (RewardVideoResults result, RewardType type, int ammount){
			if (result.Equals (RewardVideoResults.Completed)) {
				if (type.Equals (RewardType.Gun)) {
					// The gun is marked as owned by storing 1 under its enum name.
					PlayerPrefs.SetInt (unlockGun.ToString (), 1);
				}
				AdsManager.Instance.SetEventWithParam ("Watch Video", new Dictionary<string, object> () {
					{type.ToString (), ammount}
				});
			}
			// The handler is removed whatever the result, so a skipped ad also stops it from
			// listening.
			AdsManager.Instance.OnRewardedVideoCallBack -= WatchVideoReward;
		}

		public void OnRestartButtonClick() {
			Time.timeScale = 1f;
			AdsManager.Instance.OnReplayButton();
			AdsManager.Instance.SetEventWithParam ("Mission Completed", new Dictionary<string, object> () {
					{"Restart Button Click", GameController.Instance.missionNo}
			});
			GameController.Instance.OnLoadLevelAditive ();
		}

		public void OnNextButtonClick() {
			Time.timeScale = 1f;
			AdsManager.Instance.SetEventWithParam ("Mission Completed", new Dictionary<string, object> () {
					{"Next Button Click", GameController.Instance.missionNo}
			});
			AdsManager.Instance.OnHomeButton();
			GameController.Instance.uiController.LoadLevel(0);
		}

		public void OnHomeButtonClick() {
			Time.timeScale = 1f;
			AdsManager.Instance.OnHomeButton();
			AdsManager.Instance.SetEventWithParam ("Mission Completed", new Dictionary<string, object> () {
					{"Home Button Click", GameController.Instance.missionNo}
			});
			GameController.Instance.uiController.LoadLevel(0);
		}
	}
}
