/*
 * Drives the game scene through commands passed to Run (frame steps, taps, swipes, placements,
 * hits, clicks and back presses) and checks the positions, velocities, texts, saved preferences
 * and counted events that result on the main controller. Play starts a run; tests that skip it
 * watch the intro or the tutorial instead. Each check reads state only after the frames it depends
 * on have run, so the order of commands inside a test matters.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void IntroDropsTheRoadAndDrivesTheCarIn()
	{
		// Two hundred frames are stepped before any check so the intro has reached its resting
		// positions.
		Run("frames 200");
		mainController main = Main;
		Assert.Equal(1.6666666f, main.cam.aspect);
		Assert.Equal(0f, main.roadBlock3.transform.localPosition.y);
		Assert.Equal(316f, main.tScore.transform.localPosition.y);
		Assert.Equal(-267f, main.MyCar.transform.localPosition.x);
		Assert.Equal(1, Count("bgMusic plays bgSound"));
		Assert.NotEqual(0f, main.Boat1.transform.localPosition.x);
	}

	[Fact]
	public void TutorialTeachesJumpAndSwipeOnce()
	{
		Run("frames 200");
		mainController main = Main;
		bool shown = main.tranSheet.activeInHierarchy;
		Run("frames 12");
		// Twelve more frames must flip the tutorial sheet's visibility, so the sheet blinks rather
		// than staying put.
		Assert.NotEqual(shown, main.tranSheet.activeInHierarchy);
		Run("tap 300 300");
		// The tutorial tap is a real jump with an upward velocity of 3.6, and it moves the sheet
		// on to the swipe hint.
		Assert.Equal(3.6f, main.MyCar.rigidbody.velocity.y);
		Assert.True(main.rightText.activeInHierarchy);
		Assert.Equal(314f, main.tranSheet.transform.localPosition.x);
		Run("swipe 900 300 1100 300", "frames 10");
		Assert.False(main.rightText.activeInHierarchy);
		// Finishing the swipe step stores 10 under TutsDone, the same value RuleTests presets
		// before its own run.
		Assert.Equal(10, PlayerPrefs.GetInt("TutsDone"));
	}

	[Fact]
	public void RoadSpeedsUpAndLoops()
	{
		Play();
		mainController main = Main;
		// Just after Play the road moves under one unit per frame; after 2000 more frames it moves
		// about four units per frame.
		Assert.InRange(RoadStep(main), 0.2f, 0.6f);
		Run("frames 2000");
		Assert.InRange(RoadStep(main), 4f, 4.03f);
		// Adding 1920 before the modulo keeps the gap positive whichever block has wrapped; 640 is
		// a third of 1920, so the blocks stay evenly spaced around the loop.
		Assert.Equal(640f, (main.roadBlock2.transform.localPosition.x - main.roadBlock1.transform.localPosition.x + 1920f) % 1920f, 1);
		// A block at -957, plus the 1920 loop, minus one step of about 4, lands near 959, so a
		// block leaving on the left reappears on the right.
		Run("place roadBlock3 -957 0", "frames 1");
		Assert.InRange(main.roadBlock3.transform.localPosition.x, 958.9f, 959f);
		Assert.True(main.tyre1.transform.eulerAngles.z < 0f);
		Run("place Car -250 50", "frames 1");
		Assert.Equal(-252f, main.MyCar.transform.localPosition.x);
	}

	/// <summary>
	/// Measures how far roadBlock2 moves left in one frame; it steps the game itself, so each call
	/// advances the run by a frame.
	/// </summary>
	float RoadStep(mainController main)
	{
		float x = main.roadBlock2.transform.localPosition.x;
		Run("frames 1");
		return x - main.roadBlock2.transform.localPosition.x;
	}

	[Fact]
	public void JumpIsLockedUntilTheCarWentUpAndCameDown()
	{
		Play();
		Rigidbody car = Main.MyCar.rigidbody;
		Assert.Equal(3.6f, car.velocity.y);
		// Velocity is zeroed so that a later 3.6 can only come from a newly accepted jump.
		car.velocity = Vector3.zero;
		Run("tap 300 300", "place Car -267 180", "frames 1", "tap 300 300");
		Assert.Equal(0f, car.velocity.y);
		Run("place Car -267 60", "frames 1", "tap 300 300");
		Assert.Equal(3.6f, car.velocity.y);
	}

	[Fact]
	public void SwipeMovesTheCarInsideTheBounds()
	{
		Play();
		Transform car = Main.MyCar.transform;
		// A left swipe from the start leaves the car at -267, so the car cannot go left of where
		// it starts.
		Run("swipe 1100 300 900 300", "frames 7");
		Assert.Equal(-267f, car.localPosition.x);
		Run("swipe 900 300 1100 300", "frames 6");
		// A right swipe over six frames must land near -267 + 43.2 = -223.8, checked to one
		// decimal place.
		Assert.Equal(-267f + 0.24f * 180f, car.localPosition.x, 1);
	}

	[Fact]
	public void MonstersComeAndScore()
	{
		Play();
		mainController main = Main;
		Run("frames 90");
		Assert.Equal("0", Score);
		Assert.Equal(900f, main.MG1.transform.localPosition.x);
		Run("frames 600");
		Assert.True(int.Parse(Score) > 3);
		Assert.NotEqual(900f, main.MR1.transform.localPosition.x);
		Assert.NotEqual(900f, main.MB1.transform.localPosition.x);
	}

	[Fact]
	public void RedMonstersHopOnlyLowAndOnScreen()
	{
		// Without Play, only MR1, low and on screen, gets a hop velocity; MR2 at x 700 and MR3 at
		// height 60 stay still.
		Run("place MR1 0 46", "place MR2 700 46", "place MR3 0 60", "frames 300");
		mainController main = Main;
		Assert.Equal(3.5f, main.MR1.rigidbody.velocity.y);
		Assert.Equal(0f, main.MR2.rigidbody.velocity.y);
		Assert.Equal(0f, main.MR3.rigidbody.velocity.y);
	}

	[Fact]
	public void HittingAMonsterEndsTheRun()
	{
		Play();
		mainController main = Main;
		Run("frames 300");
		string score = Score;
		// After the hit, 120 frames let the game-over menu arrive: both buttons centre at x 0, the
		// music switches to menuSound, and the score stays frozen.
		Run("hit MG1", "frames 120");
		Assert.Equal(0f, main.playButton.transform.position.x, 3);
		Assert.Equal(0f, main.rateButton.transform.position.x, 3);
		Assert.Equal("menuSound", main.bgMusicPlayer.clip.name);
		Assert.Equal(1, Count("plays gameOverSound"));
		Assert.Equal(1, Count("Handheld.Vibrate"));
		Assert.Equal(score, Score);
	}

	[Fact]
	public void GameOverShowsTheLoadedAdAlsoAfterRestart()
	{
		Play();
		Run("hit MG1", "frames 2");
		Assert.Equal(1, Count("interstitial shown"));
		Assert.Equal(2, Count("interstitial loaded"));
		Assert.Equal(0, Count("interstitial started"));
		// The restart and a second hit double the shown and loaded counts, so the ad is loaded
		// again for the new run.
		Run("click playButton", "frames 20", "frames 200", "hit MG1", "frames 2");
		Assert.Equal(2, Count("interstitial shown"));
		Assert.Equal(4, Count("interstitial loaded"));
		Assert.Equal(0, Count("interstitial started"));
	}

	[Fact]
	public void RestartLoadsANewRun()
	{
		Play();
		mainController old = Main;
		// The second click on playButton is ignored: only one tapSound plays and one move to
		// transScene happens.
		Run("hit MG1", "frames 90", "click playButton", "click playButton", "frames 1");
		Assert.Equal("transScene", Application.loadedLevelName);
		Assert.Equal(1, Count("playButton plays tapSound"));
		// Thirteen frames later gameScene is loaded again; the tap writes its coordinates only to
		// the new controller, leaving the old one's cordTest empty.
		Run("frames 13", "tap 300 300");
		Assert.Equal("gameScene", Application.loadedLevelName);
		Assert.Equal("", old.cordTest.text);
		Assert.StartsWith("X=300", Main.cordTest.text);
		Assert.Equal("0", Score);
	}

	[Fact]
	public void RateButtonOpensTheStorePageOnce()
	{
		Play();
		Run("click rateButton", "click rateButton", "frames 1");
		Assert.Equal(1, Count("rateButton plays tapSound"));
		Assert.Equal(1, Count("Store: opens market://details?id="));
	}

	[Fact]
	public void BackKeyAsksForARatingThenQuits()
	{
		// The first back press opens the dialog, pauses time and saves sysString; a press while it
		// is open adds no dialog, declining resumes time, and a third press quits without asking
		// again.
		Run("back", "frames 1");
		Assert.Equal(1, Count("Dialog: Rate Us"));
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(PlayerPrefs.GetString("sysString", null));
		Run("back", "frames 1");
		Assert.Equal(1, Count("Dialog: Rate Us"));
		Run("answer DECLINED");
		Assert.Equal(1f, Time.timeScale);
		Run("back", "frames 1");
		Assert.Equal(1, Count("Dialog: Rate Us"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void FrameCounterShowsTheRate()
	{
		Run("frames 31");
		// After 31 frames the label shows 60.00, matching the target frame rate checked next.
		Assert.Equal("FPS = 60.00", GameObject.Find("FPS").GetComponent<UILabel>().text);
		Assert.Equal(60, Application.targetFrameRate);
	}
}
