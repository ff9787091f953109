/*
 * Marks a spot where a pickup of PickUpType can appear; on Start it adds itself to the current
 * MissionHandler's shadowPickUp list, which MissionHandler searches.
 */
using UnityEngine;

namespace FPSWeapons {
	public class ShadowPickUp : MonoBehaviour {
	    public InventoryType PickUpType;

		// Use this for initialization
		void Start () {
	        GameController.Instance.currentMissionHandler.refObjects.shadowPickUp.Add(this);
	    }
	}
}
