/*
 * A pick-up keeps the InventoryType it shows, and the tests treat every value above Shield as a
 * weapon.
 */
using UnityEngine;

namespace FPSWeapons {
	public enum InventoryType {
		Health,
		Shield,
		Pistol,
		Uzi,
		Shotgun,
		Carbine,
		AK47,
		M4,
		MP5,
		Sniper,
		Famas,
		Scar,
		M16,
		G36,
		Minigun,
		RPG,
		Barrett,
		AWP
	}

	public class ExtraPickUp : MonoBehaviour {
		public InventoryType type;

		public void ShowPickUp(InventoryType type) {
			this.type = type;
		}
	}
}
