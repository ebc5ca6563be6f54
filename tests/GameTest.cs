using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a new run of the example's scenes for each test: PlayerPrefs in a new file, a fixed
/// random seed, the game's output captured.
/// </summary>
public class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly string prefs = Path.GetTempFileName();

	public GameTest()
	{
		Console.SetOut(output);
		Time.timeScale = 1f;
		Engine.quit = false;
		UnityEngine.Random.seed = 7;
		GV.Instance.restartButtonPressed = GV.Instance.rateButtonPressed = GV.Instance.enableButtons = false;
		GV.Instance.popupInProgress = GV.Instance.showads = false;
		SA_Singleton<AndroidAdMobController>.instance = new AndroidAdMobController();
		Scenes.Start(prefs);
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Scenes.Command(command);
		}
	}

	/// <summary>
	/// Runs the intro of a player who has done the tutorial, up to play.
	/// </summary>
	protected void Play()
	{
		PlayerPrefs.SetInt("TutsDone", 10);
		Run("frames 200");
	}

	protected mainController Main
	{
		get { return GameObject.Find("mainController").GetComponent<mainController>(); }
	}

	protected int Count(string text)
	{
		return Regex.Matches(output.ToString(), Regex.Escape(text)).Count;
	}

	protected string Score
	{
		get { return Main.tScore.text; }
	}
}
