using UnityEngine;

/// <summary>
/// The state of the level being played. The level's scene holds one, so each level load starts
/// with no arrivals and neither gameover nor win.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;
	public bool gameover;
	public bool win;
	// Arrivals at the DeliveryPoint in this level.
	public int Counter;

	private void Awake ()
	{
		Instance = this;
	}
}
