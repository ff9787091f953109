/*
 * Holds the scene-wide references and a static Instance, which Awake sets, so no other code may
 * use Instance before Awake. Start reads the saved CurrentMission, using 1 when none is saved,
 * notes the start time and then starts the mission handler. The handler must therefore be fully
 * set up before Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FPSWeapons {
	public class GameController : MonoBehaviour {
		public static GameController Instance;
		public MissionHandler currentMissionHandler;
		public PlayerController playerController;
		public UIController uiController;
		public MiniMap minMap;
		public GameObject MainFPS;
		[HideInInspector]
		public int missionNo;
		[HideInInspector]
		public float gameStartTime;
		[HideInInspector]
		public bool isGameOver;

		void Awake() {
			Instance = this;
		}

		void Start() {
			missionNo = PlayerPrefs.GetInt("CurrentMission", 1);
			gameStartTime = Time.realtimeSinceStartup;
			currentMissionHandler.StartGame();
		}

		public GameObject getPlayer() {
			return playerController.gameObject;
		}

		public void MissionCompleted() {
			uiController.SetScreen(UIController.MenuScreen.Type.MissionComplete, true);
		}

		public void OnLoadLevelAditive() {
			SceneManager.LoadScene(missionNo, LoadSceneMode.Additive);
		}
	}
}
