/*
 * On click, plays the tap sound and raises GV.Instance's restart request flag, unless it is
 * already set.
 */
using UnityEngine;

public class playButton : MonoBehaviour {
	
	public AudioSource tapSoundPlayer;

	void OnClick()
	{
		print ("Play on Click is working");
		if (!GV.Instance.restartButtonPressed)
		{
			tapSoundPlayer.Play();
			GV.Instance.restartButtonPressed = true;
		}
	}
}
