/*
 * Plays a one-shot clip taken from clips at the SoundType's value, so clips needs an entry at each
 * type's index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FPSWeapons {
	public class SoundController : MonoBehaviour {
		public enum SoundType {
			Click
		}

		public static SoundController Instance;
		public AudioSource source;
		public List<AudioClip> clips;

		void Awake() {
			Instance = this;
		}

		public void PlaySound(SoundType type) {
			source.PlayOneShot(clips[(int)type]);
		}
	}
}
