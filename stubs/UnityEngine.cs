// Stand-in for the Unity engine (UnityEngine), a host program that is not rebuilt here. It holds
// only the members that the game's scripts, the example and the tests call, and the engine's part
// that makes scripts run: objects with components, messages, the frame loop, coroutines and scene
// loading. It simulates no physics and renders and plays nothing: sound, vibration and quit print
// a line saying what happened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static readonly Vector3 zero = new Vector3(0f, 0f, 0f);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public class Object
	{
		public string name;
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		internal bool Runs
		{
			get { return enabled && !gameObject.destroyed && gameObject.activeInHierarchy; }
		}

		// Calls a message method by name, whatever its access, as the engine does.
		internal void Call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			if (activeInHierarchy && component is MonoBehaviour)
			{
				(component as MonoBehaviour).Call("OnEnable", null);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)component;
				}
			}
			return null;
		}

		public void SetActive(bool value)
		{
			if (value != activeSelf)
			{
				activeSelf = value;
				SendMessage(value ? "OnEnable" : "OnDisable");
			}
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					(component as MonoBehaviour).Call(methodName, value);
				}
			}
		}
	}

	/// <summary>
	/// World position is the parent's world position plus the parent's world scale times the local
	/// position. There is no rotation of positions; Rotate only turns the angles.
	/// </summary>
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Vector3 eulerAngles;

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parent == null ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set
			{
				if (parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 o = parent.position;
				Vector3 s = parent.lossyScale;
				localPosition = new Vector3((value.x - o.x) / s.x, (value.y - o.y) / s.y, (value.z - o.z) / s.z);
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 o = position;
			Vector3 s = lossyScale;
			return new Vector3(o.x + s.x * point.x, o.y + s.y * point.y, o.z + s.z * point.z);
		}

		public void Rotate(float x, float y, float z)
		{
			eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
	}

	public class Collider : Component
	{
		public PhysicMaterial material = new PhysicMaterial();
	}

	public class Collision
	{
		public GameObject gameObject;

		public Collision(GameObject other)
		{
			gameObject = other;
		}
	}

	public class Camera : Behaviour
	{
		public float aspect;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
			Debug.Log("AudioSource: " + name + " plays " + (clip == null ? "nothing" : clip.name));
		}

		// Nothing sounds, so there is nothing to stop.
		public void Stop()
		{
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		public static int width;
		public static int height;
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		static List<KeyCode> pressed = new List<KeyCode>();
		static List<KeyCode> down = new List<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		/// <summary>
		/// The host's key press: GetKeyDown gives true for it during the next frame.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		internal static void NextFrame()
		{
			down = pressed;
			pressed = new List<KeyCode>();
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Debug.Log("Handheld.Vibrate: the device vibrates");
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName = "";

		/// <summary>
		/// Loads at the end of the frame, as the engine does.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit: the game quits");
			Engine.quit = true;
		}
	}

	/// <summary>
	/// Kept in the file that the host names with Load; every change is written at once.
	/// </summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		public static void Load(string file)
		{
			path = file;
			values.Clear();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int split = line.IndexOf('=');
					values[line.Substring(0, split)] = line.Substring(split + 1);
				}
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? int.Parse(value) : 0;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(path, lines);
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static int seed
		{
			set { generator = new System.Random(value); }
		}

		public static float value
		{
			get { return (float)generator.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>
		/// The max is excluded, as in the engine.
		/// </summary>
		public static int Range(int min, int max)
		{
			return min < max ? generator.Next(min, max) : min;
		}
	}

	/// <summary>
	/// The host's side: the program that embeds the scripts registers its scenes in levels, loads
	/// the first one and steps the frames.
	/// </summary>
	public static class Engine
	{
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static bool quit;
		/// <summary>
		/// Runs once a frame after the scripts' Update and the coroutines.
		/// </summary>
		public static event Action afterUpdate;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wait;
		}

		static List<Routine> routines = new List<Routine>();

		/// <summary>
		/// Destroys every object of the scene that is loaded, then builds the named one.
		/// </summary>
		public static void Load(string name)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.Runs)
				{
					behaviour.Call("OnDisable", null);
				}
			}
			foreach (GameObject go in objects.ToArray())
			{
				go.SendMessage("OnDestroy");
				go.destroyed = true;
			}
			objects.Clear();
			routines.Clear();
			pendingLevel = null;
			Application.loadedLevelName = name;
			levels[name]();
		}

		public static void Step(float frameTime)
		{
			Time.deltaTime = frameTime * Time.timeScale;
			Input.NextFrame();
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (!behaviour.started && behaviour.Runs)
				{
					behaviour.started = true;
					behaviour.Call("Start", null);
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.started && behaviour.Runs)
				{
					behaviour.Call("Update", null);
				}
			}
			foreach (Routine routine in routines.ToArray())
			{
				routine.wait -= Time.deltaTime;
				if (!routine.owner.Runs || (routine.wait <= 0f && !Advance(routine)))
				{
					routines.Remove(routine);
				}
			}
			if (afterUpdate != null)
			{
				afterUpdate();
			}
			if (pendingLevel != null)
			{
				Load(pendingLevel);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			if (Advance(routine))
			{
				routines.Add(routine);
			}
		}

		static bool Advance(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				return false;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wait = wait == null ? 0f : wait.seconds;
			return true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components)
				{
					if (component is MonoBehaviour)
					{
						behaviours.Add(component as MonoBehaviour);
					}
				}
			}
			return behaviours;
		}
	}
}
