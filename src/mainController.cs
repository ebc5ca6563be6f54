/*
 * Runs one round of a side-scrolling game. The intro drops in three road blocks and slides the car
 * in, then runs a tap-then-swipe tutorial until that has been finished once. After that, Update
 * scrolls the blocks as an endless road while a self-rescheduling timer launches obstacles from
 * three groups; each is tweened right to left and scores a point when it finishes during play.
 * Left-half taps make the car jump, right-half swipes nudge it sideways, and Update pulls it back
 * toward x -267. Flags on GV.Instance carry game-over, rate and restart requests into Update, and
 * game over clears gamePlayIsOn, which ends launches, scoring and control.
 */
using UnityEngine;
using System;
using UnionAssets.FLE; 

public class mainController : MonoBehaviour
{
	public Camera cam;
	public AudioSource bgMusicPlayer;
	public AudioSource soundEffectsPlayer;
	public AudioClip bgSound;
	public AudioClip menuSound;
	public AudioClip gameOverSound;
	public GameObject roadBlock1;
	public GameObject roadBlock2;
	public GameObject roadBlock3;
	public GameObject MyCar;
	public GameObject tyre1;
	public GameObject tyre2;

	public GameObject MonsterGreen;
	public GameObject MG1;
	public GameObject MG2;
	public GameObject MG3;
	public GameObject MG4;
	public GameObject MG5;

	public GameObject MB1;

	public GameObject MR1;
	public GameObject MR2;
	public GameObject MR3;
	public GameObject MR4;
	public GameObject MR5;

	GameObject go;

	public GameObject playButton;
	public GameObject rateButton;
	public GameObject scoreBoard;

	/// <summary>
	/// Debug label, rewritten on every touch with the touch position and the screen size.
	/// </summary>
	public UILabel cordTest;
	public UILabel tScore;
	/// <summary>
	/// Points scored this round; each obstacle whose tween finishes while play is on adds one.
	/// </summary>
	int totalScore = 0;

	/// <summary>
	/// Pool of the five MG objects: availableMonsterCountG counts those not in flight, and
	/// nextMonsterCountG, from 1 to 5, picks which one launches next. The R pair works the same way
	/// for MR1 to MR5.
	/// </summary>
	private int availableMonsterCountG = 5;
	private int nextMonsterCountG = 1;
	private int availableMonsterCountR = 5;
	private int nextMonsterCountR = 1;

	/// <summary>
	/// A jump sets jumpInProgress and clears jumpToReached. jumpToReached is set once the car rises
	/// above local y 170, and the jump ends when the car then drops below 70, so a new gameplay
	/// jump cannot start mid-air.
	/// </summary>
	bool jumpInProgress = false;
	bool jumpToReached = false;

	private int jumpLowerPosition = 58;
	private int jumpUpperPosition = 178;

	/// <summary>
	/// Road scroll in local units per frame; it starts at 0 and grows by roadSpeedAcceleration per
	/// second until it reaches roadMaxSpeed.
	/// </summary>
	private float roadCurrentSpeed = 0f;
	private float roadMaxSpeed = 4f;
	private float roadSpeedAcceleration = 1.2f;
	
	/// <summary>
	/// Shared scratch vector for the read-modify-write of positions and velocities across these
	/// methods.
	/// </summary>
	Vector3 temp;

	/// <summary>
	/// Tutorial steps: leftActive waits for the left-half tap and rightActive for the right-half
	/// swipe; blinkLeftRight keeps running while either is set.
	/// </summary>
	private bool leftActive = true;
	
	/// <summary>
	/// Stays true through the intro and the tutorial. While it is set, Update neither scrolls the
	/// road nor handles the GV.Instance flags, and taps and swipes take no gameplay branch.
	/// </summary>
	private bool startingAnimationInProgress = true;

	/// <summary>
	/// Cleared at game over; that stops obstacle rolls, scoring, tyre spin, car centring and car
	/// control.
	/// </summary>
	private bool gamePlayIsOn = true;


	private float monsterStartingDelay = 3f;
	private float monsterHurdleDuration = 2f;

	private float monsterSpeedFactor = 2f;

	bool toggleState = false;
	bool rightActive = false;

	bool tutorialInProgress = false;

	public GameObject tranSheet;
	public GameObject leftText;
	public GameObject rightText;

	public GameObject Boat1;
	public GameObject Boat2;
	public GameObject Cloud1;
	public GameObject Cloud2;
	public GameObject Cloud3;
	public GameObject Cloud4;
	public GameObject Baloon;

	/// <summary>
	/// BlueProductionRate and RedProductionRate set the percent cut-offs for ProduceSomeMonsters'
	/// roll of 1 to 100.
	/// </summary>
	private int GreenProductionRate = 58;
	private int RedProductionRate = 30;
	private int BlueProductionRate = 12;

	/// <summary>
	/// Counts spawn rolls and feeds DifficultyFactor, which shortens monster travel times as the
	/// run goes on.
	/// </summary>
	private int spawnRollCount = 0;

	private string rateText = "If you enjoy playing Doodle Rescue, please take a moment to rate it. Thank you for your support!";
    private string rateUrl = "market://details?id=com.weldavex.doodlerescue";	

	/// <summary>
	/// No-op callback for LeanTween.value tweens from 1 to 1. Those tweens act only as timers, and
	/// their setOnComplete runs the next step.
	/// </summary>
	private void DummyCallback(float val)
	{
	}

	/// <summary>
	/// Fixes the camera to a 5:3 aspect (1.6666666) and begins the intro chain.
	/// </summary>
	void Start()
	{
		cam.aspect = 1.6666666f;
		StartingAnimation();
	}
	/// <summary>
	/// Subscribes to EasyTouch's static events; OnDisable and OnDestroy remove the same handlers,
	/// so a disabled or destroyed controller gets no touches.
	/// </summary>
	void OnEnable() {
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
	}
	void OnDisable() {
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}
	void OnDestroy() {
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}
	// Touch Handler
	public void On_TouchStart(Gesture gesture) {
		cordTest.text = "X=" + gesture.position.x + "_Y=" + gesture.position.y + "_Width=" + Screen.width + "_Height=" + Screen.height;
		
		// Only the left half of the screen jumps. During the tutorial startingAnimationInProgress
		// is still true, so the first branch fails and the tutorial branch takes the tap.
		if (gesture.position.x < Screen.width / 2) {
			if (!jumpInProgress && gamePlayIsOn && !startingAnimationInProgress) {
				// Setting vertical velocity to 3.6 starts the jump; gravity brings the car back,
				// and Update watches its height to clear jumpInProgress.
				temp = MyCar.rigidbody.velocity;
				temp.y = 3.6f;
				MyCar.rigidbody.velocity = temp;
				jumpInProgress = true;
				jumpToReached = false;
			}
			else if ( tutorialInProgress && leftActive )
			{
				temp = MyCar.rigidbody.velocity;
				temp.y = 3.6f;
				MyCar.rigidbody.velocity = temp;
				// Moves the tutorial to its swipe step: the right-hand hint shows and the overlay
				// shifts to local x 314.
				leftActive = false;
				rightActive = true;

				leftText.SetActive(false);
				rightText.SetActive(true);

				temp = tranSheet.transform.localPosition;
				temp.x = 314f;
				tranSheet.transform.localPosition = temp;
			}
		}
	}
	void On_SwipeEnd(Gesture gesture) {
		// Swipes count only in the right half. Each swipe moves the car 0.24 world units over 0.1
		// s with a spring ease, and Update then drifts it back toward local x -267.
		if ( gesture.position.x >= ( Screen.width / 2 ) && gamePlayIsOn && !startingAnimationInProgress)
		{
			if (gesture.swipe.ToString () == "Left") {
				// A left move happens only while the car's world x is above the negative
				// screen-ratio bound; a right move needs it below the positive bound.
				if (MyCar.transform.position.x > ((-1) * (Screen.width / Screen.height))) {
					print("LEFT _ Global = " + (MyCar.transform.position.x - 0.24f) + " _ and Local = " + transform.TransformPoint (MyCar.transform.position).ToString ());
					LeanTween.moveX(MyCar, MyCar.transform.position.x - 0.24f, 0.1f).setEase (LeanTweenType.easeSpring);
				}
			}
			if (gesture.swipe.ToString () == "Right") {
				if (MyCar.transform.position.x < (Screen.width / Screen.height)) {
					print ("RIGHT");
					LeanTween.moveX(MyCar, MyCar.transform.position.x + 0.24f, 0.1f).setEase (LeanTweenType.easeSpring);
				}				
			}
		}

		else if ( tutorialInProgress && rightActive && gesture.position.x >= ( Screen.width / 2 ) )
		{
			// Either swipe direction finishes the tutorial. rightActive is cleared before the
			// tween, so a second swipe within the 0.1 s cannot queue proceedAfterTut twice.
			if (gesture.swipe.ToString () == "Left") {
				rightActive = false;
				LeanTween.moveX(MyCar, MyCar.transform.position.x - 0.24f, 0.1f).setEase (LeanTweenType.easeSpring).setOnComplete(proceedAfterTut);
			}
			else if (gesture.swipe.ToString () == "Right") {
				rightActive = false;
				LeanTween.moveX(MyCar, MyCar.transform.position.x + 0.24f, 0.1f).setEase (LeanTweenType.easeSpring).setOnComplete(proceedAfterTut);
			}
		}
	}


	// Update is called once per frame
	void Update ()
	{

		if ( !startingAnimationInProgress ) 
		{
			// Speed grows 1.2 per second, so from 0 it reaches the cap of 4 after about 3.3 s. The
			// check comes before the add, so the last step may take it slightly past 4.
			if(roadCurrentSpeed < roadMaxSpeed)
			{
				roadCurrentSpeed = roadCurrentSpeed + roadSpeedAcceleration * Time.deltaTime;
			}
			
			temp = roadBlock1.transform.localPosition;
			temp.x = temp.x - roadCurrentSpeed;
			// Each block that passes -960 is moved on by 1920, to +960 less its overshoot. This
			// keeps the three blocks cycling as one endless road.
			if ( temp.x <= -960f )
			{
				temp.x = temp.x + 1920f;
			}
			roadBlock1.transform.localPosition = temp;
			
			temp = roadBlock2.transform.localPosition;
			temp.x = temp.x - roadCurrentSpeed;
			if ( temp.x <= -960f )
			{
				temp.x = temp.x + 1920f;
			}
			roadBlock2.transform.localPosition = temp;
			
			temp = roadBlock3.transform.localPosition;
			temp.x = temp.x - roadCurrentSpeed;
			if ( temp.x <= -960f )
			{
				temp.x = temp.x + 1920f;
			}
			roadBlock3.transform.localPosition = temp;


			if (gamePlayIsOn) 
			{

				// Spin scales with road speed: at speed 4 each tyre turns 800 degrees per second
				// about z.
				tyre1.transform.Rotate (0f, 0f, (-1) * 200f * roadCurrentSpeed * Time.deltaTime);
				tyre2.transform.Rotate (0f, 0f, (-1) * 200f * roadCurrentSpeed * Time.deltaTime);
			
				
				// Pulls the car 2 local units per frame back toward the band from -270 to -264
				// after swipes move it; inside that band it stays put.
				if (MyCar.transform.localPosition.x > -264f) 
				{
					temp = MyCar.transform.localPosition;
					temp.x = temp.x - 2f;
					MyCar.transform.localPosition = temp;
				} else if (MyCar.transform.localPosition.x < -270f) {
					temp = MyCar.transform.localPosition;
					temp.x = temp.x + 2f;
					MyCar.transform.localPosition = temp;
				}

			}
			
			// The jump height thresholds are checked against the car's local y, not its world y.
			if (jumpInProgress) {
				if (!jumpToReached) 
				{
					if (MyCar.transform.localPosition.y > 170f) 
					{
						jumpToReached = true;
					}
				} else {
					if (MyCar.transform.localPosition.y < 70f) 
					{
						jumpInProgress = false;
					}
				}
			}
			
			// Each GV.Instance flag is cleared as soon as it is seen, so each request runs once.
			// enableButtons marks game over: play stops, the effect sound plays, the phone
			// vibrates, showads is set, the music switches to the menu clip and the buttons slide
			// in.
			if (GV.Instance.enableButtons) 
			{
				GV.Instance.enableButtons = false;
				gamePlayIsOn = false;
				
				soundEffectsPlayer.Play();
				Handheld.Vibrate();

				GV.Instance.showads=true;

				bgMusicPlayer.Stop ();
				bgMusicPlayer.clip = menuSound;
				bgMusicPlayer.Play ();
				AnimateButtons ();
			}

			if (GV.Instance.rateButtonPressed) 
			{
				GV.Instance.rateButtonPressed = false;

				// Opens the app rating page at rateUrl through the popups proxy.
				AN_PoupsProxy.OpenAppRatePage(rateUrl);
			}

			if (GV.Instance.restartButtonPressed) 
			{
				GV.Instance.restartButtonPressed = false;
				
				// Restart reloads through the scene named transScene.
				Application.LoadLevel ("transScene");
				
				LeanTween.moveX (playButton, -2.08f, 1f).setEase (LeanTweenType.easeSpring);
				LeanTween.moveX (rateButton, 2.08f, 1.4f).setEase (LeanTweenType.easeSpring);
			}
		}

		// Escape is polled every frame, even during the intro, and goes to the rate-or-quit
		// prompt.
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			AboutToQuit();
		}
	}

	/// <summary>
	/// Launches the next MG object if one is free; with none free the call does nothing. Each
	/// launch resets the object's physics, picks a start point and tweens it to local x -700, and
	/// the tween's completion returns it to the pool.
	/// </summary>
	void InitiateMonsterIfRequiredG()
	{
		if (availableMonsterCountG > 0) {
			if (nextMonsterCountG == 1) {

				// Clears leftover velocity and spin and turns physics back on, so motion from an
				// earlier run does not carry into this one.
				MG1.rigidbody.isKinematic = false;
				MG1.rigidbody.velocity = Vector3.zero;
				MG1.rigidbody.angularVelocity = Vector3.zero;

				temp = MG1.transform.localPosition;
				// About half the launches start low at x 680, y 46; the rest start high at y 425,
				// with x from 480 to 600.
				if (UnityEngine.Random.value > 0.5f) {
					temp.x = 680f;
					temp.y = 46f;
				}
				else
				{
					temp.x = UnityEngine.Random.Range(480f, 600f);
					temp.y = 425f;	
				}
				MG1.transform.localPosition = temp;

				// Travel time falls from 1.4 s to 0.9 s as DifficultyFactor goes from 0 to 1. At
				// spawnRollCount 150 it is 1.4 - 0.5*0.5 = 1.15 s.
				LeanTween.moveLocalX(MG1, -700f, (1.4f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosG);

				nextMonsterCountG = nextMonsterCountG + 1;

			} else if (nextMonsterCountG == 2) {

				MG2.rigidbody.isKinematic = false;
				MG2.rigidbody.velocity = Vector3.zero;
				MG2.rigidbody.angularVelocity = Vector3.zero;

				temp = MG2.transform.localPosition;
				if (UnityEngine.Random.value > 0.5f) {
					temp.x = 680f;
					temp.y = 46f;
				}
				else
				{
					temp.x = UnityEngine.Random.Range(480f, 600f);
					temp.y = 425f;	
				}
				MG2.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MG2, -700f, (1.4f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosG);

				nextMonsterCountG = nextMonsterCountG + 1;
				
			} else if (nextMonsterCountG == 3) {

				MG3.rigidbody.isKinematic = false;
				MG3.rigidbody.velocity = Vector3.zero;
				MG3.rigidbody.angularVelocity = Vector3.zero;

				temp = MG3.transform.localPosition;
				if (UnityEngine.Random.value > 0.5f) {
					temp.x = 680f;
					temp.y = 46f;
				}
				else
				{
					temp.x = UnityEngine.Random.Range(480f, 600f);
					temp.y = 425f;	
				}
				MG3.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MG3, -700f, (1.4f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosG);

				nextMonsterCountG = nextMonsterCountG + 1;
				
			} else if (nextMonsterCountG == 4) {

				MG4.rigidbody.isKinematic = false;
				MG4.rigidbody.velocity = Vector3.zero;
				MG4.rigidbody.angularVelocity = Vector3.zero;

				temp = MG4.transform.localPosition;
				if (UnityEngine.Random.value > 0.5f) {
					temp.x = 680f;
					temp.y = 46f;
				}
				else
				{
					temp.x = UnityEngine.Random.Range(480f, 600f);
					temp.y = 425f;	
				}
				MG4.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MG4, -700f, (1.4f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosG);

				nextMonsterCountG = nextMonsterCountG + 1;
				
			} else if (nextMonsterCountG == 5) {

				MG5.rigidbody.isKinematic = false;
				MG5.rigidbody.velocity = Vector3.zero;
				MG5.rigidbody.angularVelocity = Vector3.zero;

				temp = MG5.transform.localPosition;
				if (UnityEngine.Random.value > 0.5f) {
					temp.x = 680f;
					temp.y = 46f;
				}
				else
				{
					temp.x = UnityEngine.Random.Range(480f, 600f);
					temp.y = 425f;	
				}
				MG5.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MG5, -700f, (1.4f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosG);

				nextMonsterCountG = nextMonsterCountG + 1;
				
			}
			
			
			// After MG5 the counter reads 6 and wraps to 1, so the five objects launch in turn.
			if (nextMonsterCountG == 6) {
				nextMonsterCountG = 1;
			}
			// One fewer free object; ResetMonsterStartingPosG gives it back when its tween ends.
			availableMonsterCountG = availableMonsterCountG - 1;
		}
	}

	/// <summary>
	/// Runs when the tween ends. The monster counts as passed, so during play it scores one point,
	/// and it goes back to the pool.
	/// </summary>
	void ResetMonsterStartingPosG()
	{
		if (gamePlayIsOn) {
			totalScore = totalScore + 1;
			tScore.text = string.Empty + totalScore;
		}
		availableMonsterCountG = availableMonsterCountG + 1;
	}

	/// <summary>
	/// Same pooled launch as the G version, but every start is low (y 46) at x 680 to 880, and
	/// travel time falls from 1.5 s to 1.0 s.
	/// </summary>
	void InitiateMonsterIfRequiredR()
	{
		if (availableMonsterCountR > 0) {
			if (nextMonsterCountR == 1) {
				
				MR1.rigidbody.isKinematic = false;
				MR1.rigidbody.velocity = Vector3.zero;
				MR1.rigidbody.angularVelocity = Vector3.zero;
				
				temp = MR1.transform.localPosition;
				temp.x = UnityEngine.Random.Range(680f, 880f);
				temp.y = 46f;
				MR1.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MR1, -700f, (1.5f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosR);
				
				nextMonsterCountR = nextMonsterCountR + 1;
				
			} else if (nextMonsterCountR == 2) {
				
				MR2.rigidbody.isKinematic = false;
				MR2.rigidbody.velocity = Vector3.zero;
				MR2.rigidbody.angularVelocity = Vector3.zero;
				
				temp = MR2.transform.localPosition;
				temp.x = UnityEngine.Random.Range(680f, 880f);
				temp.y = 46f;
				MR2.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MR2, -700f, (1.5f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosR);

				nextMonsterCountR = nextMonsterCountR + 1;
				
			} else if (nextMonsterCountR == 3) {
				
				MR3.rigidbody.isKinematic = false;
				MR3.rigidbody.velocity = Vector3.zero;
				MR3.rigidbody.angularVelocity = Vector3.zero;
				
				temp = MR3.transform.localPosition;
				temp.x = UnityEngine.Random.Range(680f, 880f);
				temp.y = 46f;
				MR3.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MR3, -700f, (1.5f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosR);
				
				nextMonsterCountR = nextMonsterCountR + 1;
				
			} else if (nextMonsterCountR == 4) {
				
				MR4.rigidbody.isKinematic = false;
				MR4.rigidbody.velocity = Vector3.zero;
				MR4.rigidbody.angularVelocity = Vector3.zero;
				
				temp = MR4.transform.localPosition;
				temp.x = UnityEngine.Random.Range(680f, 880f);
				temp.y = 46f;
				MR4.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MR4, -700f, (1.5f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosR);
				
				nextMonsterCountR = nextMonsterCountR + 1;
				
			} else if (nextMonsterCountR == 5) {
				
				MR5.rigidbody.isKinematic = false;
				MR5.rigidbody.velocity = Vector3.zero;
				MR5.rigidbody.angularVelocity = Vector3.zero;
				
				temp = MR5.transform.localPosition;
				temp.x = UnityEngine.Random.Range(680f, 880f);
				temp.y = 46f;
				MR5.transform.localPosition = temp;
				
				LeanTween.moveLocalX(MR5, -700f, (1.5f - 0.5f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosR);
				
				nextMonsterCountR = nextMonsterCountR + 1;
				
			}
			
			
			if (nextMonsterCountR == 6) {
				nextMonsterCountR = 1;
			}
			availableMonsterCountR = availableMonsterCountR - 1;
		}
	}
	
	/// <summary>
	/// Scores like the G version and returns an MR object to the R pool.
	/// </summary>
	void ResetMonsterStartingPosR()
	{
		if (gamePlayIsOn) {
			totalScore = totalScore + 1;
			tScore.text = string.Empty + totalScore;
		}
		availableMonsterCountR = availableMonsterCountR + 1;
	}

	/// <summary>
	/// MB1 is a single object with no pool count. It starts at x 680, y 48 and crosses in 0.9 s,
	/// falling to 0.7 s at full difficulty.
	/// </summary>
	void InitiateMonsterIfRequiredB()
	{
		MB1.rigidbody.isKinematic = false;
		MB1.rigidbody.velocity = Vector3.zero;
		MB1.rigidbody.angularVelocity = Vector3.zero;
		
		temp = MB1.transform.localPosition;
		temp.x = 680f;
		temp.y = 48f;
		MB1.transform.localPosition = temp;
				
		LeanTween.moveLocalX(MB1, -700f, (0.9f - 0.2f * DifficultyFactor())).setOnComplete(ResetMonsterStartingPosB);
	}
	
	/// <summary>
	/// Scores one point during play; there is no pool to refill.
	/// </summary>
	void ResetMonsterStartingPosB()
	{
		if (gamePlayIsOn) {
			totalScore = totalScore + 1;
			tScore.text = string.Empty + totalScore;
		}
	}

	/// <summary>
	/// Runs 1 s after a B roll: raises RedProductionRate by 2, up to 60 (30, 32, ... 60), zeroes
	/// road bounciness and launches MB1.
	/// </summary>
	void ExecuteBProceedings()
	{
		if (RedProductionRate < 60)
		{
			RedProductionRate = RedProductionRate + 2;
		}
		roadBlock1.collider.material.bounciness = 0f;
		roadBlock2.collider.material.bounciness = 0f;
		roadBlock3.collider.material.bounciness = 0f;
		
		InitiateMonsterIfRequiredB();

	}

	/// <summary>
	/// Rolls once per tick and reschedules itself through a value-tween timer, so the chain stops
	/// for good once gamePlayIsOn is false.
	/// </summary>
	void ProduceSomeMonsters()
	{
		if (gamePlayIsOn) 
		{
			// A roll below 12 (11%) is B, a roll below 12 plus RedProductionRate is R, and the
			// rest are G. At the start R covers 12 to 41 and G covers 42 to 100; with
			// RedProductionRate at 60, R covers 12 to 71 and G covers 72 to 100.
			int roll = UnityEngine.Random.Range (1, 101);
			if (roll < BlueProductionRate) {
				// B waits 1 s before launching and 2 s before the next roll; R and G launch at
				// once and roll again after 1 s.
				LeanTween.value (roadBlock1, DummyCallback, 1f, 1f, 1f).setOnComplete (ExecuteBProceedings);
				
				LeanTween.value (roadBlock1, DummyCallback, 1f, 1f, 2f).setOnComplete (ProduceSomeMonsters);
				
			} else if (roll < (BlueProductionRate + RedProductionRate)) {
				// R and B rolls set all three road colliders' bounciness to 0, while G rolls set
				// it to 0.4.
				roadBlock1.collider.material.bounciness = 0f;
				roadBlock2.collider.material.bounciness = 0f;
				roadBlock3.collider.material.bounciness = 0f;
				
				InitiateMonsterIfRequiredR ();
				
				LeanTween.value (roadBlock1, DummyCallback, 1f, 1f, 1f).setOnComplete (ProduceSomeMonsters);
			} else {
				roadBlock1.collider.material.bounciness = 0.4f;
				roadBlock2.collider.material.bounciness = 0.4f;
				roadBlock3.collider.material.bounciness = 0.4f;
				
				InitiateMonsterIfRequiredG ();
				
				LeanTween.value (roadBlock1, DummyCallback, 1f, 1f, 1f).setOnComplete (ProduceSomeMonsters);
			}
			// The roll is counted even when the pool was empty and nothing launched, so difficulty
			// rises with rolls, not with launches.
			spawnRollCount = spawnRollCount + 1;
		}
	}

	/// <summary>
	/// Difficulty from 0 to 1, going up linearly over the first 300 spawn rolls. For example
	/// spawnRollCount 60 gives 0.2.
	/// </summary>
	float DifficultyFactor()
	{
		if (spawnRollCount > 300) 
		{
			return 1f;
		}
		return spawnRollCount / 300f;
	}

	/// <summary>
	/// Slides the play and rate buttons to world x 0 over 1 s and 1.4 s.
	/// </summary>
	void AnimateButtons()
	{
		LeanTween.moveX (playButton, 0f, 1f).setEase (LeanTweenType.easeSpring);
		LeanTween.moveX (rateButton, 0f, 1.4f).setEase (LeanTweenType.easeSpring);
	}

	void StartAnimations()
	{
	}

	/// <summary>
	/// Shows the rate popup instead of quitting when no time is stored under sysString or the
	/// stored time is more than 7 full days old; otherwise quits.
	/// </summary>
	void AboutToQuit()
	{
		if (!GV.Instance.popupInProgress) 
		{
			
			GV.Instance.popupInProgress = true;
			
			DateTime systemTime = DateTime.Now;
			
			// The stored value is a DateTime.ToBinary number held as text. With nothing stored the
			// default is the current time, so the difference is exactly 0. A time stored 3 days
			// ago quits; one stored 8 days ago prompts.
			Int64 lastPopUpDisplayed = Convert.ToInt64(PlayerPrefs.GetString("sysString", systemTime.ToBinary().ToString()));
			
			DateTime homeTime = DateTime.FromBinary(lastPopUpDisplayed);
			
			TimeSpan homeSystemDifference = systemTime.Subtract(homeTime);
		
		
		
			if (homeSystemDifference.Days > 7 || homeSystemDifference.TotalMilliseconds == 0 ) 
			{
				if (homeSystemDifference.TotalMilliseconds == 0) 
				{
					// Pauses the game while the popup is up and stores the current time, so
					// another Escape within 7 days quits.
					AndroidRateUsPopUp popUp =  AndroidRateUsPopUp.Create("Rate Us", rateText, rateUrl);
					popUp.addEventListener("complete", OnRatePopUpClose);
					Time.timeScale = 0;
					PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
				} 
				else 
				{
					AndroidRateUsPopUp popUp =  AndroidRateUsPopUp.Create("Rate Us", rateText, rateUrl);
					popUp.addEventListener("complete", OnRatePopUpClose);
					Time.timeScale = 0;
				
					PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
				}
			
			
			} else 
			{	
				Application.Quit();
			}
		}
	}
	/// <summary>
	/// Undoes the popup state: removes the listener, restores time scale 1 and clears
	/// popupInProgress so Escape works again. A RATED result stores the current time again.
	/// </summary>
	void OnRatePopUpClose(CEvent e)  {
		
		e.dispatcher.removeEventListener("complete", OnRatePopUpClose);
		
		string buttonClicked = e.data.ToString();
		Time.timeScale = 1f;
		GV.Instance.popupInProgress = false;
		if(buttonClicked == "RATED") 
		{
			PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
		} 
		
	}

	/// <summary>
	/// Same jump start as a left tap; it runs once, 0.1 s after the intro, when no tutorial is
	/// shown.
	/// </summary>
	void FirstAutoJump()
	{
		if (!jumpInProgress && gamePlayIsOn) {
			temp = MyCar.rigidbody.velocity;
			temp.y = 3.6f;
			MyCar.rigidbody.velocity = temp;
			jumpInProgress = true;
			jumpToReached = false;
		}
	}

	/// <summary>
	/// The road blocks and score bar drop in with a bounce over 2 s. roadBlock2's completion starts
	/// CarAnim, which leads to CheckIfTutorialRequired. The background objects start their endless
	/// drifts here.
	/// </summary>
	void StartingAnimation()
	{
		bgMusicPlayer.clip = bgSound;
		bgMusicPlayer.Play ();

		LeanTween.moveLocalY(roadBlock1, 0f, 2f).setEase (LeanTweenType.easeOutBounce);
		LeanTween.moveLocalY(roadBlock2, 0f, 2f).setEase (LeanTweenType.easeOutBounce).setOnComplete (CarAnim);
		LeanTween.moveLocalY(roadBlock3, 0f, 2f).setEase (LeanTweenType.easeOutBounce);
		
		LeanTween.moveLocalY(tScore.gameObject, 316f, 2f).setEase (LeanTweenType.easeOutBounce);
		LeanTween.moveLocalY(scoreBoard.gameObject, 323.53f, 2f).setEase (LeanTweenType.easeOutBounce);

		AnimateBoat1 ();
		AnimateBoat2 ();

		AnimateCloud1 ();
		AnimateCloud2 ();
		AnimateCloud3 ();
		AnimateCloud4 ();
		AnimateBaloon ();

	}

	void CarAnim()
	{
		// Slides the car to local x -267, inside the band Update holds it in, then decides on the
		// tutorial.
		LeanTween.moveLocalX (MyCar, -267f, 1f).setEase (LeanTweenType.easeOutSine).setOnComplete (CheckIfTutorialRequired);
	}
	
	/// <summary>
	/// Each background animator cancels its object's tweens, picks a random target x, moves there
	/// at a fixed speed and repeats on completion. Duration is distance over speed: Boat1 going
	/// from x 0 to 400 takes 400/40 = 10 s.
	/// </summary>
	void AnimateBoat1()
	{		
		LeanTween.cancel (Boat1);
		float tarX = (UnityEngine.Random.Range (-51.2f, 850f));
		float tarTime = (Boat1.transform.localPosition.x - tarX) / 40f;
		// The sign flip gives a positive duration when the target lies to the right.
		if (tarTime < 0f)
		{
			tarTime = tarTime * (-1f);
		}
		LeanTween.moveLocalX (Boat1, tarX, tarTime ).setOnComplete (AnimateBoat1);
	}
	
	void AnimateBoat2()
	{		
		LeanTween.cancel (Boat2);
		float tarX = (UnityEngine.Random.Range (-471.5f, 800f));
		float tarTime = (Boat2.transform.localPosition.x - tarX) / 100f;
		if (tarTime < 0f)
		{
			tarTime = tarTime * (-1f);
		}
		LeanTween.moveLocalX (Boat2, tarX, tarTime ).setOnComplete (AnimateBoat2);
	}

	/// <summary>
	/// Clouds drift much slower than the boats, at 2 to 8 units per second.
	/// </summary>
	void AnimateCloud1()
	{		
		LeanTween.cancel (Cloud1);
		float tarX = (UnityEngine.Random.Range (-299f, 579f));
		float tarTime = (Cloud1.transform.localPosition.x - tarX) / 4f;
		if (tarTime < 0f)
		{
			tarTime = tarTime * (-1f);
		}

		LeanTween.moveLocalX (Cloud1, tarX, tarTime ).setOnComplete (AnimateCloud1);
	}

	void AnimateCloud2()
	{		
		LeanTween.cancel (Cloud2);
		float tarX = (UnityEngine.Random.Range (-799f, 782f));
		float tarTime = (Cloud2.transform.localPosition.x - tarX) / 8f;
		if (tarTime < 0f)
		{
			tarTime = tarTime * (-1f);
		}
		
		LeanTween.moveLocalX (Cloud2, tarX, tarTime ).setOnComplete (AnimateCloud2);
	}

	void AnimateCloud3()
	{		
		LeanTween.cancel (Cloud3);
		float tarX = (UnityEngine.Random.Range (-483f, 288.8f));
		float tarTime = (Cloud3.transform.localPosition.x - tarX) / 6f;
		if (tarTime < 0f)
		{
			tarTime = tarTime * (-1f);
		}
		
		LeanTween.moveLocalX (Cloud3, tarX, tarTime ).setOnComplete (AnimateCloud3);
	}

	void AnimateCloud4()
	{		
		LeanTween.cancel (Cloud4);
		float tarX = (UnityEngine.Random.Range (-228f, 223.5f));
		float tarTime = (Cloud4.transform.localPosition.x - tarX) / 2f;
		if (tarTime < 0f)
		{
			tarTime = tarTime * (-1f);
		}
		
		LeanTween.moveLocalX (Cloud4, tarX, tarTime ).setOnComplete (AnimateCloud4);
	}

	void AnimateBaloon()
	{		
		LeanTween.cancel (Baloon);
		float tarX = (UnityEngine.Random.Range (-800f, -278f));
		float tarTime = (Baloon.transform.localPosition.x - tarX) / 10f;
		if (tarTime < 0f)
		{
			tarTime = tarTime * (-1f);
		}
		
		LeanTween.moveLocalX (Baloon, tarX, tarTime ).setOnComplete (AnimateBaloon);
	}

	/// <summary>
	/// Ends the intro: the first roll comes 2 s later, and clearing startingAnimationInProgress
	/// lets Update scroll the road and lets input count as play.
	/// </summary>
	void StartingAnimationDone()
	{
		LeanTween.value (roadBlock1, DummyCallback, 1f, 1f, 2f).setOnComplete (ProduceSomeMonsters);
		startingAnimationInProgress = false;
	}

	void CheckIfTutorialRequired()
	{
		// The tutorial is skipped only once TutsDone holds 10, which proceedAfterTut writes.
		if (PlayerPrefs.GetInt ("TutsDone") != 10) 
		{
			// Tutorial required
			tutorialInProgress = true;
			tranSheet.SetActive(true);
			leftText.SetActive(true);
			blinkLeftRight();
		} 
		else 
		{
			// StartingAnimationDone runs now and the auto jump 0.1 s later, so the jump fires
			// after play is on.
			LeanTween.value (roadBlock1, DummyCallback, 1f, 1f, 0.1f).setOnComplete (FirstAutoJump);
			StartingAnimationDone();
		}
	}

	/// <summary>
	/// Runs when the tutorial swipe's tween ends: hides the hints, starts play and records the
	/// tutorial as done.
	/// </summary>
	void proceedAfterTut()
	{
		tutorialInProgress = false;
		rightText.SetActive(false);
		tranSheet.SetActive(false);

		StartingAnimationDone ();
		PlayerPrefs.SetInt("TutsDone", 10);
	}

	/// <summary>
	/// Toggles the overlay every 0.2 s while either tutorial step is pending; once both flags are
	/// clear, the next tick hides it and stops.
	/// </summary>
	void blinkLeftRight()
	{
		toggleState = !toggleState;
		if (toggleState) {
			tranSheet.SetActive (true);
		} else {
			tranSheet.SetActive (false);
		}
		if (leftActive || rightActive) {
			LeanTween.value (roadBlock1, DummyCallback, 1f, 1f, 0.2f).setOnComplete (blinkLeftRight);
		} else {
			tranSheet.SetActive (false);
		}
	}
}
