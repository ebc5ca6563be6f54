using UnityEngine;

public class GV : Singleton<GV>{
	public bool restartButtonPressed;
	public bool rateButtonPressed; // a check if the rate button is pressed
	/// <summary>
	/// Set by a monster handler when the car hits it.
	/// </summary>
	public bool enableButtons; // check if buttons can be enabled
	public bool popupInProgress;
	public bool showads;
}
