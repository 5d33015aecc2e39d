/*
 * Plays the game's scenes end to end through Program.Run's text commands and Program.Find,
 * advancing time by wait, click or a direct Engine.Frame call, and reads results from script
 * fields, PlayerPrefs and the captured console. Engine state lives in static fields, so the
 * constructor resets it before each test and the assembly attribute stops tests from running in
 * parallel. Level and Result set the prefs a scene reads, load it and run two frames: the first
 * swaps the scene in at its end, and the second runs the fresh scripts' Awake, Start and first
 * Update.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays scenes through the start's own layout and commands, with the stand-in's loop.
/// </summary>
public class JobTests {

	StringWriter log = new StringWriter();

	/// <summary>
	/// Resets the shared statics the tests depend on and sends console output, every Debug.Log
	/// included, to log.
	/// </summary>
	public JobTests () {
		GameObject.scene.Clear();
		PlayerPrefs.prefs.Clear();
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Input.held.Clear();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Console.SetOut(log);
	}

	static void Run (params string[] lines) {
		foreach (string line in lines) {
			Program.Run(line);
		}
	}

	static HudCameraScript Level (int level, int controls = 0) {
		Run("pref Level " + level, "pref Controls " + controls, "load Level" + level, "wait 0.04");
		return Program.Find<HudCameraScript>();
	}

	/// <summary>
	/// Earning 150 and TotalEarning 300 are fixed, so a completion that adds one to the other gives
	/// 450.
	/// </summary>
	static GameOver Result (string outcome, int level, int unlocked, int rateUs = 1) {
		Run("pref GameOver " + outcome, "pref Level " + level, "pref UnlockedLevel " + unlocked, "pref RateUs " + rateUs,
			"pref Earning 150", "pref TotalEarning 300", "load Game Over", "wait 0.04");
		return Program.Find<GameOver>();
	}

	[Fact]
	public void LevelStartSetsControlsSoundTimeLivesStripAndOutsideView () {
		// One frame only lays the scene out; the steering objects are hidden before the scripts
		// start, so finding them active after the next frame shows that starting with Controls 0
		// turns them on.
		Run("pref Level 3", "pref Controls 0", "pref Sound 1", "load Level3", "wait 0.02");
		HudCameraScript hud = Program.Find<HudCameraScript>();
		hud.Steering.SetActive(false);
		hud.steering.SetActive(false);
		Run("wait 0.02");
		Assert.True(hud.Steering.activeSelf && hud.steering.activeSelf);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(100, hud.totalTime);
		Assert.Equal(1, hud.lifes);
		Assert.Equal("2D/LevelSelection/Levels Text/l3", hud.levelStrip.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(18, hud.smoothFollowScript.distance);
		Assert.Equal(3, hud.smoothFollowScript.height);
	}

	[Fact]
	public void SteeringIsHiddenOnLevelTwoAndBothByControlsOne () {
		HudCameraScript hud = Level(2);
		Assert.False(hud.Steering.activeSelf);
		Assert.True(hud.steering.activeSelf);
		hud = Level(13, 1);
		Assert.False(hud.Steering.activeSelf || hud.steering.activeSelf);
		Assert.Equal(160, hud.totalTime);
	}

	[Fact]
	public void CountdownEndsInTimeUp () {
		Level(1);
		// Level's 0.04 s plus 99 s (4950 frames) stays in Level1; 55 more frames, 100.14 s in all,
		// reach Game Over.
		Run("wait 99");
		Assert.Equal("Level1", Application.loadedLevelName);
		Run("wait 1.1");
		Assert.Equal("Game Over", Application.loadedLevelName);
		Assert.Equal("TimeUp", PlayerPrefs.GetString("GameOver"));
		Assert.Equal(0, PlayerPrefs.GetInt("Earning"));
	}

	[Fact]
	public void CompletionPaysByTimeLeftAndWinsOverTheLastLife () {
		Level(1);
		Run("wait 30", "set endPosition true", "wait 0.02");
		Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
		Assert.Equal(150, PlayerPrefs.GetInt("Earning"));
		Assert.Equal(69, PlayerPrefs.GetInt("Time"));
		Level(1);
		// Losing the last life and completing the level both happen before the same frame, and
		// completion is the expected outcome.
		Run("call consumeLife", "set endPosition true", "wait 0.02");
		Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
	}

	[Fact]
	public void EarningFollowsTheTimeBar () {
		HudCameraScript hud = Level(1);
		Run("set mytime 40", "wait 0.02");
		Assert.Equal(120, hud.earning);
		Run("set mytime 20", "wait 0.02");
		Assert.Equal(90, hud.earning);
		Level(1);
		Run("set endPosition true", "wait 0.02");
		Assert.Equal(0, PlayerPrefs.GetInt("Earning"));
	}

	[Fact]
	public void LosingTheLastLifeOrHavingNoneGivesCrash () {
		// Level 0 keeps its scene after the lost life; level 26 goes to Game Over within its first
		// two frames with no command.
		Level(0);
		Run("call consumeLife", "wait 0.02");
		Assert.Equal("Level0", Application.loadedLevelName);
		Level(1);
		Run("call consumeLife", "wait 0.02");
		Assert.Equal("Crash", PlayerPrefs.GetString("GameOver"));
		Assert.Equal("Game Over", Application.loadedLevelName);
		Run("pref Level 26", "load Level26", "wait 0.04");
		Assert.Equal("Game Over", Application.loadedLevelName);
	}

	[Fact]
	public void CameraPressesCycleRightLeftAndBehind () {
		Transform camera = Level(7).OutSideCamera.transform;
		Vector3 behind = camera.position;
		// behind is the follow position after Level's frames; each press is read after one frame,
		// and the third must return to it.
		Run("call CameraButton", "wait 0.02");
		Assert.Equal(new[] { -25f, 8f }, new[] { camera.position.x, camera.position.y });
		Run("call CameraButton", "wait 0.02");
		Assert.Equal(new[] { 25f, 8f }, new[] { camera.position.x, camera.position.y });
		Run("call CameraButton", "wait 0.02");
		Assert.Equal(behind, camera.position);
	}

	[Fact]
	public void PauseStopsCountdownAndVehicleUntilResume () {
		HudCameraScript hud = Level(7);
		// UpArrow is held so that an unpaused vehicle would move; the first second lets the pause
		// take hold, and the comparisons cover the second one.
		Run("hold UpArrow", "call PauseButton", "wait 1");
		Vector3 held = hud.Vehicle1.transform.position;
		float time = hud.mytime;
		Run("wait 1");
		Assert.Equal(held, hud.Vehicle1.transform.position);
		Assert.Equal(time, hud.mytime);
		Assert.Equal(0, hud.Vehicle1.audio.volume);
		Run("call resumeFunction", "wait 1");
		Assert.Equal(1, hud.Vehicle1.audio.volume);
		Assert.True(hud.mytime < time);
		Assert.True(hud.Vehicle1.transform.position.z > held.z);
	}

	[Fact]
	public void AcceleratorDrivesAndRaisesPitchUntilTheBusStop () {
		HudCameraScript hud = Level(7);
		// 600 frames; pitch is checked in a range since it builds up in float steps.
		Run("hold UpArrow", "wait 12");
		Assert.InRange(hud.Vehicle1.audio.pitch, 2.0f, 2.02f);
		Run("call BusStopFunction", "wait 0.02");
		Vector3 stop = hud.Vehicle1.transform.position;
		Assert.True(stop.z > 0);
		Run("wait 1");
		Assert.Equal(stop, hud.Vehicle1.transform.position);
		Run("release UpArrow", "wait 12");
		Assert.InRange(hud.Vehicle1.audio.pitch, 0.99f, 1.01f);
	}

	[Fact]
	public void VehicleSwitchHandsControlAndCameraToVehicleTwo () {
		HudCameraScript hud = Level(7);
		// ending is hidden first so that VehicleSwitch must show it again. Vehicle two stands at x
		// 10 per Layout, so the camera there, within three decimals for the trigonometry, is
		// following vehicle two.
		hud.ending.SetActive(false);
		Run("pref VehicleSwitch 2", "call VehicleSwitch", "hold UpArrow", "wait 1");
		Assert.False(hud.Vehicle1.GetComponent<DriveScript>().enabled || hud.Vehicle1.audio.enabled);
		Assert.True(hud.ending.activeSelf);
		Assert.Equal(0, hud.Vehicle1.transform.position.z);
		Assert.True(hud.Vehicle2.transform.position.z > 0);
		Assert.Equal(10, hud.OutSideCamera.transform.position.x, 3);
		Run("call BusStopFunction", "wait 0.02");
		Vector3 stop = hud.Vehicle2.transform.position;
		Run("wait 1");
		Assert.Equal(stop, hud.Vehicle2.transform.position);
		Run("pref VehicleSwitch 1", "call VehicleSwitch", "wait 1");
		Assert.True(hud.Vehicle1.transform.position.z > 0 && hud.Vehicle1.audio.enabled);
	}

	[Fact]
	public void SoundsPlayTheirClips () {
		Level(7);
		Run("call playParkingSound", "call playBusStart");
		// Script names each AudioClip after its field, so these are field names.
		Assert.Contains("PlayOneShot ParkingClip", log.ToString());
		Assert.Contains("PlayOneShot busStartClip", log.ToString());
	}

	[Fact]
	public void ResultScreenShowsTheOutcomePanel () {
		GameOver screen = Result("TimeUp", 7, 7);
		Assert.True(screen.timeUp.activeSelf);
		Assert.False(screen.crash.activeSelf || screen.levelComplete.activeSelf);
		screen = Result("Crash", 7, 7);
		Assert.True(screen.crash.activeSelf);
		Assert.Equal(7, PlayerPrefs.GetInt("UnlockedLevel"));
	}

	[Fact]
	public void CompletionUnlocksOnlyFromTheHighestLevelAndAddsEarning () {
		// Level 7 is the highest unlocked level, so completing it unlocks 8; completing level 5,
		// below it, unlocks nothing.
		GameOver screen = Result("LevelComplete", 7, 7);
		Assert.Equal(8, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.Equal(450, PlayerPrefs.GetInt("TotalEarning"));
		Assert.True(screen.levelComplete.activeSelf && screen.nextButton.activeSelf);
		Result("LevelComplete", 5, 7);
		Assert.Equal(7, PlayerPrefs.GetInt("UnlockedLevel"));
		screen = Result("LevelComplete", 25, 25);
		Assert.True(screen.levelComplete.activeSelf);
		Assert.False(screen.nextButton.activeSelf);
	}

	[Fact]
	public void RatingDialogSlidesInAndYesOpensTheStore () {
		// RateUs 0 slides the dialog up from y -5, and 55 frames let the move end; its buttons are
		// its children, so a click finds them wherever the dialog stands.
		GameOver screen = Result("LevelComplete", 7, 7, 0);
		Run("wait 1.1");
		Assert.Equal(0, screen.dialog.transform.position.y);
		Run("click dialogNoButton", "wait 1.1");
		Assert.Equal(-5, screen.dialog.transform.position.y);
		Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
		screen = Result("LevelComplete", 7, 7, 0);
		Run("wait 1.1", "click dialogYesButton", "wait 1.1");
		Assert.Contains("OpenURL market://", log.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		Assert.Equal(-5, screen.dialog.transform.position.y);
	}

	[Fact]
	public void RestartNextAndMainMenuLoadTheirScenes () {
		GameOver screen = Result("LevelComplete", 7, 7);
		// 95 frames show loading in the same scene and 10 more bring Level7, so the reload comes
		// between about 1.9 and 2.1 s after the click.
		Run("click restartButton", "wait 1.9");
		Assert.True(screen.loading.activeSelf);
		Assert.Equal("Game Over", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("Level7", Application.loadedLevelName);
		Result("LevelComplete", 7, 7);
		Run("click nextButton", "wait 2.1");
		Assert.Equal("Level8", Application.loadedLevelName);
		Assert.Equal(8, PlayerPrefs.GetInt("Level"));
		Result("LevelComplete", 7, 7);
		// Two clicks and then one 2.1-second frame, in which every pending wait is due, still
		// raise Level only once.
		Run("click nextButton", "click nextButton");
		Engine.Frame(2.1f);
		Assert.Equal(8, PlayerPrefs.GetInt("Level"));
		Result("Crash", 7, 7);
		Run("click mainMenuButton", "wait 0.02");
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void HeldEscapeOnAndroidStopsTheFrameBeforeButtons () {
		// Escape is held before Result and before Level, so it is already down when the click's
		// frame and the level's countdown run.
		Run("platform Android", "hold Escape");
		GameOver screen = Result("LevelComplete", 7, 7);
		Run("click restartButton");
		Assert.False(screen.loading.activeSelf);
		Run("release Escape", "click restartButton");
		Assert.True(screen.loading.activeSelf);
		Run("hold Escape");
		HudCameraScript hud = Level(7);
		float time = hud.mytime;
		Run("wait 1");
		Assert.Equal(time, hud.mytime);
	}
}
