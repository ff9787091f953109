/*
 * Runs a mission as a list of steps. Each step waits 1.5 s and shows a popup; when the player
 * answers yes, a handler runs that spawns a pickup or enemies at "shadow" placeholder objects and
 * then unsubscribes itself. Shadow objects add themselves to the refObjects lists on Start. A
 * chosen shadow is deactivated and a pooled object is spawned at its position and rotation. Enemy
 * steps set maxEnemies, and EnemyKilled counts kills up to that target, then resets its counters
 * and starts the next step. A GameOver step, or any value not handled by the switch, completes the
 * mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SkyDiver;

namespace FPSWeapons {
	public class MissionHandler : MonoBehaviour {

		#region Structs

		[System.Serializable]
		public class AirCraft {
			public Transform startAirbase;
			public Transform endAirbase;
			public CurrentAirCraft metaData;
			public float speed = 10f;
			
		}

		[System.Serializable]
		public class Reference{
			public Transform startPos;
			public List<ShadowEnemy> enemyShadow;
			public List<ShadowPickUp> shadowPickUp;
			/// <summary>
			/// Total kills needed to finish a SimpleEnemy step.
			/// </summary>
			public int maxEnemies = 3;
			/// <summary>
			/// Most enemies alive at once during a wave; it is also the kill target for a HeliEnemy
			/// step.
			/// </summary>
			public int maxWaveEnemies = 2;
			/// <summary>
			/// A shadow enemy spawns only when the player is within this distance.
			/// </summary>
			public float maxPlayerDistance = 10f;
			public AirCraft aircraft;
			public LayerMask minMapLayers;
		}

		[System.Serializable]
		public class SkyDiverMission {
			public bool isSkyDiverMission;
			public Transform heliTargetPoint;
			public GameObject skyDiver_Helicopter_Camera;
			public LayerMask minMapLayers;
		}
		#endregion
		/// <summary>
		/// Each value's integer, taken through GetHashCode, is passed to ShowCustomPopUp, so the
		/// order of the values matters.
		/// </summary>
		public enum MissionType {
			PickWeapon,
			PickHealth,
			PickShield,
			HeliEnemy,
			SimpleEnemy,
			GameOver
		}

		[SerializeField]
		private GameObject shadowObjectParent;
		public Reference refObjects;
		[SerializeField]
		private int killedEnemies;
		[SerializeField]
		private int totalKilledEnemies;
		[SerializeField]
		private int maxEnemies;
		[SerializeField]
		private int alertEnemies;
		public SkyDiverMission skyDiverMission;

		[SerializeField]
		private List<MissionType> missions;
		/// <summary>
		/// Index into missions. It goes up with every step and is never reset, so a GameOver step
		/// has to be reached before it passes Count.
		/// </summary>
		private int currentIndex = 0;
		[HideInInspector]
		public MissionType currentMissionType;
		private Transform playerTrans;
		private float playerDistance;

		/// <summary>
		/// The player is looked up in Awake, so GameController and its player must already exist
		/// when this component wakes.
		/// </summary>
		void Awake() {
			playerTrans = GameController.Instance.getPlayer().transform;
		}
		/// <summary>
		/// Holds the enemy most recently spawned by EnemyWaves.
		/// </summary>
		GameObject obj;
		/// <summary>
		/// The running coroutines are kept so that each can be stopped before it is started again.
		/// </summary>
		private IEnumerator missionRoutine, wavesRoutine;

		public void StartGame() {
			GameController.Instance.isGameOver = false;
			shadowObjectParent.SetActive(true);
			// maxEnemies is still 0 at this point, so the kill counter shows 0/0 until an enemy
			// step sets a target.
			UpdateKillCount();
			if (skyDiverMission.isSkyDiverMission) {
				SetSkyDiverMission(true);
			} else {
				StarttMission();
			}
	  
		}

		public void StarttMission () {
			GameController.Instance.minMap.SetTarget(GameController.Instance.playerController.gameObject);
			GameController.Instance.minMap.SetLayerMask(refObjects.minMapLayers);
			NextMission();
		}


		/// <summary>
		/// Called once per enemy death. With maxEnemies 3, the third kill resets all three counters
		/// and queues the next step, so the UpdateKillCount that follows shows 0/0.
		/// </summary>
		public void EnemyKilled(){
			alertEnemies--;
			killedEnemies++;
			totalKilledEnemies++;
			print("Alert Enemies :"+alertEnemies+ "/b Killed Enemies :"+killedEnemies+"/b max Enemies :"+maxEnemies);
			if (killedEnemies >= maxEnemies){
				alertEnemies = 0;
				killedEnemies = 0;
				maxEnemies = 0;
				NextMission();
			}
			UpdateKillCount();
		}

		private void UpdateKillCount() {
			GameController.Instance.uiController.ShowKillCount(killedEnemies, maxEnemies);
		}

		public int getTotalEnemiesKilled(){
			return totalKilledEnemies;
		}
		/// <summary>
		/// index becomes the number of soldiers to drop, and attackTransform is where they attack.
		/// </summary>
		public void DropSoldiers (int index, Transform attackTransform){
			AircraftController helicopter = PoolingManager.Instance.getPoolPrefab(PoolObjectType.Helicopter, refObjects.aircraft.startAirbase.position , refObjects.aircraft.startAirbase.localRotation).GetComponent<AircraftController>();

			// Nothing is dropped when the pooled object has no AircraftController.
			if (helicopter) {
				refObjects.aircraft.metaData.attackTransform = attackTransform;
				refObjects.aircraft.metaData.weapon = AircraftWeapons.Soldiers;
				refObjects.aircraft.metaData.startAirbase = refObjects.aircraft.startAirbase;
				refObjects.aircraft.metaData.endAirbase = refObjects.aircraft.endAirbase;
				refObjects.aircraft.metaData.Speed = refObjects.aircraft.speed;
				refObjects.aircraft.metaData.maxSoldier = index;
				helicopter.metaData = refObjects.aircraft.metaData;
				helicopter.gameObject.SetActive (true);
				helicopter.Attack ();
			}
		}

		/// <summary>
		/// Only the true case does anything. It hides the FPS rig, shows the helicopter camera, and
		/// adds the FPS root to the SkyDiver lists so it is toggled, rotated and moved with the sky
		/// diver.
		/// </summary>
		private void SetSkyDiverMission (bool isTrue) {
			if (isTrue) {
				GameController.Instance.uiController.SetSkyDiverHud ();
				GameController.Instance.MainFPS.SetActive (!isTrue);
				skyDiverMission.skyDiver_Helicopter_Camera.SetActive (isTrue);
				SkyDiver.SkyDiver.Instance.ActiveOrDeactiveObjs.Add (GameController.Instance.MainFPS);
				SkyDiver.SkyDiver.Instance.RotationObjects.Add (GameController.Instance.MainFPS.transform);
				SkyDiver.SkyDiver.Instance.PostionObjects.Add (GameController.Instance.MainFPS.transform);
				GameController.Instance.minMap.SetLayerMask(skyDiverMission.minMapLayers);
			}
		}

		public void NextMission () {
			// Any step still waiting is stopped first, so two steps never run at once.
			if (missionRoutine != null) StopCoroutine(missionRoutine);
			StartCoroutine(missionRoutine = CurrentMission());
		}

		/// <summary>
		/// After 1.5 s it reads the next step and advances the index. For interactive steps it
		/// subscribes a handler to the popup's yes event; each handler removes itself when it runs.
		/// </summary>
		private IEnumerator CurrentMission (){
			yield return new WaitForSeconds(1.5f);
			currentMissionType = missions [currentIndex];
			currentIndex++;
			switch (currentMissionType) {
				case MissionType.PickWeapon:
					GameController.Instance.uiController.CustomPopUpEventYes += PickWeapon;
					GameController.Instance.uiController.ShowCustomPopUp ("Pick Weapon", currentMissionType.GetHashCode(), "WEAPON");
					break;
				case MissionType.PickShield:
					GameController.Instance.uiController.CustomPopUpEventYes += PickUpShield;
					GameController.Instance.uiController.ShowCustomPopUp ("Shield", currentMissionType.GetHashCode(), "SHIELD");
					break;
				case MissionType.PickHealth:
					GameController.Instance.uiController.CustomPopUpEventYes += PickHealth;
					GameController.Instance.uiController.ShowCustomPopUp ("Health", currentMissionType.GetHashCode(), "HEALTH");
					break;
				case MissionType.SimpleEnemy:
					GameController.Instance.uiController.CustomPopUpEventYes += SimpleEnemy;
					GameController.Instance.uiController.ShowCustomPopUp ("Enemies", currentMissionType.GetHashCode(), "ENEMY");
					break;
				case MissionType.HeliEnemy:
					GameController.Instance.uiController.CustomPopUpEventYes += HelicopterEnemy;
					GameController.Instance.uiController.ShowCustomPopUp ("Helicopter", currentMissionType.GetHashCode(), "COMMANDO");
					break;
				case MissionType.GameOver:
					GameController.Instance.isGameOver = true;
					GameController.Instance.MissionCompleted();
					break;
				default:
					GameController.Instance.isGameOver = true;
					GameController.Instance.MissionCompleted();
					break;
			}
			StopCoroutine(CurrentMission());
	    }

		/// <summary>
		/// Finds the nearest active shadow pickup that is neither Health nor Shield. The search
		/// starts at 1000, so shadows farther away are ignored.
		/// </summary>
		private void PickWeapon() {
	        GameObject shadowObj = null;
	        var type = InventoryType.Carbine;
	        var dist = 1000f;

			for (int i = 0; i < refObjects.shadowPickUp.Count; i++) {
				if (refObjects.shadowPickUp[i] && refObjects.shadowPickUp[i].gameObject.activeInHierarchy 
					&& !refObjects.shadowPickUp[i].PickUpType.Equals (InventoryType.Health)
					&& !refObjects.shadowPickUp[i].PickUpType.Equals (InventoryType.Shield)
					&& Vector3.Distance (playerTrans.position, refObjects.shadowPickUp[i].transform.position) < dist) {

	                shadowObj = refObjects.shadowPickUp[i].gameObject;
	                type = refObjects.shadowPickUp[i].PickUpType;
	                dist = Vector3.Distance(playerTrans.position, refObjects.shadowPickUp[i].transform.position);
	            }
	        }
			GameObject obj = null;
			// pick up the specific
			if (shadowObj) {
				shadowObj.SetActive (false);
				obj = PoolingManager.Instance.getPoolPrefab (PoolObjectType.PickUp, shadowObj.transform.position, shadowObj.transform.localRotation);
	        } else { // pick up the random
	            refObjects.shadowPickUp [0].gameObject.SetActive(false);
				obj = PoolingManager.Instance.getPoolPrefab (PoolObjectType.PickUp, refObjects.shadowPickUp[0].transform.position, refObjects.shadowPickUp[0].transform.localRotation);
	        }
			// The pooled pickup is switched on and told which type to display.
			obj.SetActive(true);
			ExtraPickUp pickUp = obj.GetComponent<ExtraPickUp>();
			if (pickUp) {
				pickUp.ShowPickUp(type);
			}
	        GameController.Instance.uiController.CustomPopUpEventYes -= PickWeapon;
	    }

		/// <summary>
		/// Same nearest-shadow search, limited to Health. The fallback uses the first shadow
		/// whatever its own type but still shows Health.
		/// </summary>
		private void PickHealth() {
			GameObject shadowObj = null;
			var type = InventoryType.Health;
			var dist = 1000f;

			for (int i = 0; i < refObjects.shadowPickUp.Count; i++) {
				if (refObjects.shadowPickUp[i] && refObjects.shadowPickUp[i].gameObject.activeInHierarchy 
					&& refObjects.shadowPickUp[i].PickUpType.Equals (InventoryType.Health)
					&& Vector3.Distance (playerTrans.position, refObjects.shadowPickUp[i].transform.position) < dist) {
					shadowObj = refObjects.shadowPickUp[i].gameObject;
					print(dist + "Distance");
					type = refObjects.shadowPickUp[i].PickUpType;
					dist = Vector3.Distance (playerTrans.position, refObjects.shadowPickUp[i].transform.position);
				}
			}
			GameObject obj = null;
			if (shadowObj) {
				shadowObj.SetActive (false);
				obj = PoolingManager.Instance.getPoolPrefab (PoolObjectType.PickUp, shadowObj.transform.position, shadowObj.transform.localRotation);
			} else {
				refObjects.shadowPickUp [0].gameObject.SetActive(false);
				obj = PoolingManager.Instance.getPoolPrefab (PoolObjectType.PickUp, refObjects.shadowPickUp[0].transform.position, refObjects.shadowPickUp[0].transform.localRotation);
			}
			obj.SetActive(true);
			ExtraPickUp pickUp = obj.GetComponent<ExtraPickUp>();
			if (pickUp) {
				pickUp.ShowPickUp(type);
			}
			GameController.Instance.uiController.CustomPopUpEventYes -= PickHealth;
		}

		/// <summary>
		/// Same nearest-shadow search, limited to Shield, with the same fallback to the first
		/// shadow.
		/// </summary>
		private void PickUpShield() {
			GameObject shadowObj = null;
			var type = InventoryType.Shield;
			var dist = 1000f;

			for (int i = 0; i < refObjects.shadowPickUp.Count; i++) {
				if (refObjects.shadowPickUp[i] && refObjects.shadowPickUp[i].gameObject.activeInHierarchy 
					&& refObjects.shadowPickUp[i].PickUpType.Equals (InventoryType.Shield)
					&& Vector3.Distance (playerTrans.position, refObjects.shadowPickUp[i].transform.position) < dist) {
					shadowObj = refObjects.shadowPickUp[i].gameObject;
					type = refObjects.shadowPickUp[i].PickUpType;
					dist = Vector3.Distance (playerTrans.position, refObjects.shadowPickUp[i].transform.position);
				}
			}
			GameObject obj = null;
			if (shadowObj) {
				shadowObj.SetActive (false);
				obj = PoolingManager.Instance.getPoolPrefab (PoolObjectType.PickUp, shadowObj.transform.position, shadowObj.transform.localRotation);
			} else {
				refObjects.shadowPickUp [0].gameObject.SetActive(false);
				obj = PoolingManager.Instance.getPoolPrefab (PoolObjectType.PickUp, refObjects.shadowPickUp[0].transform.position, refObjects.shadowPickUp[0].transform.localRotation);
			}
			obj.SetActive(true);
			ExtraPickUp pickUp = obj.GetComponent<ExtraPickUp>();
			if (pickUp) {
				pickUp.ShowPickUp(type);
			}
			GameController.Instance.uiController.CustomPopUpEventYes -= PickUpShield;
		}

		#region EnemiesWaves

		/// <summary>
		/// The wave starts before maxEnemies is set, but EnemyWaves waits one frame before its
		/// check, so by then the new target is in place.
		/// </summary>
		private void SimpleEnemy() {
			if (wavesRoutine != null) StopCoroutine(wavesRoutine);
			StartCoroutine(wavesRoutine = EnemyWaves());
			maxEnemies = refObjects.maxEnemies;
			UpdateKillCount();
			GameController.Instance.uiController.ShowWeaponIndicator();
			GameController.Instance.uiController.CustomPopUpEventYes -= SimpleEnemy;
		}

		/// <summary>
		/// On each pass, if spawned plus killed is below the target, it spawns at each active Enemy
		/// shadow within range until alertEnemies reaches maxWaveEnemies. It waits 0.5 s after each
		/// spawn and then starts itself again. With a target of 3 and a cap of 2, it spawns 2,
		/// checks every frame until one dies, then spawns the third. When the target is covered, it
		/// reactivates all hidden shadows and stops.
		/// </summary>
		private IEnumerator EnemyWaves (){
	        yield return null;
			if (alertEnemies + killedEnemies < maxEnemies) {
	            for (int i = 0; i < refObjects.enemyShadow.Count; i++) {
					if (refObjects.enemyShadow[i] && refObjects.enemyShadow[i].gameObject.activeInHierarchy 
						&& refObjects.enemyShadow[i].shadowType.Equals (PoolObjectType.Enemy)) {
	                    playerDistance = Vector3.Distance(playerTrans.position, refObjects.enemyShadow[i].transform.position);
						if (playerDistance <= refObjects.maxPlayerDistance && alertEnemies < refObjects.maxWaveEnemies) {
	                        refObjects.enemyShadow[i].gameObject.SetActive(false);
	                        alertEnemies++;
							obj = PoolingManager.Instance.getPoolPrefab (PoolObjectType.Enemy, refObjects.enemyShadow [i].transform.position, refObjects.enemyShadow [i].transform.localRotation);
							obj.SetActive(true);
							yield return new WaitForSeconds(0.5f);
						}
					}
				}
	            StopCoroutine(EnemyWaves());
				// The new run is stored in wavesRoutine so that SimpleEnemy can still stop it.
				StartCoroutine(wavesRoutine = EnemyWaves());
			} else {
				foreach (ShadowEnemy item in refObjects.enemyShadow) {
					if (item && !item.gameObject.activeInHierarchy) {
	                    item.gameObject.SetActive(true);
	                }
				}
				StopCoroutine (EnemyWaves ());
			}
	    }

		/// <summary>
		/// The target is maxWaveEnemies. It finds the nearest Helicopter shadow, including inactive
		/// ones, drops that many soldiers there and counts them all as alert at once. If there is
		/// no such shadow, it skips to the next step.
		/// </summary>
		private void HelicopterEnemy() {
			maxEnemies = refObjects.maxWaveEnemies;
			UpdateKillCount();
			GameObject shadowObj = null;
			var type = PoolObjectType.Helicopter;
			var dist = 1000f;
			for (int i = 0; i < refObjects.enemyShadow.Count; i++) {
				if (refObjects.enemyShadow[i] && refObjects.enemyShadow[i].shadowType.Equals (type)
					&& Vector3.Distance (playerTrans.position, refObjects.enemyShadow[i].transform.position) < dist) {
	                shadowObj = refObjects.enemyShadow[i].gameObject;
	                type = refObjects.enemyShadow[i].shadowType;
	                dist = Vector3.Distance(playerTrans.position, refObjects.enemyShadow[i].transform.position);
	            }
	        }
	        if (shadowObj) {
				DropSoldiers(maxEnemies, shadowObj.transform);
				alertEnemies = maxEnemies;
	        } else{
	            NextMission();
	        }
			GameController.Instance.uiController.ShowWeaponIndicator();
			GameController.Instance.uiController.CustomPopUpEventYes -= HelicopterEnemy;
		}

		#endregion
	}
}
