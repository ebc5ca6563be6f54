/*
 * Ends tweens on this object and the car body or tyre that hits it, then flags buttons as enabled.
 */
using UnityEngine;

public class MOnsterGreenHandler : MonoBehaviour {

	private  bool collisionDone = false;
	private Vector3 temp;
	
	void DummyCallback(float val) {
		
	}
	
	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.name == "Car" || collision.gameObject.name == "frontTyre" || collision.gameObject.name == "rareTyre") {
			// Only the first such collision acts.
			if (!collisionDone) {
				collisionDone = true;
				LeanTween.cancel(collision.gameObject);
				LeanTween.cancel(gameObject);
				GV.Instance.enableButtons = true;
			}
		}
		
	}
}
