using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene and clock are static, so these tests share one class and never run in
// parallel; each loads its level afresh.
public class DeliveryTests
{
	private static float HudAlpha => GameObject.Find ("TimerBg").GetComponent<Image> ().color.a;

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
		Simulation.Run (4.5f);
		Assert.True (truck.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (0, HudAlpha);
		Assert.True (anim.activeSelf);
		Assert.True (GameObject.Find ("Petrol_Particles").GetComponent<ParticleSystem> ().isPlaying);
		Simulation.Run (5f);
		Assert.False (anim.activeSelf);
	}
}
