/*
 * On click, raises GV.Instance's rate request flag, unless it is already set, and plays the tap
 * sound.
 */
using UnityEngine;

public class rateButton : MonoBehaviour {
	
	public AudioSource tapSoundPlayer;

	void OnClick()
	{
		
		print ("Rate on Click is working");
		if (!GV.Instance.rateButtonPressed)
		{
			GV.Instance.rateButtonPressed = true;
			tapSoundPlayer.Play();
		}
		
		
	}
	
	
}
