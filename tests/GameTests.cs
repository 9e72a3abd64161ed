using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test drives the start's own scenes with typed lines, from a folder and PlayerPrefs file of its own.
public class GameTests {

	readonly StringWriter output = new StringWriter ();

	public GameTests () {
		var dir = Directory.CreateTempSubdirectory ().FullName;
		Directory.SetCurrentDirectory (dir);
		Application.persistentDataPath = Path.Combine (dir, "save");
		Application.platform = RuntimePlatform.LinuxPlayer;
		Physics.gravity = new Vector3 (0, -9.81f, 0);
		Time.timeScale = 1;
		Console.SetOut (output);
	}

	string Heard => output.ToString ();
	static void Do (params string[] lines) { foreach (var line in lines) Program.Do (line); }
	static T Get<T> (string name) => Program.Find (name).GetComponent<T> ();
	static string Text (string name) => Get<Text> (name).text;
	static string At (string name) => Program.Find (name).transform.position.ToString ();
	static int Scene => SceneManager.GetActiveScene ().buildIndex;

	static void Game (bool android = false) {
		Program.Start (android);
		Do ("click Menu Play", "wait 1");
	}

	[Theory]
	[InlineData (300, "Normal"), InlineData (301, "Amateur"), InlineData (699, "Amateur")]
	[InlineData (700, "Expert"), InlineData (1499, "Expert"), InlineData (1500, "Legendary")]
	public void MenuShowsTierFromLifetimeHits (int hits, string tier) {
		PlayerPrefs.SetInt ("ballCount", hits);
		Program.Start ();
		Assert.Equal ("Level - " + tier, Text ("Level"));
	}

	[Fact]
	public void MuteFlipsSavedSettingVolumeAndSprite () {
		Program.Start ();
		foreach (var (saved, sprite) in new[] { (0, "music off"), (1, "music on"), (0, "music off") }) {
			Do ("click Menu Mute");
			Assert.Equal (saved, PlayerPrefs.GetInt ("isMusic"));
			Assert.Equal (saved, Get<AudioSource> ("Menu").volume);
			Assert.Equal (sprite, Get<Image> ("Music button").sprite.name);
		}
	}

	[Fact]
	public void SavedMusicOffShowsOnMenuAndSilencesGame () {
		PlayerPrefs.SetInt ("isMusic", 0);
		Program.Start ();
		Assert.Equal ("music off", Get<Image> ("Music button").sprite.name);
		Do ("click Menu Play", "wait 1", "hit Base 15");
		Assert.False (Get<AudioSource> ("Music").enabled);
		Assert.DoesNotContain ("game over", Heard);
	}

	[Fact]
	public void PlayLoadsGameOneSecondAfterClick () {
		Program.Start ();
		Do ("click Menu Play", "wait 0.98");
		Assert.Equal ("sound click at volume 1\n", Heard);
		Assert.Equal (0, Scene);
		Do ("wait 0.02");
		Assert.Equal (1, Scene);
	}

	[Fact]
	public void ExitQuitsTheProgram () {
		Console.SetIn (new StringReader ("click Menu exitApp\nshow\n"));
		Program.Main (new string[0]);
		Application.quitRequested = false;
		Assert.Equal ("sound click at volume 1\n", Heard);
	}

	[Fact]
	public void BackdropFollowsLocalTimeOfDay () {
		Game ();
		var now = DateTime.Now.TimeOfDay;
		bool day = now >= TimeSpan.FromHours (6) && now <= TimeSpan.FromHours (18);
		Assert.Equal (day ? "morning" : "night", Get<SpriteRenderer> ("Backdrop").sprite.name);
		Assert.Equal (day ? new Color32 (11, 105, 84, 1) : new Color32 (33, 31, 91, 1), Get<Renderer> ("Base").material.color);
	}

	[Fact]
	public void CameraMovesIntoPlaceOverFiveSeconds () {
		Game ();
		Do ("wait 4.9");
		Assert.NotEqual ("(0, 4, -8.36)", At ("Main Camera"));
		Do ("wait 0.1");
		Assert.Equal ("(0, 4, -8.36)", At ("Main Camera"));
	}

	[Fact]
	public void PaddleFollowsMouseAndTouchWithinBoundsAndTilts () {
		Game ();
		Do ("mouse 10 0");
		Assert.Equal ("(3, 2, 0)", At ("topBat"));
		Assert.Equal (16.5f, Program.Find ("topBat").transform.eulerAngles.z, 3);
		Do ("touch -50 0");
		Assert.Equal ("(2.04, 1.72, 0)", At ("topBat"));
		Do ("mouse 100 100");
		Assert.Equal ("(5, 3, 0)", At ("topBat"));
		Do ("mouse -100 -100");
		Assert.Equal ("(-5, 1.5, 0)", At ("topBat"));
	}

	[Fact]
	public void BallIsPinnedToViewEdgesAndStopsThere () {
		Game ();
		Do ("wait 5", "ball 20 -5 0 3 -2 1", "wait 0.02");
		Assert.Equal ("(8, -1, 0)", At ("ball"));
		Assert.Equal ("(0, 0, 1)", Get<Rigidbody> ("ball").velocity.ToString ());
	}

	[Theory]
	[InlineData (300, "Normal", -9.81f, 9), InlineData (301, "Amateur", -20, 12), InlineData (699, "Amateur", -20, 12)]
	[InlineData (700, "Expert", -30, 15), InlineData (1499, "Expert", -30, 15), InlineData (1500, "Legendary", -40, 18)]
	public void TierSetsThresholdGravityAndLevelText (int hits, string tier, float gravity, int power) {
		PlayerPrefs.SetInt ("ballCount", hits);
		Game ();
		Assert.Equal (tier, Text ("Level"));
		Assert.Equal (gravity, Physics.gravity.y);
		Assert.Contains (Get<Renderer> ("ball").material.color, new[] { Color.red, Color.white });
		Do ("hit topBat " + power);
		Assert.Equal ("", Text ("Score"));
		Do ("hit topBat " + (power + 0.5f));
		Assert.Equal ("1", Text ("Score"));
	}

	[Fact]
	public void HardPaddleHitScoresSavesAndPushes () {
		Game ();
		Do ("hit topBat 15");
		Assert.Equal ("1", Text ("Score"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ballCount"));
		Assert.Equal (1, PlayerPrefs.GetInt ("highestScore"));
		Assert.True (Get<Rigidbody> ("ball").velocity.z > 0);
		Assert.Contains ("sound bounce at volume 0.5", Heard);
	}

	[Fact]
	public void TenthHitPlaysCongratsAndBestIsSavedOnlyWhenBeaten () {
		PlayerPrefs.SetInt ("highestScore", 9);
		Game ();
		for (int i = 1; i < 10; i++)
			Do ("hit topBat 10");
		Assert.Equal (9, PlayerPrefs.GetInt ("highestScore"));
		Assert.DoesNotContain ("congrats", Heard);
		Do ("hit topBat 10");
		Assert.EndsWith ("sound congrats at volume 1\n", Heard);
		Assert.Equal (10, PlayerPrefs.GetInt ("highestScore"));
	}

	[Fact]
	public void FirstBaseHitEndsTheRoundOnce () {
		PlayerPrefs.SetInt ("highestScore", 7);
		Game ();
		Do ("hit topBat 10", "hit Base 15", "wait 1");
		Assert.Contains ("sound game over at volume 0.5", Heard);
		Assert.Throws<KeyNotFoundException> (() => Program.Find ("Pause"));
		Assert.Equal ("(0, 0)", Get<RectTransform> ("GameOver").anchoredPosition.ToString ());
		Assert.Equal (new[] { "7", "1", "1" }, new[] { "Best", "Round", "Lifetime" }.Select (Text));
		output.GetStringBuilder ().Clear ();
		Do ("hit topBat 10", "hit Base 15", "wait 1");
		Assert.DoesNotContain ("game over", Heard);
		Assert.Equal ("1", Text ("Round"));
		Assert.Equal (("1", 1), (Text ("Score"), PlayerPrefs.GetInt ("ballCount")));
	}

	[Fact]
	public void PauseStopsGameTimeAndPlayResumesIt () {
		Game ();
		var camera = At ("Main Camera");
		Do ("click ball pauseGame", "wait 5", "mouse 10 0");
		Assert.Equal (camera, At ("Main Camera"));
		Assert.Equal ("(0, 2, 0)", At ("topBat"));
		Do ("click ball playGame", "wait 5");
		Assert.Equal ("(0, 4, -8.36)", At ("Main Camera"));
	}

	[Fact]
	public void PlayAgainSlidesPanelUpAndReloadsTheGame () {
		Game ();
		Do ("hit topBat 10", "hit Base 15", "wait 1", "click GameOver Play", "wait 0.98");
		Assert.EndsWith ("sound click at volume 1\n", Heard);
		Assert.True (Get<RectTransform> ("GameOver").anchoredPosition.y > 1000);
		Do ("wait 0.02");
		Assert.Equal ((1, ""), (Scene, Text ("Score")));
		Assert.Throws<KeyNotFoundException> (() => Program.Find ("GameOver"));
	}

	[Fact]
	public void MainMenuSlidesPanelUpAndLoadsTheMenu () {
		Game ();
		Do ("hit Base 15", "wait 1", "click GameOver mainMenu", "wait 0.48");
		Assert.EndsWith ("sound click at volume 1\n", Heard);
		Assert.True (Get<RectTransform> ("GameOver").anchoredPosition.y > 1000);
		Do ("wait 0.02");
		Assert.Equal (0, Scene);
	}

	[Fact]
	public void ShareHandsScreenshotPathToAndroidHelper () {
		Game (android: true);
		Do ("hit Base 15", "click GameOver shareImage", "wait 0.02");
		var path = Path.Combine (Application.persistentDataPath, "screenshot.png");
		Assert.True (File.Exists (path));
		Assert.EndsWith ($"screenshot {path}\njava com.cyrarex.mylibrary.Helper.instance().shareImage(com.unity3d.player.UnityPlayer.currentActivity, {path})\n", Heard);
	}

	[Fact]
	public void ShareOffAndroidOnlySavesScreenshotHere () {
		Game ();
		Do ("hit Base 15", "click GameOver shareImage");
		Assert.True (File.Exists ("screenshot.png"));
		Assert.EndsWith ("screenshot " + Path.GetFullPath ("screenshot.png") + "\n", Heard);
	}

	[Fact]
	public void ScriptsCallTheLoadedScenesMobileAds () {
		Game (android: true);
		Do ("hit topBat 10", "hit Base 15", "wait 1", "click GameOver Play", "wait 1");
		Assert.Same (Get<MobileAds> ("MobileAds"), MobileAds.instance);
		Assert.DoesNotContain ("Exception", Heard);
	}
}
