/*
 * Waits 0.2 seconds after starting, then loads the scene named gameScene.
 */
using UnityEngine;
using System.Collections;

public class newScene : MonoBehaviour 
{
	void Start()
	{
		StartCoroutine (endingAnimation());
	}

	IEnumerator endingAnimation()
	{
		yield return new WaitForSeconds (0.2f);
		Application.LoadLevel ("gameScene");
	}
}
