/*
 * Runs the game from a console: the arguments pick the mission number, whether it is a sky-diver
 * mission and the list of steps, and each input line then becomes one player action on the built
 * Scene. Show prints what a player would see after each action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FPSWeapons;

// The start: the host's part. Arguments: the steps, the mission's number, SkyDiver. Then one player action a line.
var steps = new List<MissionHandler.MissionType>();
bool skyDiver = false;
foreach (string arg in args) {
	// A number only saves CurrentMission, and it must be saved before the Scene below is built,
	// because building it runs GameController's Start, which reads it. Any word other than
	// SkyDiver must name a MissionType, or Enum.Parse throws.
	if (int.TryParse(arg, out int mission)) PlayerPrefs.SetInt("CurrentMission", mission);
	else if (arg == "SkyDiver") skyDiver = true;
	else steps.Add(Enum.Parse<MissionHandler.MissionType>(arg));
}
// With no step names, each kind of step runs once, ending with GameOver.
if (steps.Count == 0) {
	steps = "PickWeapon PickHealth PickShield SimpleEnemy HeliEnemy GameOver".Split(' ').Select(Enum.Parse<MissionHandler.MissionType>).ToList();
}
var scene = new Scene(steps, skyDiver);
var ui = scene.ui;
var completed = scene.completed;
Show();
string line;
while ((line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	bool pauseOpen = scene.paused.gameObject.activeSelf, completedOpen = completed.gameObject.activeSelf;
	// The cases are tried from top to bottom, so "home" goes to the pause screen when it and the
	// completed screen are both open. "land" is offered only while the FPS rig is off. "wait 1.5"
	// plays 15 frames of 0.1 seconds. A word whose screen is closed gives null.
	Action act = words[0] switch {
		"wait" => () => Scene.Play(float.Parse(words[1])),
		"yes" when ui.screens[2].screen.activeSelf => ui.OnPopUpYesButtonClick,
		"pick" when Scene.PickUps().Length > 0 => scene.Pick,
		"kill" when Scene.Enemies().Length > 0 => scene.Kill,
		"land" when !scene.game.MainFPS.activeSelf => scene.diver.Landed,
		"pause" => () => ui.SetScreen(UIController.MenuScreen.Type.Pause, true),
		"resume" when pauseOpen => scene.paused.OnResumeButtonClick,
		"replay" when pauseOpen => scene.paused.OnReplayButtonClick,
		"home" when pauseOpen => scene.paused.OnHomeButtonClick,
		"home" when completedOpen => completed.OnHomeButtonClick,
		"video" when completedOpen => completed.OnWatchVideoClick,
		"restart" when completedOpen => completed.OnRestartButtonClick,
		"next" when completedOpen => completed.OnNextButtonClick,
		_ => null
	};
	Console.WriteLine("> " + line);
	if (act == null) Console.WriteLine("Nothing on screen for that.");
	else act();
	Show();
}

// The pop-up is printed only while it is open, with the index of its one active icon, or -1 when
// none is active. A time scale of 0 is shown as frozen.
void Show() {
	if (ui.screens[2].screen.activeSelf) {
		Console.WriteLine($"Popup: {ui.popUpTitle.text} - {ui.popUpMessage.text} (icon {ui.popUpIcons.FindIndex(i => i.activeSelf)}) [yes]");
	}
	Console.WriteLine("Kill count: " + ui.killCountText.text + (ui.weaponIndicator.activeSelf ? ", weapon indicator" : "")
		+ (ui.skyDiverHud.activeSelf ? ", sky diver HUD" : "") + (Time.timeScale == 0 ? ", frozen" : ""));
	Console.WriteLine("FPS rig " + (scene.game.MainFPS.activeSelf ? "at " + scene.game.MainFPS.transform.position : "off"));
	foreach (var pickUp in Scene.PickUps()) Console.WriteLine($"Pick-up: {pickUp.type} at {pickUp.transform.position}");
	foreach (var enemy in Scene.Enemies()) Console.WriteLine("Enemy at " + enemy.transform.position);
	foreach (var heli in UnityEngine.Object.FindObjectsOfType<AircraftController>()) Console.WriteLine("Helicopter at " + heli.transform.position);
	if (scene.paused.gameObject.activeSelf) Console.WriteLine("Pause screen [resume, home, replay]");
	if (completed.gameObject.activeSelf) {
		Console.WriteLine($"Mission completed: cash {completed.cashText.text}, gold {completed.goldText.text}, gun {completed.unlockGunText.text}, "
			+ $"time {completed.missionTimeText.text} [video, restart, next, home]");
	}
}
