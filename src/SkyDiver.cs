/*
 * Landed copies the diver's rotation and position onto the listed transforms and flips each listed
 * object's active state, so a second call undoes the first. It then starts the mission through
 * GameController.Instance, which must already be set.
 */
using System.Collections.Generic;
using UnityEngine;
using FPSWeapons;

namespace SkyDiver {
	public class SkyDiver : MonoBehaviour {
		public static SkyDiver Instance;
		public List<GameObject> ActiveOrDeactiveObjs;
		public List<Transform> RotationObjects;
		public List<Transform> PostionObjects;

		void Awake() {
			Instance = this;
		}

		// the ground's collision calls it when the diver lands
		public void Landed() {
			foreach (Transform obj in RotationObjects) {
				obj.localRotation = transform.localRotation;
			}
			foreach (Transform obj in PostionObjects) {
				obj.position = transform.position;
			}
			foreach (GameObject obj in ActiveOrDeactiveObjs) {
				obj.SetActive(!obj.activeSelf);
			}
			GameController.Instance.currentMissionHandler.StarttMission();
		}
	}
}
