/*
 * Moves a helicopter in jumps rather than smoothly. Attack starts a coroutine that puts it at the
 * start airbase and waits the distance to the attack point divided by Speed. It then jumps there,
 * drops maxSoldier pooled enemies, waits out the leg to the end airbase and deactivates itself.
 */
using System;
using System.Collections;
using UnityEngine;

namespace FPSWeapons {
	public enum AircraftWeapons {
		Soldiers
	}

	[Serializable]
	public class CurrentAirCraft {
		public Transform attackTransform;
		public Transform startAirbase;
		public Transform endAirbase;
		public AircraftWeapons weapon;
		public float Speed;
		public int maxSoldier;
	}

	public class AircraftController : MonoBehaviour {
		public CurrentAirCraft metaData;

		public void Attack() {
			StartCoroutine(Fly());
		}

		private IEnumerator Fly() {
			transform.position = metaData.startAirbase.position;
			// In the test scene each leg is about 39.05 long, so a Speed of 10 would wait about
			// 3.9 seconds. A Speed of 0 would wait forever.
			yield return new WaitForSeconds(Vector3.Distance(transform.position, metaData.attackTransform.position) / metaData.Speed);
			transform.position = metaData.attackTransform.position;
			for (int i = 0; i < metaData.maxSoldier; i++) {
				PoolingManager.Instance.getPoolPrefab(PoolObjectType.Enemy, transform.position, transform.localRotation).SetActive(true);
			}
			yield return new WaitForSeconds(Vector3.Distance(transform.position, metaData.endAirbase.position) / metaData.Speed);
			transform.position = metaData.endAirbase.position;
			gameObject.SetActive(false);
		}
	}
}
