/*
 * Marks a spot where an enemy of shadowType can spawn; on Start it adds itself to the current
 * MissionHandler's enemyShadow list, which MissionHandler searches.
 */
using UnityEngine;

namespace FPSWeapons {
	public class ShadowEnemy : MonoBehaviour {
	    public PoolObjectType shadowType;

		// Use this for initialization
		void Start () {
	        GameController.Instance.currentMissionHandler.refObjects.enemyShadow.Add(this);
	    }
	}
}
