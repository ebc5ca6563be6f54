/*
 * Halts tweens on first contact with the car or a tyre, and hops at random, timed by a repeating
 * value tween.
 */
using UnityEngine;

public class MOnsterRedHandler : MonoBehaviour {

	private  bool collisionDone = false;
	private Vector3 temp;
	
	void DummyCallback(float val) {
		
	}
	
	void Start () {
		// A tween from 1 to 1 only delays the first jump check by 1 second.
		LeanTween.value(gameObject, DummyCallback, 1f, 1f, 1f).setOnComplete(JumpInTheAir);
	}
	
	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.name == "Car" || collision.gameObject.name == "frontTyre" || collision.gameObject.name == "rareTyre") {
			if (!collisionDone) {
				collisionDone = true;
				LeanTween.cancel(collision.gameObject);
				LeanTween.cancel(gameObject);
				GV.Instance.enableButtons = true;
			}
		}
		
	}
	
	void JumpInTheAir() {
		// Rescheduled every 0.6 s before the check, so the loop continues whether or not a jump
		// happens.
		LeanTween.value(gameObject, DummyCallback, 1f, 1f, .6f).setOnComplete(JumpInTheAir);
		if (gameObject.transform.localPosition.x < 640 && gameObject.transform.localPosition.x > -640
			&& gameObject.transform.localPosition.y < 48 && Random.value > .6f) {
			temp = gameObject.rigidbody.velocity;
			temp.y = 3.5f;
			gameObject.rigidbody.velocity = temp;
		}
	}
}
