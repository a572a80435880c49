/*
 * Drives the main menu in scene 0 through the shared scene-test helpers. Tests set PlayerPrefs,
 * open the scene, click buttons or press Escape, and then check several things: shown panels, the
 * check mark position, the lock text, saved preferences, the active scene and counts of said
 * messages such as ad requests. A car unlocks either through levelComplete progress or through a
 * saved rewarded index that matches it. Opening the menu deletes rewarded, which is why PlayShown
 * saves it only after Game.Open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : SceneTest {
	/// <summary>
	/// The check mark's local position marks the control mode: (218,-64,0) for buttons or no saved
	/// mode, and (-68,-64,0) for tilt.
	/// </summary>
	static Vector3 Check() { return InScene("check").GetComponent<Image>().rectTransform.localPosition; }
	/// <summary>
	/// Returns null when lockText is disabled, so null means the car on show is playable.
	/// </summary>
	static string Locked() { var text = InScene("lockText").GetComponent<Text>(); return text.enabled ? text.text : null; }

	[Fact]
	public void OpeningAFreshInstallShowsTheMainPage()
	{
		// A rewarded value saved before opening is removed, as the final assert shows by getting
		// the -1 default back.
		PlayerPrefs.SetInt("rewarded", 2);
		Game.Open(0);
		Assert.True(Shown("menuBtns") && Shown("soundOff") && Shown("lockButton2") && Shown("lockButton20"));
		foreach(var hidden in new[] { "settingDg", "helpDg", "quitDg", "levelSelectionDg", "modeSelectionDg", "videoButton", "soundOn" })
			Assert.False(Shown(hidden));
		Assert.Equal(new Vector3(218, -64, 0), Check());
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(-1, PlayerPrefs.GetInt("rewarded", -1));
	}

	[Fact]
	public void SavedModeAndVolumeAreRead()
	{
		PlayerPrefs.SetString("mode", "tilt");
		PlayerPrefs.SetInt("volume", 1);
		Game.Open(0);
		Assert.Equal(new Vector3(-68, -64, 0), Check());
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Shown("soundOn"));
		Assert.False(Shown("soundOff"));
	}

	[Fact]
	public void LevelLockHidesOnceProgressPassesLevelPlusOne()
	{
		// A level's lock shows while progress is at most level plus one. With progress 4,
		// lockButton2 is hidden and lockButton3 onward are shown, while progress 22 hides all of
		// them.
		foreach(int progress in new[] { 3, 4, 12, 22 })
		{
			PlayerPrefs.SetInt("levelComplete", progress);
			Game.Open(0);
			for(int level = 2; level <= 20; level++) Assert.Equal(progress <= level + 1, Shown("lockButton" + level));
		}
	}

	[Fact]
	public void EscapeStepsBackAndTogglesQuit()
	{
		Game.Open(0);
		// Escape from settings, help or mode selection returns to menuBtns. From level selection
		// it steps back only to mode selection, and on the main page it toggles the quit dialog,
		// requesting one ad.
		foreach(var page in new[] { "settingButton", "helpButton", "playButton" })
		{
			Do("click " + page, "key Escape");
			Assert.True(Shown("menuBtns"));
			Assert.False(Shown("settingDg") || Shown("helpDg") || Shown("modeSelectionDg"));
		}
		Do("click playButton", "click careerButton", "key Escape");
		Assert.True(Shown("modeSelectionDg"));
		Assert.False(Shown("levelSelectionDg"));
		Do("key Escape", "key Escape");
		Assert.True(Shown("quitDg"));
		Assert.False(Shown("menuBtns"));
		Assert.Equal(1, Said("ad: heyzappUnityStartapp"));
		Do("key Escape");
		Assert.False(Shown("quitDg"));
		Assert.True(Shown("menuBtns"));
	}

	[Fact]
	public void YesQuits()
	{
		Game.Open(0);
		Do("click yesButton");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void CarPickerWrapsAndShowsLocks()
	{
		Game.Open(0);
		// Car1 is locked on a fresh install, so videoButton and the lock text replace playBtn.
		// Left from car0 wraps to car3, and right from car3 wraps back to car0.
		Do("click rightButton");
		Assert.True(Shown("car1") && Shown("videoButton"));
		Assert.False(Shown("car0") || Shown("playBtn"));
		Assert.Equal("Clear Level 3 Or Watch Video ", Locked());
		Do("click leftButton");
		Assert.True(Shown("car0") && Shown("playBtn"));
		Assert.False(Shown("videoButton"));
		Assert.Null(Locked());
		Do("click leftButton");
		Assert.True(Shown("car3"));
		Do("click rightButton");
		Assert.True(Shown("car0"));
	}

	/// <summary>
	/// Saves progress before opening and rewarded after, since opening deletes rewarded. It then
	/// clicks right car times from car0 and reports whether playBtn shows.
	/// </summary>
	bool PlayShown(int car, int progress, int rewarded)
	{
		PlayerPrefs.SetInt("levelComplete", progress);
		Game.Open(0);
		PlayerPrefs.SetInt("rewarded", rewarded);
		for(int i = 0; i < car; i++) Do("click rightButton");
		return Shown("playBtn");
	}

	[Fact]
	public void CarsOpenWithProgressOrTheirOwnVideo()
	{
		// Rows give the car, the highest locked progress and the lowest unlocking progress: car1
		// needs 5, car2 needs 10, car3 needs 13. The expression car % 3 + 1 picks another car's
		// index, for example rewarded 1 for car 3, which must not unlock it.
		foreach(var (car, locked, open) in new[] { (1, 4, 5), (2, 9, 10), (3, 12, 13) })
		{
			Assert.False(PlayShown(car, locked, -1));
			Assert.True(PlayShown(car, open, -1));
			Assert.True(PlayShown(car, 0, car));
			Assert.False(PlayShown(car, 0, car % 3 + 1));
		}
	}

	[Fact]
	public void VideoUnlocksTheCar()
	{
		Game.Open(0);
		// Two right clicks reach car2, and the watched video saves rewarded 2 and unlocks the car
		// at once.
		Do("click rightButton", "click rightButton", "click rewardVideoButton");
		Assert.Equal(1, Said("video shown"));
		Assert.Equal(2, PlayerPrefs.GetInt("rewarded"));
		Assert.True(AppLovin.IsIncentInterstitialReady());
		Assert.Null(Locked());
		Assert.True(Shown("playBtn"));
	}

	[Fact]
	public void NoVideoReadyShowsNoButtonAndUnlocksNothing()
	{
		Game.Open(0);
		// The direct call is the one counted video. With none ready afterwards, the button stays
		// hidden and clicking it saves nothing.
		AppLovin.ShowRewardedInterstitial();
		Do("click rightButton", "click rewardVideoButton");
		Assert.False(Shown("videoButton"));
		Assert.Equal(1, Said("video shown"));
		Assert.Equal(-1, PlayerPrefs.GetInt("rewarded", -1));
		Assert.NotNull(Locked());
	}

	[Fact]
	public void PlayCareerAndFreeFlightWithItsAdOnceARun()
	{
		Game.Open(0);
		Do("click playButton");
		Assert.True(Shown("modeSelectionDg"));
		Assert.False(Shown("menuBtns"));
		// Career saves the shown car index, here 1. Free flight, reached after stepping back to
		// car0, saves 0 and loads freeFlyMode.
		Do("click rightButton", "click careerButton");
		Assert.True(Shown("levelSelectionDg"));
		Assert.Equal(1, PlayerPrefs.GetInt("selectedCar"));
		var loading = InScene("loadingImage");
		Do("click leftButton", "click freeFlightButton");
		Assert.True(loading.activeSelf);
		Assert.Equal("freeFlyMode", SceneManager.GetActiveScene().name);
		Assert.Equal(0, PlayerPrefs.GetInt("selectedCar", -1));
		// Starting free flight again after going home must not add a second ad request.
		Do("click homeButton", "click freeFlightButton");
		Assert.Equal(1, Said("ad: admobApplovinUnityStartapp"));
	}

	[Fact]
	public void EachLevelButtonLoadsItsScene()
	{
		// Level n loads build index n + 2, and the ad count equals n because said messages
		// accumulate across reopenings within this test.
		for(int level = 1; level <= 20; level++)
		{
			Game.Open(0);
			var loading = InScene("loadingImage");
			Do("click level" + level + "_Button");
			Assert.True(loading.activeSelf);
			Assert.Equal(level + 2, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(level, Said("ad: admobApplovinUnityStartapp"));
		}
	}

	[Fact]
	public void SettingsSaveModeAndSound()
	{
		Game.Open(0);
		// Choosing a control also saves firstTimePlay as "false" and moves the check mark.
		// soundOffButton turns sound on and saves volume 1, and soundOnButton reverses both.
		Do("click settingButton", "click tiltControl");
		Assert.True(Shown("settingDg"));
		Assert.Equal("tilt", PlayerPrefs.GetString("mode"));
		Assert.Equal("false", PlayerPrefs.GetString("firstTimePlay"));
		Assert.Equal(new Vector3(-68, -64, 0), Check());
		Do("click buttonsControl");
		Assert.Equal("buttons", PlayerPrefs.GetString("mode"));
		Assert.Equal(new Vector3(218, -64, 0), Check());
		Do("click soundOffButton");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("volume"));
		Assert.True(Shown("soundOn"));
		Assert.False(Shown("soundOff"));
		Do("click soundOnButton");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("volume", -1));
		Assert.True(Shown("soundOff"));
		Assert.False(Shown("soundOn"));
	}

	[Fact]
	public void HelpOpensAndHidesTheBanner()
	{
		Game.Open(0);
		// Counted after opening, so that only the help click's banner hide is measured.
		int banners = Said("ad: banner hidden");
		Do("click helpButton");
		Assert.True(Shown("helpDg"));
		Assert.Equal(banners + 1, Said("ad: banner hidden"));
	}

	[Fact]
	public void StoreLinksOpenTheirPages()
	{
		Game.Open(0);
		// The three app links exist both behind moreButton and in scene 3, so each app page opens
		// twice while the developer page opens once.
		Do("click moreButton", "click carLink", "click bikeLink", "click busLink");
		Game.Open(3);
		Do("click carLink", "click bikeLink", "click busLink");
		Assert.Equal(1, Said("opened https://store.example/apps/developer"));
		foreach(var app in new[] { "car", "bike", "bus" })
			Assert.Equal(2, Said("opened https://store.example/apps/details?id=com.example." + app));
	}
}
