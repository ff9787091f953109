/*
 * Drives the menus and HUD: it shows and hides screens by type, fills the pop-up, and adds cash
 * and gold onto the saved totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace FPSWeapons {
	public class UIController : MonoBehaviour {
		[Serializable]
		public class MenuScreen {
			public enum Type {
				Pause,
				MissionComplete,
				PopUp
			}
			public Type type;
			public GameObject screen;
		}

		public List<MenuScreen> screens;
		public Text popUpTitle;
		public Text popUpMessage;
		public List<GameObject> popUpIcons;
		public Text killCountText;
		public GameObject weaponIndicator;
		public GameObject fpsHud;
		public GameObject skyDiverHud;
		public event Action CustomPopUpEventYes;

		public void SetScreen(MenuScreen.Type type, bool isActive) {
			// If no screen has this type, Find returns null and the call throws.
			screens.Find(s => s.type == type).screen.SetActive(isActive);
		}

		public void ShowCustomPopUp(string title, int icon, string message) {
			popUpTitle.text = title;
			popUpMessage.text = message;
			// Only the icon at the given index is turned on, and an index outside the list, such
			// as -1, leaves every icon off.
			for (int i = 0; i < popUpIcons.Count; i++) {
				popUpIcons[i].SetActive(i == icon);
			}
			SetScreen(MenuScreen.Type.PopUp, true);
		}

		public void OnPopUpYesButtonClick() {
			// The pop-up is hidden before the event runs, so a listener can show a new pop-up and
			// it stays open.
			SetScreen(MenuScreen.Type.PopUp, false);
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			CustomPopUpEventYes?.Invoke();
		}

		public void ShowKillCount(int killed, int max) {
			killCountText.text = killed + "/" + max;
		}

		public void ShowWeaponIndicator() {
			weaponIndicator.SetActive(true);
		}

		public void SetSkyDiverHud() {
			fpsHud.SetActive(false);
			skyDiverHud.SetActive(true);
		}

		public void SetTotalCash(int cash) {
			// Adds onto the saved total, so a saved 50 plus 200 gives 250.
			PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + cash);
		}

		public void SetTotalGold(int gold) {
			PlayerPrefs.SetInt("TotalGold", PlayerPrefs.GetInt("TotalGold") + gold);
		}

		public void LoadLevel(int level) {
			SceneManager.LoadScene(level, LoadSceneMode.Single);
		}
	}
}
