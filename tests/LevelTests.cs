/*
 * Exercises the level scenes through the shared scene-test helpers. Each test opens a build index
 * with Game.Open, drives it with Do commands (waits, key presses, clicks, trigger entries) and
 * then checks several things: what is shown, label text, Time.timeScale, saved PlayerPrefs and how
 * often a message was said. Tests set PlayerPrefs or static fields on myPlayController and
 * EngineScript either before or just after opening a scene, and that order matters. Scene 4 has
 * the 30 second countdown, scene 2 has none, and scene 3 hides the button panel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using EVP;
using Xunit;

public class LevelTests : SceneTest {
	/// <summary>
	/// Finds the controller on the object named myPlayController in the open scene, so it is only
	/// valid after Game.Open; tests use it to overwrite levelTime.
	/// </summary>
	static myPlayController Play() { return InScene("myPlayController").GetComponent<myPlayController>(); }

	[Fact]
	public void StartShowsTheSelectedCarAndRunsTheCountdown()
	{
		// Car index 2 selects the simpleCar2 and flyingCar2 models, and steering mode shows
		// steeringControls instead of buttonControls.
		PlayerPrefs.SetInt("selectedCar", 2);
		PlayerPrefs.SetString("mode", "steering");
		Game.Open(4);
		Assert.True(Shown("simpleCar2") && Shown("flyingCar2") && Shown("playercar") && Shown("steeringControls"));
		foreach(var hidden in new[] { "simpleCar0", "flyingCar0", "airPlane", "gameOverDg", "levelCompleteDg", "pauseDg", "buttonControls" })
			Assert.False(Shown(hidden));
		Assert.Equal("3", Text("noOfCarsText"));
		// The timer starts at 30 and drops by whole seconds, so at 1.5 seconds it reads 29.
		Do("wait 1.5");
		Assert.Equal("29", Text("timerText"));
	}

	[Fact]
	public void ButtonControlsFollowTheModeSavedOrNotButStayHiddenInSceneThree()
	{
		// Each row is the saved mode (null for none), the scene, and whether buttons show. No
		// saved mode defaults to buttons, scene 3 hides them even in buttons mode, and tilt hides
		// them.
		foreach(var (mode, scene, buttons) in new[] { (null, 4, true), ("buttons", 3, false), ("tilt", 4, false) })
		{
			// Clears the previous row's preferences so that a null mode really leaves nothing
			// saved.
			PlayerPrefs.DeleteAll();
			if(mode != null) PlayerPrefs.SetString("mode", mode);
			Game.Open(scene);
			Assert.False(Shown("steeringControls"));
			Assert.Equal(buttons, Shown("buttonControls"));
		}
	}

	[Fact]
	public void FreeFlightHasNoCountdown()
	{
		Game.Open(2);
		// Free flight leaves timeScale just under 1, and its timer stays at 30.
		Assert.Equal(0.999999f, Time.timeScale);
		Do("wait 2");
		Assert.Equal("30", Text("timerText"));
	}

	[Fact]
	public void CountdownEndsInGameOverWithTargetsLeft()
	{
		Game.Open(4);
		// At 29.5 seconds the timer reads 1. Game over appears only after the two further waits,
		// hiding Controls, freezing time and requesting one ad.
		Do("wait 29.5");
		Assert.Equal("1", Text("timerText"));
		Assert.False(Shown("gameOverDg"));
		Do("wait 1", "wait 1");
		Assert.True(Shown("gameOverDg"));
		Assert.False(Shown("Controls"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Said("ad: ShowHeyzappApplovinStartApp"));
	}

	[Fact]
	public void ContinueAddsFiftySecondsOnlyAtTwentyOrLess()
	{
		Game.Open(4);
		// Continuing from game over resumes play and sets the timer from 0 to 50.
		Do("wait 31", "click rewardVideoButton");
		Assert.False(Shown("gameOverDg"));
		Assert.True(Shown("Controls"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("50", Text("timerText"));
		// Fifty is added only when 20 or fewer seconds remain: 21 stays 21, but 20 becomes 70.
		foreach(var (left, after) in new[] { (21, "21"), (20, "70") })
		{
			Play().levelTime = left;
			Do("click rewardVideoButton");
			Assert.Equal(after, Text("timerText"));
		}
	}

	[Fact]
	public void CompleteSavesProgressStopsTheCountdownAndOpensTheDialogASecondLater()
	{
		Game.Open(4);
		// Zero remaining cars completes the level. Progress 5 is saved within 0.9 seconds, while
		// the dialog waits until after one second.
		myPlayController.no_of_cars = 0;
		Do("wait 0.9");
		Assert.Equal(5, PlayerPrefs.GetInt("levelComplete"));
		Assert.False(Shown("levelCompleteDg"));
		Do("wait 0.2");
		Assert.True(Shown("levelCompleteDg"));
		Assert.False(Shown("Controls"));
		Assert.Equal(0, Time.timeScale);
		// The timer still reads 30 because completion stopped the countdown before its first tick.
		Assert.Equal("30", Text("timerText"));
		Assert.Equal(1, Said("ad: ShowHeyzappApplovinStartApp"));
	}

	[Fact]
	public void ProgressIsSavedOnlyWhenHigher()
	{
		// A saved 10 is higher than this level's 5 and is kept, while a saved 4 is raised to 5.
		foreach(var (saved, after) in new[] { (10, 10), (4, 5) })
		{
			PlayerPrefs.SetInt("levelComplete", saved);
			Game.Open(4);
			myPlayController.no_of_cars = 0;
			Do("wait 0.1");
			Assert.Equal(after, PlayerPrefs.GetInt("levelComplete"));
		}
	}

	[Fact]
	public void NextRestartAndHomeLoadTheirScenes()
	{
		// Both next handlers load scene 5, restart reloads 4, and home returns to 0.
		foreach(var (button, scene) in new[] { ("nextButtonMethod", 5), ("loadeNextLevel", 5), ("restartButton", 4), ("homeButton", 0) })
		{
			Game.Open(4);
			Do("click " + button);
			Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
		}
	}

	[Fact]
	public void PauseStopsTheCountdownUntilResumed()
	{
		Game.Open(4);
		// With time frozen, three seconds pass and the timer stays at 30. Escape or resumeButton
		// restores timeScale 1 and both control panels.
		Do("key Escape", "wait 3");
		Assert.True(Shown("pauseDg"));
		Assert.False(Shown("Controls") || Shown("controllerDg"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("30", Text("timerText"));
		Assert.Equal(1, Said("ad: ShowHeyzappApplovinStartApp"));
		Do("key Escape");
		Assert.False(Shown("pauseDg"));
		Assert.True(Shown("Controls") && Shown("controllerDg"));
		Assert.Equal(1, Time.timeScale);
		Do("click pauseButton");
		Assert.True(Shown("pauseDg"));
		Assert.Equal(0, Time.timeScale);
		Do("click resumeButton");
		Assert.False(Shown("pauseDg"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void NoPauseAfterGameOverOrComplete()
	{
		Game.Open(4);
		// Neither Escape nor pauseButton opens pause once game over has shown. The second case
		// waits 2 seconds so that the complete dialog is already open.
		Do("wait 31", "key Escape", "click pauseButton");
		Assert.False(Shown("pauseDg"));
		Game.Open(4);
		myPlayController.no_of_cars = 0;
		Do("wait 2", "key Escape", "click pauseButton");
		Assert.False(Shown("pauseDg"));
	}

	[Fact]
	public void SwitchSwapsCarAndPlaneAndPointsTheMapAtTheShownForm()
	{
		Game.Open(4);
		var car = InScene("playercar");
		var plane = InScene("airPlane");
		// Moving the car first shows that the plane is placed relative to it: (1,2,3) becomes (1,
		// 2.627, 3.55).
		car.transform.position = new Vector3(1, 2, 3);
		Do("key G");
		Assert.True(plane.activeSelf);
		Assert.False(car.activeSelf || Shown("race") || Shown("brake"));
		Assert.Equal(new Vector3(1, 2 + 0.627f, 3 + 0.55f), plane.transform.position);
		// The map's playerTransform must track whichever form is currently active.
		Assert.Same(plane.transform, MapCanvasController.playerTransform);
		Do("click changeMode");
		Assert.True(car.activeSelf && Shown("race") && Shown("brake"));
		Assert.False(plane.activeSelf);
		Assert.Same(car.transform, MapCanvasController.playerTransform);
	}

	[Fact]
	public void DrivingButtonsSetAndClearTheirFlags()
	{
		Game.Open(4);
		foreach(var (down, up, flag) in new (string, string, Func<bool>)[] {
			("raceBtnDown", "raceBtnUp", () => myPlayController.isRaceBtn),
			("reverseBtnDown", "reverseBtnUp", () => myPlayController.isReverseBtn),
			("brakeBtnDown", "brakeBtnUp", () => myPlayController.isBrakeBtn),
			("leftSteerBtnDown", "leftSteerBtnUp", () => myPlayController.isLeftBtn),
			("rightSteerDown", "rightSteerBtnUp", () => myPlayController.isRightBtn) })
		{
			Do("click " + down);
			Assert.True(flag());
			Do("click " + up);
			Assert.False(flag());
		}
	}

	[Fact]
	public void FireAtMostOncePerFireRateAndOnlyAsACar()
	{
		Game.Open(4);
		// Two presses in one frame fire once, a press after 0.5 seconds fires again, and as a
		// plane neither the key nor the fire button fires.
		Do("key LeftControl", "key LeftControl");
		Assert.Equal(1, Said("made bullet(Clone)"));
		Assert.Equal(1, Said("sound fireSound"));
		Assert.True(Shown("bullet(Clone)"));
		Do("wait 0.5", "key LeftControl");
		Assert.Equal(2, Said("made bullet(Clone)"));
		Do("wait 0.5", "key G", "key LeftControl", "click fire");
		Assert.Equal(2, Said("made bullet(Clone)"));
	}

	[Fact]
	public void TriggersFinishSpeedUpAndFly()
	{
		Game.Open(4);
		Do("enter speedUp");
		Assert.False(Shown("speedUp"));
		// Cleared here so that the wait shows the speedUp trigger setting it again.
		EngineScript.racePressed = false;
		Do("wait 0.1");
		Assert.True(EngineScript.racePressed);
		Do("enter fly");
		Assert.True(InScene("fly").GetComponent<flyInstructions>().enabled);
		// The finish trigger completes the level just as zero cars does, so the dialog appears
		// after about one second.
		Do("enter finish", "wait 1.1");
		Assert.True(Shown("levelCompleteDg"));
	}

	[Fact]
	public void CarStartTakesTheSavedVolumeAndClearsRace()
	{
		// The listener is preset to the opposite of the expected value, so the assertion only
		// passes if the scene itself sets it from the saved volume.
		foreach(var (volume, heard) in new[] { (1, 1f), (0, 0f) })
		{
			PlayerPrefs.SetInt("volume", volume);
			AudioListener.volume = 1 - heard;
			EngineScript.racePressed = true;
			Game.Open(4);
			Assert.Equal(heard, AudioListener.volume);
			Assert.False(EngineScript.racePressed);
		}
	}
}
