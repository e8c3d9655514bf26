/*
 * Each test loads a level through Program, either directly, through the Arrive helper or through
 * Play, and then runs the simulated clock. It then checks the vehicle's Rigidbody, the HUD and
 * fade images, the panels, PlayerPrefs and GameManager. LoadLevel calls Simulation.Reset, so the
 * scene and clock left by an earlier test are cleared first. Times given to Simulation.Run are
 * rounded to 0.02-second frames and add up, so each assertion checks the state at the total time
 * since contact.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene and clock are static, so these tests share one class and never run in
// parallel; each loads its level afresh.
public class DeliveryTests
{
	/// <summary>
	/// GameObject.Find matches only active objects, so this needs TimerBg to stay active; its Image
	/// is the one that ColorChangeToZero and ColorChangeToOne set.
	/// </summary>
	private static float HudAlpha => GameObject.Find ("TimerBg").GetComponent<Image> ().color.a;

	/// <summary>
	/// The one second before contact lets every script's Start run, since Start is sent on an
	/// object's first frame and not when it is built.
	/// </summary>
	private static GameObject Arrive (int level)
	{
		GameObject vehicle = Program.LoadLevel (level, level);
		Simulation.Run (1f);
		Program.Arrive (vehicle);
		return vehicle;
	}

	[Fact]
	public void SingleStopFreezesTheTruckAndPlaysTheUnloadScene ()
	{
		GameObject truck = Arrive (1);
		GameObject anim = truck.GetComponent<DeliveryPointScript> ().anims [0];
		// Together with the one second before contact, this checks the state 4.5 s after arrival.
		Simulation.Run (4.5f);
		Assert.True (truck.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (0, HudAlpha);
		Assert.True (anim.activeSelf);
		Assert.True (GameObject.Find ("Petrol_Particles").GetComponent<ParticleSystem> ().isPlaying);
		Simulation.Run (5f);
		Assert.False (anim.activeSelf);
	}

	[Fact]
	public void TwoStopsMoveTheTruckAndThePointThenTheSecondArrivalCompletes ()
	{
		GameObject truck = Arrive (3);
		Simulation.Run (10.5f);
		Assert.Equal (new Vector3 (1012.6f, -47.28f, 2773.1f), truck.transform.localPosition);
		Assert.Equal (new Vector3 (1400.7f, -22.5f, 411.7f), GameObject.Find ("DeliveryPoint").transform.localPosition);
		Assert.Equal (1, HudAlpha);
		Assert.True (truck.GetComponent<Rigidbody> ().isKinematic);
		Simulation.Run (1.5f);
		Assert.False (truck.GetComponent<Rigidbody> ().isKinematic);
		Program.Arrive (truck);
		Simulation.Run (5f);
		Assert.True (truck.GetComponent<DeliveryPointScript> ().cams [1].activeSelf);
		Simulation.Run (10f);
		Assert.Equal (2, GameManager.Instance.Counter);
		Assert.True (GameManager.Instance.win);
	}

	[Theory]
	[InlineData (1)]
	[InlineData (2)]
	[InlineData (3)]
	[InlineData (4)]
	[InlineData (5)]
	[InlineData (6)]
	[InlineData (7)]
	[InlineData (8)]
	public void EveryLevelUnlocksTheNextAndSlidesInItsPanel (int level)
	{
		Program.Play (level, level, 1f);
		// Level 8 keeps Level at 8, while every other level expects Level to become level + 1.
		Assert.Equal (level == 8 ? 8 : level + 1, PlayerPrefs.GetInt ("Level"));
		Assert.True (GameManager.Instance.win);
		Assert.True (AudioListener.pause);
		Assert.Equal (0, HudAlpha);
		Assert.Equal (new Vector3 (0, 0, 0), GameObject.Find (level == 8 ? "Win" : "LevelComplete").transform.localPosition);
	}

	[Fact]
	public void AReplayUnlocksNothingButStillShowsLevelComplete ()
	{
		Program.Play (2, 5, 1f);
		Assert.Equal (5, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (new Vector3 (0, 0, 0), GameObject.Find ("LevelComplete").transform.localPosition);
	}

	[Fact]
	public void OnlyTheFirstContactWithTheDeliveryPointCounts ()
	{
		GameObject truck = Program.LoadLevel (1, 1);
		Simulation.Run (1f);
		// This collider's object is named "Tree", not "DeliveryPoint", so Counter is expected to
		// stay at 0.
		Simulation.TriggerEnter (truck, new GameObject ("Tree").AddComponent<Collider> ());
		Assert.Equal (0, GameManager.Instance.Counter);
		Program.Arrive (truck);
		Simulation.Run (2f);
		Program.Arrive (truck);
		Assert.Equal (1, GameManager.Instance.Counter);
	}

	[Fact]
	public void WhenTheLevelTimeRunsOutTheGameIsOverAndNoDeliveryCounts ()
	{
		// Waiting 121 s before arriving outlasts levelTime's 120 s, so Update sets gameover before
		// the contact is sent.
		Program.Play (1, 1, 121f);
		Assert.True (GameManager.Instance.gameover);
		Assert.Equal (0, GameManager.Instance.Counter);
	}

	[Fact]
	public void TheTimerStopsOnceTheLevelIsComplete ()
	{
		Program.Play (1, 1, 1f);
		// Play is already over here, so another 120 s must not expire the timer.
		Simulation.Run (120f);
		Assert.False (GameManager.Instance.gameover);
	}

	[Fact]
	public void FadeOutTakesTheFadeImageToBlackAndBack ()
	{
		Arrive (1);
		Image fade = GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().fadeImage;
		// fadeOut adds 0.04 a frame, so it takes 25 steps from 0 to reach 1. The first step runs
		// at contact, because StartCoroutine resumes the routine at once, and 24 frames follow.
		Simulation.Run (0.48f);
		Assert.Equal (1, fade.color.a, 3);
		Simulation.Run (0.6f);
		Assert.Equal (0, fade.color.a);
	}

	[Fact]
	public void TheAmbulanceMovesThePointAndIsUnfrozenAfterItsFirstStop ()
	{
		GameObject ambulance = Arrive (6);
		Simulation.Run (5.6f);
		Assert.Equal (new Vector3 (-194.1f, 41.47f, 1011.1f), GameObject.Find ("DeliveryPoint").transform.localPosition);
		Assert.True (ambulance.GetComponent<Rigidbody> ().isKinematic);
		Simulation.Run (0.8f);
		Assert.False (ambulance.GetComponent<Rigidbody> ().isKinematic);
	}
}
