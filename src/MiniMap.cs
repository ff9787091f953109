/*
 * Keeps a camera above a target: each Update copies the target's x and z but keeps the camera's
 * own height, so a target at (5,0,7) puts a map at height 50 at (5,50,7).
 */
using UnityEngine;

namespace FPSWeapons {
	public class MiniMap : MonoBehaviour {
		private GameObject target;

		public void SetTarget(GameObject target) {
			this.target = target;
		}

		public void SetLayerMask(LayerMask layers) {
			GetComponent<Camera>().cullingMask = layers;
		}

		void Update() {
			if (target) {
				Vector3 position = target.transform.position;
				transform.position = new Vector3(position.x, transform.position.y, position.z);
			}
		}
	}
}
