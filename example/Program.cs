// Does Unity's part for one level: loads the level's objects and the PlayerPrefs that the level
// menu and the saved game set, sends the vehicle's contact with "DeliveryPoint" and runs the frames.
// dotnet run --project example -- LEVEL [HIGHEST_LEVEL_REACHED] [SECONDS_BEFORE_ARRIVING]
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		int level = int.Parse (args [0]);
		Play (level, args.Length > 1 ? int.Parse (args [1]) : level, args.Length > 2 ? float.Parse (args [2], CultureInfo.InvariantCulture) : 1f);
		Console.WriteLine ("Counter " + GameManager.Instance.Counter + ", Level " + PlayerPrefs.GetInt ("Level") + ", win " + GameManager.Instance.win + ", gameover " + GameManager.Instance.gameover + ", audio paused " + AudioListener.pause);
		Console.WriteLine ("LevelComplete at " + GameObject.Find ("LevelComplete").transform.localPosition + ", Win at " + GameObject.Find ("Win").transform.localPosition);
	}

	/// <summary>
	/// Loads the level, runs it until the vehicle arrives, then sends the contact for each stop and
	/// runs the scene that it plays.
	/// </summary>
	public static GameObject Play (int level, int highestLevel, float secondsBeforeArriving)
	{
		GameObject vehicle = LoadLevel (level, highestLevel);
		Simulation.Run (secondsBeforeArriving);
		for (int stop = 1; stop <= (level == 1 || level == 2 || level == 4 ? 1 : 2); stop++) {
			Arrive (vehicle);
			Simulation.Run (15f);
			Console.WriteLine ("After stop " + stop + ": " + vehicle.name + " at " + vehicle.transform.localPosition + ", DeliveryPoint at " + GameObject.Find ("DeliveryPoint").transform.localPosition);
		}
		return vehicle;
	}

	/// <summary>
	/// Sets the level's PlayerPrefs and builds the objects that its scene holds; returns the vehicle.
	/// </summary>
	public static GameObject LoadLevel (int level, int highestLevel)
	{
		PlayerPrefs.SetInt ("levelConditions", level);
		PlayerPrefs.SetInt ("Level", highestLevel);
		Simulation.Reset ();
		new GameObject ("GameManager").AddComponent<GameManager> ();
		GameObject timerBg = new GameObject ("TimerBg");
		timerBg.AddComponent<Image> ();
		timerBg.AddComponent<GamePlayScript> ().fadeImage = new GameObject ("Fade").AddComponent<Image> ();
		GameObject vehicle = new GameObject (level == 6 ? "Ambulance" : "Player_Truck");
		vehicle.AddComponent<Rigidbody> ();
		DeliveryPointScript script = vehicle.AddComponent<DeliveryPointScript> ();
		script.anims = new GameObject[4];
		script.cams = new GameObject[3];
		for (int i = 0; i < script.anims.Length; i++) {
			(script.anims [i] = new GameObject ("Anim" + i)).SetActive (false);
			if (i < script.cams.Length)
				(script.cams [i] = new GameObject ("Cam" + i)).SetActive (false);
		}
		new GameObject ("Petrol_Particles").AddComponent<ParticleSystem> ();
		new GameObject ("Petrol_Particles1").AddComponent<ParticleSystem> ();
		// The panels are parked off-screen until the level is over.
		new GameObject ("LevelComplete").transform.localPosition = new Vector3 (0, -1000, 0);
		new GameObject ("Win").transform.localPosition = new Vector3 (0, -1000, 0);
		new GameObject ("DeliveryPoint").AddComponent<Collider> ();
		return vehicle;
	}

	/// <summary>The vehicle's physics contact with the DeliveryPoint.</summary>
	public static void Arrive (GameObject vehicle)
	{
		Simulation.TriggerEnter (vehicle, GameObject.Find ("DeliveryPoint").GetComponent<Collider> ());
	}
}
