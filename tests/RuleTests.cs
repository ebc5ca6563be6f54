/*
 * Checks the rules behind the gameplay tests by working on the main controller directly: sending
 * its spawn message, writing a private roll counter by reflection, faking collisions, presetting
 * saved preferences and removing the frame counter's label. Most tests run during the tutorial or
 * before play, when nothing spawns or responds on its own, so each effect comes from the test
 * itself.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
	// During the tutorial nothing spawns on its own, so each spawn here is the test's.
	[Fact]
	public void GreenPoolSkipsASixthAndWrapsOnceOneIsFree()
	{
		Run("frames 200");
		mainController main = Main;
		for (int i = 0; i < 5; i++)
		{
			// Five spawns fill the green pool; a sixth, one frame later, must leave MG1 where it
			// is, so no busy monster is reused.
			main.gameObject.SendMessage("InitiateMonsterIfRequiredG");
		}
		Run("frames 1");
		float x = main.MG1.transform.localPosition.x;
		main.gameObject.SendMessage("InitiateMonsterIfRequiredG");
		Assert.Equal(x, main.MG1.transform.localPosition.x);
		// Once the five have passed, the score is 5 and MG5 rests at -700, so the next spawn wraps
		// back to MG1 at x 480 or beyond.
		Run("frames 90");
		Assert.Equal("5", Score);
		Assert.Equal(-700f, main.MG5.transform.localPosition.x);
		main.gameObject.SendMessage("InitiateMonsterIfRequiredG");
		Assert.True(main.MG1.transform.localPosition.x >= 480f);
	}

	[Fact]
	public void TravelTimesShrinkWithRollsUpTo300()
	{
		Run("frames 200");
		mainController main = Main;
		Assert.Equal(1.15f, TravelTime(main, 150, main.MG1), 2);
		Assert.Equal(0.9f, TravelTime(main, 300, main.MG2), 2);
		Assert.Equal(0.9f, TravelTime(main, 1000, main.MG3), 2);
	}

	float TravelTime(mainController main, int rolls, GameObject monster)
	{
		// The private roll counter is set before the spawn, so the spawned monster's speed comes
		// from that value.
		typeof(mainController).GetField("spawnRollCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, rolls);
		main.gameObject.SendMessage("InitiateMonsterIfRequiredG");
		float start = monster.transform.localPosition.x;
		Run("frames 30");
		// The full path runs from the start to -700, and 30 frames count as half a second;
		// starting at 500 and moving 300 gives 0.5 * 1200 / 300 = 2 seconds.
		return 0.5f * (start + 700f) / (start - monster.transform.localPosition.x);
	}

	[Fact]
	public void TapsAndSwipesDoNothingBeforePlayAndAfterGameOver()
	{
		PlayerPrefs.SetInt("TutsDone", 10);
		Run("frames 60", "tap 300 300", "swipe 900 300 1100 300", "frames 6");
		mainController main = Main;
		Assert.Equal(0f, main.MyCar.rigidbody.velocity.y);
		Assert.Equal(-800f, main.MyCar.transform.localPosition.x);
		// The car is lifted and lowered to clear the jump lock and then a hit ends the run, so the
		// later input meets only the game-over state.
		Run("frames 140", "place Car -267 180", "frames 1", "place Car -267 60", "frames 1", "hit MG1", "frames 1");
		main.MyCar.rigidbody.velocity = Vector3.zero;
		Run("tap 300 300", "swipe 900 300 1100 300", "frames 6");
		Assert.Equal(0f, main.MyCar.rigidbody.velocity.y);
		Assert.Equal(-267f, main.MyCar.transform.localPosition.x);
	}

	[Theory]
	[InlineData("MG1", "frontTyre")]
	[InlineData("MR1", "rareTyre")]
	[InlineData("MB1", "Car")]
	public void OnlyTheCarEndsTheRunAndOnlyOnce(string monster, string part)
	{
		GameObject target = GameObject.Find(monster);
		// A road collision leaves the run going; a car part ends it, and once buttons are switched
		// off again another car hit leaves them off, so the end fires only once.
		target.SendMessage("OnCollisionEnter", new Collision(Main.roadBlock1));
		Assert.False(GV.Instance.enableButtons);
		target.SendMessage("OnCollisionEnter", new Collision(GameObject.Find(part)));
		Assert.True(GV.Instance.enableButtons);
		GV.Instance.enableButtons = false;
		target.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Car")));
		Assert.False(GV.Instance.enableButtons);
	}

	[Fact]
	public void BackKeyAsksAgainAfterSevenDaysAndRecordsIt()
	{
		// An ask eight days ago is older than seven, so the dialog shows again and sysString is
		// rewritten to the current time.
		PlayerPrefs.SetString("sysString", DateTime.Now.AddDays(-8).ToBinary().ToString());
		Run("back", "frames 1");
		Assert.Equal(1, Count("Dialog: Rate Us"));
		DateTime recorded = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("sysString", null)));
		Assert.True(recorded > DateTime.Now.AddMinutes(-1));
		Run("answer REMIND", "back", "frames 1");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void FrameCounterWithoutALabelDisablesItself()
	{
		FPS counter = GameObject.Find("FPS").GetComponent<FPS>();
		// With the label removed, the counter switches itself off and the label text stays empty.
		counter.FPS_Text = null;
		Run("frames 40");
		Assert.False(counter.enabled);
		Assert.Equal("", GameObject.Find("FPS").GetComponent<UILabel>().text);
	}
}
