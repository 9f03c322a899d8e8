/*
 * Drives the player through menu and game-flow scenarios. Each test builds a Session, feeds it
 * touch, click and wait commands through Do, then checks saved keys through Load, on-screen texts
 * through Text, printed SDK calls through Printed, and scene objects found by name or tag. A
 * session either launches fresh through sZero or goes straight into a saved stage, so the state a
 * test sees depends on which factory it uses. Where a test opens a second session, that one takes
 * over Host.Output and the player for the rest of the test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial, the buttons around a dive, settings, pause, the flip choice and the scenery.</summary>
public class FlowTests
{
	[Fact]
	public void TheTutorialStopsTimeAtEachHintUntilTheRightTouch()
	{
		using Session s = Session.Launched();
		// A short press and release brings up the first hint. From there, each step pairs one
		// touch with a check that time is frozen at timeScale 0 and the next hint is showing.
		s.Do("click ButtonPlay", "wait 1", "press", "wait 0.3", "release", "wait 0.1");
		Assert.Equal((0f, "Continue to hold"), (Time.timeScale, s.Text("TutorialText")));
		s.Do("press", "wait 0.8");
		Assert.Equal((0f, "Release to take off"), (Time.timeScale, s.Text("TutorialText")));
		s.Do("release", "wait 0.8");
		Assert.Equal((0f, "Hold to start flipping"), (Time.timeScale, s.Text("TutorialText")));
		s.Do("press", "wait 1.5");
		Assert.Equal((0f, "Release to stop flipping"), (Time.timeScale, s.Text("TutorialText")));
		// The last wait lets the dive finish. The tutorial is then marked as shown, and the saved
		// stage stays at 1-1.
		s.Do("release", "wait 5");
		Assert.True(s.Load<bool>("tutorial_is_shown"));
		Assert.Equal((1, 1), (s.Load<int>("level"), s.Load<int>("sublevel")));
	}

	/// <summary>
	/// Restart reloads without the start screen and shows an interstitial. Home and the flip-select
	/// button bring back the level card and show no interstitial.
	/// </summary>
	[Theory]
	[InlineData("ButtonRestart", false)]
	[InlineData("ButtonHome", true)]
	[InlineData("ButtonFlipSelect", true)]
	public void AfterADiveItsButtonsReloadTheGame(string button, bool startScreen)
	{
		using Session s = Session.Stage(1, 1);
		s.Crash();
		s.Do("click " + button, "wait 0.5");
		// GM is looked up by tag on each access, so this reads the reloaded scene's manager, whose
		// gameover is false again.
		Assert.False(s.GM.gameover);
		Assert.Equal(startScreen, GameObject.Find("LevelCard") != null);
		Assert.Equal(button == "ButtonRestart", s.Printed("VoodooSauce.ShowInterstitial"));
	}

	[Fact]
	public void TheDialogOkAndTheReplayTutorialButtonLoadTheGame()
	{
		using Session s = new Session("AB_replayTutorial");
		s.Player.Start("sZero");
		s.Do("wait 0.2", "click ButtonDialogOK", "wait 0.1");
		Assert.Equal("s0", Host.SceneName);
		using Session t = Session.StageWith(new[] { "AB_replayTutorial" }, 1, 2);
		t.Crash();
		// At 1-2 after a crash, the replay button saves sublevel 1, and the level text reads as
		// the tutorial.
		t.Do("click ButtonReplayTutorial", "wait 0.1");
		Assert.Equal("LEVEL\nTUTORIAL", t.Text("LevelText"));
		Assert.Equal(1, t.Load<int>("sublevel"));
	}

	[Fact]
	public void AfterAFailedAttemptPast30SecondsTheRewardedVideoSkipsTheLevel()
	{
		using Session s = Session.Stage(2, 1);
		s.Crash();
		// The skip button is absent after the first failure. It appears after a restarted attempt
		// that runs past 30 seconds and fails again. Taking it shows a rewarded video, which the
		// stub always reports watched, and saves 2-2 with attempts back at 10.
		Assert.Null(GameObject.Find("ButtonSkipLevel"));
		s.Do("click ButtonRestart", "wait 30", "press", "wait 2", "release", "wait 1.6", "click ButtonSkipLevel");
		Assert.True(s.Printed("VoodooSauce.ShowRewardedVideo"));
		Assert.Equal("LEVEL UP!", s.Text("GameOverLabel"));
		Assert.Equal((2, 2, 10), (s.Load<int>("level"), s.Load<int>("sublevel"), s.Load<int>("attempts")));
		// The level card's particles are gone by then.
		using Session t = Session.Stage(2, 1, ("show_start_screen", true));
		// Reaching the stage through the start screen and Play must give the same skip, from 2-1
		// to 2-2.
		t.Do("wait 3", "click ButtonPlay", "wait 30", "press", "wait 2", "release", "wait 1.6", "click ButtonSkipLevel");
		Assert.Equal((2, 2), (t.Load<int>("level"), t.Load<int>("sublevel")));
	}

	[Fact]
	public void SettingsExpandToButtonsThatSaveOpenAndPrint()
	{
		using Session s = Session.Stage(1, 1, ("show_start_screen", true), ("sound_on", true));
		// sound_on starts true, so one click turns it off. vibrate_on is checked as true after its
		// click.
		s.Do("click ButtonSettings", "wait 1", "click ButtonSound", "click ButtonVibrate");
		Assert.False(s.Load<bool>("sound_on"));
		Assert.True(s.Load<bool>("vibrate_on"));
		Assert.All(s.GM.allAudios, a => Assert.True(a.mute));
		s.Do("click ButtonRate", "click ButtonShare", "click ButtonPage", "click ButtonPrivacy", "click ButtonRestore");
		Assert.True(s.Load<bool>("rated_already"));
		foreach (string call in new[] { "Application.OpenURL: http://play.google.com", "NativeShare.Share", "Application.OpenURL: https://facebook.com",
			"VoodooSauce.ShowGDPRSettings", "VoodooSauce.RestorePurchases: nothing" })
			Assert.True(s.Printed(call), call);
		// The restore button keeps full alpha after it is used.
		Assert.Equal(1f, s.Find<Image>("ButtonRestore").color.a);
		// A second settings click folds the buttons away. A third opens them again so that Credits
		// can be reached.
		s.Do("click ButtonSettings", "wait 1");
		Assert.Null(GameObject.Find("ButtonSound"));
		s.Do("click ButtonSettings", "wait 1", "click ButtonCredits", "wait 0.1");
		Assert.Equal("sCredits", Host.SceneName);
	}

	[Fact]
	public void PauseStopsTimeAndContinueRestartsIt()
	{
		using Session s = Session.Stage(1, 1);
		s.Do("wait 0.5", "click ButtonPause", "wait 0.5");
		// Time.time is read after the pause settles. A further second of waiting must leave it
		// unchanged while timeScale is 0.
		float time = Time.time;
		s.Do("wait 1");
		Assert.Equal((0f, time), (Time.timeScale, Time.time));
		Assert.NotNull(GameObject.Find("PausePanel"));
		s.Do("click ButtonContinue", "wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		// FPSText shows digits with exactly two decimals, such as 59.87.
		Assert.Matches(@"^\d+\.\d\d$", s.Text("FPSText"));
		Assert.NotNull(GameObject.Find("ButtonPause"));
		Assert.Null(GameObject.Find("PausePanel"));
	}

	[Fact]
	public void OnlyAnUnlockedAffordableFlipIsBoughtOnceAndAppliedAtTheNextSetUp()
	{
		using Session s = Session.Stage(30, 1, ("show_start_screen", true), ("score", 6000));
		// At level 30 with a score of 6000, Flip4 leaves the index at 1. Flip3 is bought for 5000,
		// leaving 1000, and sets the hand stand with the body raised to y 1.2.
		s.Do("wait 0.1", "click Flip4", "wait 0.1");
		Assert.Equal(1, s.GM.flipIndex);
		s.Do("click Flip3", "wait 0.1");
		Assert.Equal((3, 1000, true), (s.Load<int>("flip"), s.Load<int>("score"), s.Load<bool>("flip_3_bought")));
		Assert.True(s.GM.handStand);
		Assert.Equal(new Vector3(0, 1.2f, 0), s.GM.diver_cs.diverBody.transform.localPosition);
		// With 1000 left, Flip2 is not applied. Going from Flip1 back to the owned Flip3 charges
		// nothing, so the score stays at 1000.
		s.Do("click Flip2", "wait 0.1");
		Assert.Equal(3, s.GM.flipIndex);
		s.Do("click Flip1", "wait 0.1", "click Flip3", "wait 0.1");
		Assert.Equal((3, 1000), (s.GM.flipIndex, s.Load<int>("score")));
	}

	[Fact]
	public void RingsCrossTheDuckBobsCarsDriveAndTheCrowdWaves()
	{
		using Session s = Session.Stage(7, 1, ("show_ring", -1));
		s.Player.Wait(0.2f);
		Transform ring = GameObject.FindGameObjectWithTag("ring").transform, duck = GameObject.Find("Duck").transform;
		Transform hand = GameObject.Find("HandL").transform;
		Material water = GameObject.FindGameObjectWithTag("water").GetComponent<Water>().rd.sharedMaterial;
		// Positions are read 0.2 s in and compared 3 s later. By then the ring has moved toward
		// +x, the duck's height and the hand's angle have changed, a car clone exists, the water
		// texture offset is off zero, and the tower sits at y -1.
		float ringX = ring.position.x, duckY = duck.position.y, wave = hand.localEulerAngles.z;
		s.Do("wait 3");
		Assert.True(ring.position.x > ringX);
		Assert.NotEqual(duckY, duck.position.y);
		Assert.NotEqual(wave, hand.localEulerAngles.z);
		Assert.NotNull(GameObject.Find("Car0(Clone)") ?? GameObject.Find("Car1(Clone)"));
		Assert.NotEqual(Vector2.zero, water.GetTextureOffset("_MainTex"));
		Assert.Equal(-1f, GameObject.Find("Tower").transform.position.y);
		Assert.Matches(@"^\d+\.\d\d$", s.Text("FPSText"));
	}
}
