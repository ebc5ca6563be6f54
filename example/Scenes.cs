/*
 * Sets up the simulated host and drives it from text commands. Start fixes the screen size, opens
 * the prefs file, registers both scene builders and loads gameScene. BuildGameScene creates every
 * object under one scaled UI root and wires them into mainController's fields. Command splits a
 * line on spaces and acts on the engine: stepping frames, raising touches, sending messages,
 * moving objects, pressing Escape or answering the open dialog. State reads a one-line summary
 * back by looking up active objects by name, so inactive or missing ones show as "-".
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the host's part for the game's scripts: builds gameScene and transScene as the editor would,
/// under a UI root of scale 1/180 on a 1280 x 720 screen, and runs the example's commands.
/// </summary>
public static class Scenes
{
	public static void Start(string prefsFile)
	{
		// Set before Engine.Load, because components added while the scene is built get OnEnable
		// at once.
		Screen.width = 1280;
		Screen.height = 720;
		PlayerPrefs.Load(prefsFile);
		// Engine.Load calls levels[name], so any level a script loads by name must be registered
		// here, or the load throws KeyNotFoundException.
		Engine.levels["gameScene"] = BuildGameScene;
		Engine.levels["transScene"] = BuildTransScene;
		Engine.Load("gameScene");
	}

	static GameObject Make(string name, GameObject parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		// A null parent makes a top-level object, whose local position is also its world position.
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static AudioSource Sound(GameObject go, string clip)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = clip };
		return source;
	}

	static GameObject Monster<T>(string name, GameObject root) where T : MonoBehaviour, new()
	{
		// Local (900, 46) under the 1/180 root is world x 5 and y about 0.26.
		GameObject monster = Make(name, root, 900f, 46f);
		monster.AddComponent<Rigidbody>().isKinematic = true;
		monster.AddComponent<T>();
		return monster;
	}

	static GameObject Road(string name, GameObject root, float x)
	{
		GameObject road = Make(name, root, x, 400f);
		road.AddComponent<Collider>();
		return road;
	}

	static GameObject Hidden(string name, GameObject root, float x, float y)
	{
		GameObject go = Make(name, root, x, y);
		go.SetActive(false);
		return go;
	}

	static void BuildGameScene()
	{
		GameObject root = Make("UI Root", null, 0f, 0f);
		// 180 local units make one world unit, so the buttons' local x of 374.4 becomes world x
		// 2.08.
		root.transform.localScale = new Vector3(1f / 180f, 1f / 180f, 1f / 180f);

		mainController main = Make("mainController", root, 0f, 0f).AddComponent<mainController>();
		main.cam = Make("Camera", root, 0f, 0f).AddComponent<Camera>();
		main.bgMusicPlayer = Sound(Make("bgMusic", root, 0f, 0f), "bgSound");
		main.soundEffectsPlayer = Sound(Make("soundEffects", root, 0f, 0f), "gameOverSound");
		// bgSound is the same clip object given to bgMusicPlayer, so State shows music=bgSound
		// until a script assigns another clip.
		main.bgSound = main.bgMusicPlayer.clip;
		main.menuSound = new AudioClip { name = "menuSound" };
		main.gameOverSound = main.soundEffectsPlayer.clip;
		main.roadBlock1 = Road("roadBlock1", root, -640f);
		main.roadBlock2 = Road("roadBlock2", root, 0f);
		main.roadBlock3 = Road("roadBlock3", root, 640f);
		main.MyCar = Make("Car", root, -800f, 50f);
		main.MyCar.AddComponent<Rigidbody>();
		// The tyres are children of Car, so they keep their offset when the car moves.
		main.tyre1 = Make("frontTyre", main.MyCar, 40f, -20f);
		main.tyre2 = Make("rareTyre", main.MyCar, -40f, -20f);

		main.MG1 = Monster<MOnsterGreenHandler>("MG1", root);
		main.MG2 = Monster<MOnsterGreenHandler>("MG2", root);
		main.MG3 = Monster<MOnsterGreenHandler>("MG3", root);
		main.MG4 = Monster<MOnsterGreenHandler>("MG4", root);
		main.MG5 = Monster<MOnsterGreenHandler>("MG5", root);
		main.MB1 = Monster<MOnsterBlueHandler>("MB1", root);
		main.MR1 = Monster<MOnsterRedHandler>("MR1", root);
		main.MR2 = Monster<MOnsterRedHandler>("MR2", root);
		main.MR3 = Monster<MOnsterRedHandler>("MR3", root);
		main.MR4 = Monster<MOnsterRedHandler>("MR4", root);
		main.MR5 = Monster<MOnsterRedHandler>("MR5", root);

		// Off screen at world x -2.08 and 2.08 until the run ends.
		main.playButton = Make("playButton", root, -374.4f, -100f);
		// The tap sound's AudioSource sits on the button itself, next to its handler.
		main.playButton.AddComponent<playButton>().tapSoundPlayer = Sound(main.playButton, "tapSound");
		main.rateButton = Make("rateButton", root, 374.4f, -100f);
		main.rateButton.AddComponent<rateButton>().tapSoundPlayer = Sound(main.rateButton, "tapSound");

		main.tScore = Make("score", root, 0f, 450f).AddComponent<UILabel>();
		main.tScore.text = "0";
		main.scoreBoard = Make("scoreBoard", root, 0f, 450f);
		main.cordTest = Make("cordTest", root, 0f, -300f).AddComponent<UILabel>();

		main.tranSheet = Hidden("tranSheet", root, -314f, 0f);
		main.leftText = Hidden("leftText", root, -314f, 100f);
		main.rightText = Hidden("rightText", root, 314f, 100f);

		main.Boat1 = Make("Boat1", root, 0f, -200f);
		main.Boat2 = Make("Boat2", root, 300f, -220f);
		main.Cloud1 = Make("Cloud1", root, 100f, 250f);
		main.Cloud2 = Make("Cloud2", root, -300f, 280f);
		main.Cloud3 = Make("Cloud3", root, -100f, 220f);
		main.Cloud4 = Make("Cloud4", root, 0f, 300f);
		main.Baloon = Make("Baloon", root, -500f, 200f);

		GameObject fps = Make("FPS", root, -600f, 330f);
		// The counter and the label share one object, and State reads the text from that label.
		fps.AddComponent<FPS>().FPS_Text = fps.AddComponent<UILabel>();
		Make("ads", root, 0f, 0f).AddComponent<showAds>();
	}

	static void BuildTransScene()
	{
		Make("newScene", null, 0f, 0f).AddComponent<newScene>();
	}

	public static void Command(string line)
	{
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
		case "frames":
			// A missing count throws IndexOutOfRangeException and a non-number throws
			// FormatException; Main catches both. Each step is 1/60 s before Time.timeScale scales
			// it, and the loop stops early once the game quits.
			for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--)
			{
				Engine.Step(1f / 60f);
			}
			break;
		case "tap":
			// Both points are the same, so dx and dy are 0 and only On_TouchStart fires. For
			// "swipe 100 100 300 150", dx 200 beats dy 50, giving a Right swipe.
			EasyTouch.Touch(Point(words, 1), Point(words, 1));
			break;
		case "swipe":
			EasyTouch.Touch(Point(words, 1), Point(words, 3));
			break;
		case "hit":
			// Stands in for physics: the named object gets OnCollisionEnter with Car as the other
			// object.
			Find(words[1]).SendMessage("OnCollisionEnter", new Collision(Find("Car")));
			break;
		case "place":
			// Coordinates are local to the parent; for the root's children, 180 units are one
			// world unit.
			Find(words[1]).transform.localPosition = new Vector3(Number(words[2]), Number(words[3]), 0f);
			break;
		case "click":
			Find(words[1]).SendMessage("OnClick");
			break;
		case "back":
			// GetKeyDown reports Escape only during the next Step.
			Input.PressKey(KeyCode.Escape);
			break;
		case "answer":
			// Answer clears current, so a second answer to the same dialog throws here.
			if (AndroidRateUsPopUp.current == null)
			{
				throw new InvalidOperationException("no dialog is open");
			}
			AndroidRateUsPopUp.current.Answer(words[1]);
			break;
		default:
			throw new ArgumentException("unknown command " + words[0]);
		}
	}

	static GameObject Find(string name)
	{
		// GameObject.Find skips inactive objects, so hidden ones such as tranSheet can't be
		// targeted until shown.
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			throw new ArgumentException("no active object " + name);
		}
		return go;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static Vector2 Point(string[] words, int first)
	{
		return new Vector2(Number(words[first]), Number(words[first + 1]));
	}

	static string Text(float value)
	{
		// "0.##" gives at most two decimals and drops trailing zeros: 2.50 prints as "2.5".
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string Of(string name, Func<GameObject, string> read)
	{
		GameObject go = GameObject.Find(name);
		return go == null ? "-" : read(go);
	}

	public static string State()
	{
		// car shows the local position, while play and rate show world x. tutorial is on while
		// either text object is active.
		return "scene=" + Application.loadedLevelName
			+ " score=" + Of("score", go => go.GetComponent<UILabel>().text)
			+ " car=" + Of("Car", go => Text(go.transform.localPosition.x) + "," + Text(go.transform.localPosition.y))
			+ " carVy=" + Of("Car", go => Text(go.rigidbody.velocity.y))
			+ " play=" + Of("playButton", go => Text(go.transform.position.x))
			+ " rate=" + Of("rateButton", go => Text(go.transform.position.x))
			+ " music=" + Of("bgMusic", go => go.GetComponent<AudioSource>().clip.name)
			+ " tutorial=" + (GameObject.Find("leftText") != null || GameObject.Find("rightText") != null ? "on" : "off")
			+ " timeScale=" + Text(Time.timeScale)
			+ " fps=" + Of("FPS", go => go.GetComponent<UILabel>().text);
	}
}
