// A small replacement for the iTween tweening library, which no registry serves, written from the
// calls that the game's scripts make: Hash, and MoveTo with "x", "y", "time", "islocal" and the
// easeOutBack ease. It moves the object's local position on the simulated frames.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutBack }

	private Vector3 from, to;
	private float time, elapsed;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	/// <summary>
	/// Moves the object's local position to ("x", "y"), keeping z, over "time" seconds. The one
	/// ease that is called, easeOutBack, overshoots the target and then settles on it.
	/// </summary>
	public static void MoveTo (GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.from = target.transform.localPosition;
		tween.to = new Vector3 ((float)args ["x"], (float)args ["y"], tween.from.z);
		tween.time = (float)args ["time"];
	}

	private void Update ()
	{
		if (elapsed >= time)
			return;
		elapsed += Time.deltaTime;
		float t = elapsed < time ? elapsed / time - 1 : 0;
		float eased = t * t * (2.70158f * t + 1.70158f) + 1;
		transform.localPosition = new Vector3 (from.x + (to.x - from.x) * eased, from.y + (to.y - from.y) * eased, from.z);
	}
}
