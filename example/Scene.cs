/*
 * Builds the objects and references the game's code expects, all under a root kept inactive until
 * the last line. Activating the root then runs every Awake and then every Start, with all fields
 * already filled. The pool prefabs sit outside the root and stay inactive, so only their clones
 * come alive. The static helpers play time in 0.1-second frames, find live pick-ups and enemies,
 * and act for the player who picks one up or kills one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using FPSWeapons;
using Screen = FPSWeapons.UIController.MenuScreen;

// What the game's Unity scene would hold, built under an inactive root and then activated, as Unity's loader does.
public class Scene {
	public GameController game;
	public UIController ui;
	public MissionHandler handler;
	public Paused paused;
	public MissionCompleted completed;
	public SkyDiver.SkyDiver diver;
	public AdsManager ads;
	public MiniMap miniMap;

	public Scene(List<MissionHandler.MissionType> steps, bool skyDiverMission) {
		var root = Make("Scene", null);
		// While the root is inactive, no Awake or Start runs. This matters because
		// GameController's Start calls StartGame on the handler, which needs missions and
		// refObjects already set.
		root.SetActive(false);
		var managers = Make("GameController", root);
		game = managers.AddComponent<GameController>();
		game.uiController = ui = managers.AddComponent<UIController>();
		var sound = managers.AddComponent<SoundController>();
		sound.source = managers.AddComponent<AudioSource>();
		// SoundController indexes clips by SoundType, so Click, value 0, plays this clip.
		sound.clips = new List<AudioClip> { new AudioClip { name = "click" } };
		ads = managers.AddComponent<AdsManager>();
		var pool = managers.AddComponent<PoolingManager>();
		// The order must match PoolObjectType (Enemy, Helicopter, PickUp), because the pool
		// indexes this list by the enum value. The Enemy name also makes its clones
		// "Enemy(Clone)", the name that Enemies searches for.
		pool.prefabs = new List<GameObject> { Make("Enemy", null), Make("Helicopter", null), Make("PickUp", null) };
		pool.prefabs.ForEach(p => p.SetActive(false));
		pool.prefabs[1].AddComponent<AircraftController>();
		pool.prefabs[2].AddComponent<ExtraPickUp>();

		game.MainFPS = Make("FPS Rig", root);
		game.playerController = Add<PlayerController>("Player", game.MainFPS);
		game.minMap = miniMap = Add<MiniMap>("MiniMap", root, 0, 50, 0);
		miniMap.gameObject.AddComponent<Camera>();
		diver = Add<SkyDiver.SkyDiver>("Sky Diver", root, 12, 0, 4);

		var popUp = Make("PopUp", root);
		ui.popUpTitle = Add<Text>("Title", popUp);
		ui.popUpMessage = Add<Text>("Message", popUp);
		ui.popUpIcons = Enumerable.Range(0, 5).Select(i => Make("Icon " + i, popUp)).ToList();
		paused = Add<Paused>("Pause", root);
		completed = Add<MissionCompleted>("Mission Completed", root);
		completed.cashText = Add<Text>("Cash", completed.gameObject);
		completed.goldText = Add<Text>("Gold", completed.gameObject);
		completed.unlockGunText = Add<Text>("Unlocked Gun", completed.gameObject);
		completed.missionTimeText = Add<Text>("Time", completed.gameObject);
		// Program and the tests read ui.screens[2] directly as the pop-up. All three screens start
		// hidden.
		ui.screens = new List<Screen> {
			new Screen { type = Screen.Type.Pause, screen = paused.gameObject },
			new Screen { type = Screen.Type.MissionComplete, screen = completed.gameObject },
			new Screen { type = Screen.Type.PopUp, screen = popUp }
		};
		ui.screens.ForEach(s => s.screen.SetActive(false));
		ui.fpsHud = Make("FPS HUD", root);
		ui.killCountText = Add<Text>("Kill Count", ui.fpsHud);
		ui.weaponIndicator = Make("Weapon Indicator", ui.fpsHud);
		ui.skyDiverHud = Make("Sky Diver HUD", root);
		var heliCamera = Make("Helicopter Camera", root);
		foreach (var obj in new[] { ui.weaponIndicator, ui.skyDiverHud, heliCamera }) obj.SetActive(false);
		// Landed flips each object in this list, so each one ends opposite to what it was when the
		// diver lands.
		diver.ActiveOrDeactiveObjs = new List<GameObject> { heliCamera, ui.fpsHud, ui.skyDiverHud };
		diver.RotationObjects = new List<Transform>();
		diver.PostionObjects = new List<Transform>();

		handler = Add<MissionHandler>("Mission Handler", root);
		game.currentMissionHandler = handler;
		var shadows = Make("Shadows", root);
		shadows.SetActive(false);
		// Set writes private fields by reflection. If the name is not a non-public instance field
		// declared on the target's type, GetField returns null and the call throws.
		Set(handler, "shadowObjectParent", shadows);
		Set(handler, "missions", steps);
		// The shadow lists start empty. The first test expects them to hold the four pick-up
		// shadows and five enemy shadows placed under Shadows below once the handler has started.
		handler.refObjects = new MissionHandler.Reference {
			enemyShadow = new List<ShadowEnemy>(),
			shadowPickUp = new List<ShadowPickUp>(),
			minMapLayers = new LayerMask { value = 3 },
			aircraft = new MissionHandler.AirCraft {
				startAirbase = Make("Start Airbase", root, -30, 20, 0).transform,
				endAirbase = Make("End Airbase", root, 30, 20, 0).transform,
				metaData = new CurrentAirCraft()
			}
		};
		handler.skyDiverMission = new MissionHandler.SkyDiverMission {
			isSkyDiverMission = skyDiverMission,
			skyDiver_Helicopter_Camera = heliCamera,
			minMapLayers = new LayerMask { value = 8 }
		};
		// Seen from the rig at the origin, the AK47 shadow is 3 away and the Sniper shadow is 20
		// away, so the nearest-shadow test expects the AK47 one.
		Add<ShadowPickUp>("Weapon Shadow", shadows, 3, 0, 0).PickUpType = InventoryType.AK47;
		Add<ShadowPickUp>("Weapon Shadow", shadows, 20, 0, 0).PickUpType = InventoryType.Sniper;
		Add<ShadowPickUp>("Health Shadow", shadows, 0, 0, 6).PickUpType = InventoryType.Health;
		Add<ShadowPickUp>("Shield Shadow", shadows, -8, 0, 0).PickUpType = InventoryType.Shield;
		// Three of these lie within 10 of the origin: (6,0) at 6, (0,-7) at 7 and (-5,5) at about
		// 7.07. The one at (40,0) lies outside that range, and the wave test relies on this.
		foreach (var (x, z) in new[] { (40, 0), (6, 0), (0, -7), (-5, 5) }) {
			Add<ShadowEnemy>("Enemy Shadow", shadows, x, 0, z).shadowType = PoolObjectType.Enemy;
		}
		Add<ShadowEnemy>("Helicopter Shadow", shadows, 0, 0, 15).shadowType = PoolObjectType.Helicopter;
		root.SetActive(true);
	}

	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0) {
		var obj = new GameObject(name);
		obj.transform.parent = parent ? parent.transform : null;
		obj.transform.position = new Vector3(x, y, z);
		return obj;
	}

	static T Add<T>(string name, GameObject parent, float x = 0, float y = 0, float z = 0) where T : Component, new() {
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// Plays Math.Round(seconds * 10) frames: 1.5 gives 15 frames, 1.4 gives 14, and anything under
	/// 0.05 gives none.
	/// </summary>
	public static void Play(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 10); i++) Engine.Frame(0.1f);
	}

	public static ExtraPickUp[] PickUps() {
		return UnityEngine.Object.FindObjectsOfType<ExtraPickUp>();
	}

	/// <summary>
	/// Enemy clones carry no component of their own, so they are found by name, and only those
	/// active in the hierarchy count.
	/// </summary>
	public static GameObject[] Enemies() {
		return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Enemy(Clone)").ToArray();
	}

	// The player collects the pick-up; no collecting code exists in the game.
	public void Pick() {
		PickUps()[0].gameObject.SetActive(false);
		handler.NextMission();
	}

	// An enemy dies; no enemy code exists in the game.
	public void Kill() {
		// Takes the first live enemy, so at least one must exist, which Program checks before
		// calling.
		Enemies()[0].SetActive(false);
		handler.EnemyKilled();
	}
}
