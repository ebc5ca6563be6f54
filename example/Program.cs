using System;
using UnityEngine;

/// <summary>
/// The start: loads gameScene, then reads one command a line from standard input and prints the
/// game's state after each, until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Start("PlayerPrefs.txt");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Scenes.Command(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Console.WriteLine(Scenes.State());
		}
	}
}
