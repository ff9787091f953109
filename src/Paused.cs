/*
 * Pause menu. Enabling it sets timeScale to 0. Each button plays a click and sets timeScale back
 * to 1, then resumes play, loads scene 0, or reloads the level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FPSWeapons {
	public class Paused : MonoBehaviour {
		void OnEnable() {
			Time.timeScale = 0;
		}

		private void SetSliderValue() {
		}

		public void OnResumeButtonClick() {
			Time.timeScale = 1;
			SetSliderValue();
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			// Resume only hides the pause screen, so play continues from where it stopped.
			GameController.Instance.uiController.SetScreen(UIController.MenuScreen.Type.Pause, false);
		}

		public void OnHomeButtonClick() {
			Time.timeScale = 1;
			SetSliderValue();
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			AdsManager.Instance.OnHomeButton();
			GameController.Instance.uiController.LoadLevel(0);
		}

		public void OnReplayButtonClick() {
			Time.timeScale = 1;
			SetSliderValue();
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			AdsManager.Instance.OnReplayButton();
			GameController.Instance.OnLoadLevelAditive();
		}
	}
}
