/*
 * Holds the player's health, which starts at 100 unless set in the editor.
 */
using UnityEngine;

namespace FPSWeapons {
	public class PlayerController : MonoBehaviour {
		[SerializeField]
		private float health = 100;

		public float getHealth() {
			return health;
		}
	}
}
