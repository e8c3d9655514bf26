// A plain stand-in for the Unity engine, which does not run here and is not rebuilt. It holds only
// the members that the game's scripts call, and Simulation, which does the engine's part on a
// simulated clock: Awake, Start and Update, the OnTriggerEnter contact, coroutines and Invoke.
// Nothing renders: SetActive and ParticleSystem.Play print a line with the simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}

	public class Object
	{
		public virtual string name { get; set; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Simulation.objects.Add (this);
		}

		public static GameObject Find (string name) => Simulation.objects.Find (o => o.activeSelf && o.name == name);

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			Simulation.Send (component, "Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component => (T)components.Find (c => c is T);

		public void SetActive (bool value)
		{
			activeSelf = value;
			Simulation.Log (name + (value ? " shown" : " hidden"));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class Transform : Component
	{
		public Vector3 localPosition, eulerAngles;

		// No object here has a parent, so its local rotation is its world rotation.
		public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
			Simulation.Log (name + " playing");
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine (IEnumerator routine) => Simulation.Resume (routine);

		public void Invoke (string methodName, float time) => Simulation.invokes.Add ((this, methodName, Time.time + time));

		public static void print (object message) => Console.WriteLine (message);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) => ints.TryGetValue (key, out int value) ? value : 0;

		public static void SetInt (string key, int value) => ints [key] = value;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => 0.02f;
	}

	public static class Mathf
	{
		public static float Clamp01 (float value) => Math.Clamp (value, 0f, 1f);
	}

	/// <summary>
	/// The engine's part: the scene's objects, the frames on a simulated clock, and the messages
	/// that Unity sends to scripts.
	/// </summary>
	public static class Simulation
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)> ();
		static readonly List<(IEnumerator routine, float at)> coroutines = new List<(IEnumerator, float)> ();
		static int frames;

		/// <summary>Empties the scene and the clock, as a new run starts.</summary>
		public static void Reset ()
		{
			objects.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			frames = 0;
			Time.time = 0;
		}

		/// <summary>Runs frames for the given simulated seconds: Start and Update on the active
		/// objects' scripts, then the coroutines and Invokes whose time has come.</summary>
		public static void Run (float seconds)
		{
			for (int end = frames + (int)Math.Round (seconds / Time.deltaTime); frames < end;) {
				Time.time = ++frames * Time.deltaTime;
				foreach (GameObject gameObject in objects.ToArray ())
					foreach (Component component in gameObject.components.ToArray ())
						if (gameObject.activeSelf && component is MonoBehaviour behaviour) {
							if (!behaviour.started) {
								behaviour.started = true;
								Send (behaviour, "Start");
							}
							Send (behaviour, "Update");
						}
				var waiting = coroutines.ToArray ();
				coroutines.Clear ();
				foreach (var coroutine in waiting)
					if (coroutine.at <= Time.time + 0.0001f)
						Resume (coroutine.routine);
					else
						coroutines.Add (coroutine);
				foreach (var invoke in invokes.ToArray ())
					if (invoke.at <= Time.time + 0.0001f) {
						invokes.Remove (invoke);
						Send (invoke.owner, invoke.method);
					}
			}
		}

		/// <summary>The physics contact: OnTriggerEnter goes to every script on the object that
		/// entered the other's trigger.</summary>
		public static void TriggerEnter (GameObject body, Collider other)
		{
			foreach (Component component in body.components.ToArray ())
				Send (component, "OnTriggerEnter", other);
		}

		internal static void Send (Component target, string message, params object[] args)
		{
			MethodInfo method = target.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.Invoke (target, args) is IEnumerator routine)
				Resume (routine);
		}

		// Runs a coroutine to its next yield; it waits for the next frame, or for WaitForSeconds.
		internal static void Resume (IEnumerator routine)
		{
			if (routine.MoveNext ())
				coroutines.Add ((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
		}

		internal static void Log (string line) => Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "[{0:0.00}s] {1}", Time.time, line));
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Color color = new Color (1, 1, 1, 1);
	}
}
