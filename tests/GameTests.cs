/*
 * Tests the game through the example's Scene, moving time forward with Scene.Play and pressing
 * buttons by calling the UI methods. The engine's objects, routines, prefs and clocks are static,
 * so the constructor, which xUnit runs again for every test, clears them. A step's pop-up comes
 * 1.5 seconds after the step begins, which is why Yes plays 1.5 seconds before clicking.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using FPSWeapons;
using Xunit;
using static FPSWeapons.MissionHandler.MissionType;

public class GameTests {
	Scene scene;
	/// <summary>
	/// Gives the pop-up's title while the pop-up is shown and null otherwise, so one assertion
	/// checks both.
	/// </summary>
	string PopUp => scene.ui.screens[2].screen.activeSelf ? scene.ui.popUpTitle.text : null;
	string KillCount => scene.ui.killCountText.text;

	public GameTests() {
		Engine.Reset();
	}

	void Start(params MissionHandler.MissionType[] steps) {
		scene = new Scene(steps.ToList(), false);
	}

	void Yes() {
		Scene.Play(1.5f);
		scene.ui.OnPopUpYesButtonClick();
	}

	[Fact]
	public void StartingAMissionShowsTheFirstPopUpAfterOneAndAHalfSeconds() {
		Start(PickWeapon);
		Assert.Equal("0/0", KillCount);
		Assert.Equal((4, 5), (scene.handler.refObjects.shadowPickUp.Count, scene.handler.refObjects.enemyShadow.Count));
		Assert.Equal(3, scene.miniMap.GetComponent<Camera>().cullingMask);
		// Fourteen frames leave the pop-up hidden and the fifteenth shows it. Moving the rig just
		// before that last frame lets the same frame show the mini-map following it at height 50.
		Scene.Play(1.4f);
		Assert.Null(PopUp);
		scene.game.MainFPS.transform.position = new Vector3(5, 0, 7);
		Scene.Play(0.1f);
		Assert.Equal("Pick Weapon", PopUp);
		Assert.Equal(new Vector3(5, 50, 7), scene.miniMap.transform.position);
	}

	[Fact]
	public void SkyDiverMissionStartsTheStepsWhereTheDiverLands() {
		scene = new Scene(new() { PickWeapon }, true);
		// Before landing, the sky-diver view is on and the FPS view is off, and no step begins
		// even after 3 seconds. Only Landed starts the 1.5-second wait.
		Assert.True(scene.ui.skyDiverHud.activeSelf && scene.handler.skyDiverMission.skyDiver_Helicopter_Camera.activeSelf);
		Assert.False(scene.ui.fpsHud.activeSelf || scene.game.MainFPS.activeSelf);
		Scene.Play(3);
		Assert.Null(PopUp);
		scene.diver.Landed();
		Assert.True(scene.game.MainFPS.activeSelf);
		Assert.Equal(scene.diver.transform.position, scene.game.getPlayer().transform.position);
		Scene.Play(1.5f);
		Assert.Equal("Pick Weapon", PopUp);
	}

	[Fact]
	public void StepsComeInOrderAndYesRunsOnlyTheCurrentOne() {
		Start(PickHealth, PickShield);
		Scene.Play(1);
		// A NextMission call at 1 second, before any pop-up, still leaves Health as the step shown
		// 1.5 seconds later. No pick-up appears until yes is clicked.
		scene.handler.NextMission();
		Scene.Play(1.5f);
		Assert.Equal("Health", PopUp);
		Assert.Empty(Scene.PickUps());
		scene.ui.OnPopUpYesButtonClick();
		Assert.Null(PopUp);
		scene.Pick();
		Yes();
		Assert.Equal(2, scene.ui.popUpIcons.FindIndex(i => i.activeSelf));
		Assert.Equal(InventoryType.Shield, Scene.PickUps().Single().type);
	}

	[Theory]
	[InlineData(PickWeapon, InventoryType.AK47, 3, 0)]
	[InlineData(PickHealth, InventoryType.Health, 0, 6)]
	[InlineData(PickShield, InventoryType.Shield, -8, 0)]
	public void PickUpAppearsAtTheNearestShadowOfItsKind(MissionHandler.MissionType step, InventoryType type, float x, float z) {
		Start(step);
		Yes();
		var pickUp = Scene.PickUps().Single();
		Assert.Equal((type, new Vector3(x, 0, z)), (pickUp.type, pickUp.transform.position));
		Assert.DoesNotContain(scene.handler.refObjects.shadowPickUp, s => s.gameObject.activeSelf && s.transform.position.Equals(pickUp.transform.position));
	}

	[Fact]
	public void PickWeaponWithoutAWeaponShadowTakesTheFirstShadowAsACarbine() {
		Start(PickWeapon);
		var shadows = scene.handler.refObjects.shadowPickUp;
		// Hides the AK47 and Sniper shadows, the only ones past Shield. With no weapon shadow
		// left, the pick-up comes as a Carbine at the list's first shadow.
		shadows.Where(s => s.PickUpType > InventoryType.Shield).ToList().ForEach(s => s.gameObject.SetActive(false));
		Yes();
		var pickUp = Scene.PickUps().Single();
		Assert.Equal((InventoryType.Carbine, shadows[0].transform.position), (pickUp.type, pickUp.transform.position));
	}

	[Fact]
	public void EnemyWavesWakeOnlyNearShadowsAndNoMoreThanAWaveAtOnce() {
		Start(SimpleEnemy);
		Yes();
		Assert.Equal("0/3", KillCount);
		Assert.True(scene.ui.weaponIndicator.activeSelf);
		Scene.Play(3);
		Assert.Equal(2, Scene.Enemies().Length);
		Assert.Equal(2, scene.handler.refObjects.enemyShadow.Count(s => !s.gameObject.activeSelf));
		// Of the three shadows within 10, only two get enemies at once, and those two shadows go
		// inactive. After a kill, two enemies stand again and every shadow is active again.
		Assert.All(Scene.Enemies(), e => Assert.True(Vector3.Distance(e.transform.position, default) <= 10));
		scene.Kill();
		Scene.Play(3);
		Assert.Equal(2, Scene.Enemies().Length);
		Assert.All(scene.handler.refObjects.enemyShadow, s => Assert.True(s.gameObject.activeSelf));
	}

	[Fact]
	public void OnlyTheLastKillStartsTheNextStep() {
		Start(SimpleEnemy, PickShield);
		Yes();
		Scene.Play(1);
		scene.Kill();
		Scene.Play(1);
		scene.Kill();
		Scene.Play(1.5f);
		// The count of 0/3 means three kills are needed, and two are not enough to bring the next
		// pop-up.
		Assert.Equal("2/3", KillCount);
		Assert.Null(PopUp);
		scene.Kill();
		Scene.Play(1.5f);
		Assert.Equal("Shield", PopUp);
	}

	[Fact]
	public void AWaveKilledAtOnceStillLetsTheNextWaveCome() {
		Start(SimpleEnemy, SimpleEnemy);
		Yes();
		Scene.Play(1);
		scene.Kill();
		scene.Kill();
		// Both enemies of the first wave die in one frame. The third Kill would throw on an empty
		// array unless a new enemy arrives within 0.1 seconds.
		Scene.Play(0.1f);
		scene.Kill();
		Yes();
		Scene.Play(1);
		Assert.Equal(2, Scene.Enemies().Length);
	}

	[Fact]
	public void HelicopterDropsTheWaveAtItsShadowAndFliesOn() {
		Start(HeliEnemy, PickShield);
		Yes();
		Assert.Equal("0/2", KillCount);
		var helicopter = Object.FindObjectsOfType<AircraftController>().Single();
		Assert.Equal(new Vector3(-30, 20, 0), helicopter.transform.position);
		// Each leg, from the start airbase to the shadow at (0,0,15) and from there to the end
		// airbase, is about 39.05 long. The test expects each leg to finish within 4 seconds and
		// the two enemies to be dropped at the shadow.
		Scene.Play(4);
		Assert.Equal(new[] { new Vector3(0, 0, 15), new Vector3(0, 0, 15) }, Scene.Enemies().Select(e => e.transform.position));
		Scene.Play(4);
		Assert.False(helicopter.gameObject.activeSelf);
		scene.Kill();
		scene.Kill();
		Scene.Play(1.5f);
		Assert.Equal("Shield", PopUp);
	}

	[Fact]
	public void HelicopterStepWithoutAHelicopterShadowGoesOn() {
		Start(HeliEnemy, PickShield);
		// With the helicopter shadow removed from the list, the step moves straight on and no
		// helicopter is spawned.
		scene.handler.refObjects.enemyShadow.RemoveAll(s => s.shadowType == PoolObjectType.Helicopter);
		Yes();
		Scene.Play(1.5f);
		Assert.Equal("Shield", PopUp);
		Assert.Empty(Object.FindObjectsOfType<AircraftController>());
	}

	[Theory]
	[InlineData(1, 1, 2, "Uzi")]
	[InlineData(17, 20, 20, "Shotgun")]
	public void MissionCompletedUnlocksThePaysAndNamesTheGun(int mission, int unlocked, int unlockedAfter, string gun) {
		PlayerPrefs.SetInt("CurrentMission", mission);
		PlayerPrefs.SetInt("UnlockedMission", unlocked);
		PlayerPrefs.SetInt("TotalCash", 50);
		Start(HeliEnemy, GameOver);
		Yes();
		Scene.Play(4.5f);
		scene.Kill();
		scene.Kill();
		Scene.Play(1.5f);
		var completed = scene.completed;
		Assert.True(completed.gameObject.activeSelf);
		Assert.Equal(("200", "2", gun, "00:00:07"), (completed.cashText.text, completed.goldText.text, completed.unlockGunText.text, completed.missionTimeText.text));
		Assert.Equal((unlockedAfter, 250, 2), (PlayerPrefs.GetInt("UnlockedMission"), PlayerPrefs.GetInt("TotalCash"), PlayerPrefs.GetInt("TotalGold")));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void WatchVideoUnlocksTheGunOnlyWhenTheAdIsCompleted() {
		// With no CurrentMission saved the mission is 1, whose gun is Uzi. The AdsManager's
		// default Failed result leaves the gun locked, and only a Completed result unlocks it.
		Start(GameOver);
		Scene.Play(1.5f);
		scene.completed.OnWatchVideoClick();
		Assert.Equal(0, PlayerPrefs.GetInt("Uzi"));
		scene.ads.rewardedVideoResult = RewardVideoResults.Completed;
		scene.completed.OnWatchVideoClick();
		Assert.Equal(1, PlayerPrefs.GetInt("Uzi"));
	}

	[Fact]
	public void MissionCompletedButtonsLoadTheirLevels() {
		PlayerPrefs.SetInt("CurrentMission", 4);
		Start(GameOver);
		Scene.Play(1.5f);
		scene.completed.OnNextButtonClick();
		// Next loads level 0 and restores the time scale to 1, restart reloads mission 4
		// additively, and home loads level 0.
		Assert.Equal((0, LoadSceneMode.Single, 1f), (SceneManager.lastLevel, SceneManager.lastMode, Time.timeScale));
		scene.completed.OnRestartButtonClick();
		Assert.Equal((4, LoadSceneMode.Additive), (SceneManager.lastLevel, SceneManager.lastMode));
		scene.completed.OnHomeButtonClick();
		Assert.Equal(0, SceneManager.lastLevel);
	}

	[Fact]
	public void PauseFreezesTheStepsUntilResume() {
		PlayerPrefs.SetInt("CurrentMission", 3);
		Start(PickWeapon);
		scene.ui.SetScreen(UIController.MenuScreen.Type.Pause, true);
		// The open pause screen holds the steps back for 3 seconds. After resume, the usual 1.5
		// seconds brings the pop-up.
		Scene.Play(3);
		Assert.Null(PopUp);
		scene.paused.OnResumeButtonClick();
		Assert.False(scene.paused.gameObject.activeSelf);
		Scene.Play(1.5f);
		Assert.Equal("Pick Weapon", PopUp);
		scene.paused.OnReplayButtonClick();
		Assert.Equal((3, LoadSceneMode.Additive), (SceneManager.lastLevel, SceneManager.lastMode));
		scene.paused.OnHomeButtonClick();
		Assert.Equal(0, SceneManager.lastLevel);
	}
}
