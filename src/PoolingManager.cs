/*
 * Reuses objects by type. Each type gets its own list on its first request, and a request returns
 * the list's first inactive object, or else instantiates prefabs[(int)type] and adds it. The
 * object is placed but not activated, so the caller must activate it, and an active object is
 * never handed out again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FPSWeapons {
	public enum PoolObjectType {
		Enemy,
		Helicopter,
		PickUp
	}

	public class PoolingManager : MonoBehaviour {
		public static PoolingManager Instance;
		// one prefab for each PoolObjectType, in its order
		public List<GameObject> prefabs;
		private Dictionary<PoolObjectType, List<GameObject>> pool = new Dictionary<PoolObjectType, List<GameObject>>();

		void Awake() {
			Instance = this;
		}

		public GameObject getPoolPrefab(PoolObjectType type, Vector3 position, Quaternion rotation) {
			if (!pool.ContainsKey(type)) {
				pool[type] = new List<GameObject>();
			}
			GameObject obj = pool[type].Find(o => !o.activeSelf);
			if (!obj) {
				obj = Instantiate(prefabs[(int)type]);
				pool[type].Add(obj);
			}
			obj.transform.position = position;
			obj.transform.localRotation = rotation;
			return obj;
		}
	}
}
