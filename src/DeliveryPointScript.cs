/*
 * Runs a timed delivery cutscene when the vehicle enters the trigger named DeliveryPoint, then
 * shows a result screen. OnTriggerEnter is a Unity coroutine: it counts the delivery in
 * GameManager.Instance.Counter and reads the stored levelConditions value to pick a branch. Each
 * branch freezes the vehicle's Rigidbody, drives the GamePlayScript on TimerBg through its fade
 * fields, and switches entries of anims and cams on and off between WaitForSeconds pauses.
 * Two-stage levels move the delivery point (and in levels 3 and 7 the truck) after the first
 * delivery and re-arm the trigger. The last stage starts WaitForLevelComplete, which may advance
 * the saved Level and slides in a result panel.
 */
using UnityEngine;
using System.Collections;

public class DeliveryPointScript : MonoBehaviour
{
	/// <summary>
	/// Cutscene objects switched on and off by index. The branches use indices 0 to 3, so the array
	/// needs at least four entries for every levelConditions value to run.
	/// </summary>
	public GameObject[] anims;
	/// <summary>
	/// Extra cameras enabled during some cutscenes, indices 0 to 2: cams[0] for level 2 and stage
	/// one of 8, cams[1] for stage two of 3 and stage one of 5, cams[2] for stage two of 7, 5 and
	/// 8.
	/// </summary>
	public GameObject[] cams;
	/// <summary>
	/// Guard so that one trigger entry starts at most one sequence. It is set true on entry and
	/// cleared only at the end of a first stage, on the DeliveryPointScript of Player_Truck or
	/// Ambulance.
	/// </summary>
	public bool onetime;

	/// <summary>
	/// Clears the guard so the first entry is accepted even if the serialized public field was left
	/// true in the inspector.
	/// </summary>
	private void Start ()
	{
		onetime = false;
	}

	/// <summary>
	/// Returning IEnumerator makes Unity run this as a coroutine, so the cutscene can wait with
	/// WaitForSeconds. Entries during those waits are ignored because onetime is already true.
	/// </summary>
	private IEnumerator OnTriggerEnter (Collider other)
	{
		// Only a collider whose object is named exactly DeliveryPoint counts, and nothing starts
		// once GameManager reports gameover.
		if (other.transform.name == "DeliveryPoint" && onetime == false && (GameManager.Instance.gameover == false)) {
			// Counter rises before any branch runs, so in two-stage levels 1 selects the first
			// delivery and 2 the second. It is not reset here; at 3 or more none of the staged
			// blocks match.
			GameManager.Instance.Counter++;
			onetime = true;
			// Each levelConditions block is a separate if, and because the tested values differ,
			// at most one runs. Level 1 waits 1 s for the fade, shows anims[0] for 3.3 s, then
			// plays particles for 5 s, so completion starts 9.3 s after entry.
			if (PlayerPrefs.GetInt("levelConditions") == 1) {
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToZero ();
				// A kinematic Rigidbody keeps physics from moving the truck during the cutscene;
				// this branch never switches it back.
				GameObject.Find ("Player_Truck").GetComponent<Rigidbody> ().isKinematic = true;
				// The same steps come before every fade in this method: set TimerBg's onetime, set
				// the two transparency fields to 0 and 1, then start fadeOut as its own coroutine.
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().onetime = true;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
				StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
				yield return new WaitForSeconds (1f);
				anims [0].SetActive (true);
				yield return new WaitForSeconds (3.3f);
				GameObject.Find ("Petrol_Particles").GetComponent<ParticleSystem>().Play();
				yield return new WaitForSeconds (5f);
				anims [0].SetActive (false);
				StartCoroutine (WaitForLevelComplete ());

			}



			// Same pattern as level 1, but with anims[1], cams[0], Petrol_Particles1 and a 6 s
			// hold, giving 10.3 s before completion.
			if (PlayerPrefs.GetInt("levelConditions") == 2) {
				GameObject.Find ("Player_Truck").GetComponent<Rigidbody> ().isKinematic = true;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToZero ();
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().onetime = true;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
				StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
				yield return new WaitForSeconds (1f);
				anims [1].SetActive (true);
				cams [0].SetActive (true);
				yield return new WaitForSeconds (3.3f);
				GameObject.Find ("Petrol_Particles1").GetComponent<ParticleSystem>().Play();
				yield return new WaitForSeconds (6f);
				cams [0].SetActive (false);
				anims [1].SetActive (false);
				StartCoroutine (WaitForLevelComplete ());



			}
			// Levels 3 and 7 have two stages. The first delivery plays anims[0] and then moves
			// truck and delivery point; the second plays anims[1] with a camera chosen by the
			// level value.
			if (PlayerPrefs.GetInt("levelConditions")==3 || PlayerPrefs.GetInt("levelConditions")==7) {
				GameObject.Find ("Player_Truck").GetComponent<Rigidbody> ().isKinematic = true;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToZero ();
				// This first stage leaves TimerBg's onetime unset, unlike the single-stage and
				// final-stage branches.
				if (GameManager.Instance.Counter == 1) {
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
					StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
					yield return new WaitForSeconds (1f);
					anims [0].SetActive (true);
					yield return new WaitForSeconds (3.3f);
					GameObject.Find ("Petrol_Particles").GetComponent<ParticleSystem>().Play();
					yield return new WaitForSeconds (4f);
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
					StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());

					// Both objects are placed at fixed poses while the second fadeOut runs, which
					// sets up the second delivery.
					moveDeliveryPoint ("Player_Truck", new Vector3 (1012.6f, -47.28f, 2773.1f), new Vector3(2.05f,180f,0f));
					moveDeliveryPoint ("DeliveryPoint", new Vector3 (1400.7f, -22.5f, 411.7f), new Vector3(0f,180f,0f));
					yield return new WaitForSeconds (1f);
					anims [0].SetActive (false);

					yield return new WaitForSeconds (1f);
					// Invoke delays do_Kinematic_Truck by 1.5 s, so ColorChangeToOne and the
					// re-arm below run at once while the truck stays frozen a little longer.
					Invoke ("do_Kinematic_Truck", 1.5f);


					GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToOne ();
					// Re-arms the trigger by clearing onetime on the script attached to
					// Player_Truck, so the next entry into DeliveryPoint brings Counter to 2.
					GameObject.Find ("Player_Truck").GetComponent<DeliveryPointScript> ().onetime = false;
				}
				// Counter was incremented only once, at entry, so this test cannot match in the
				// same call that just ran the stage-one block.
				if (GameManager.Instance.Counter == 2) {
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().onetime = true;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
					StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
					yield return new WaitForSeconds (1f);
					anims [1].SetActive (true);
					// levelConditions is read again to pick cams[1] for level 3 or cams[2] for
					// level 7; the same tests later switch the matching camera off.
					if (PlayerPrefs.GetInt ("levelConditions") == 3) {
						cams [1].SetActive (true);
					}
					if (PlayerPrefs.GetInt ("levelConditions") == 7) {
						cams [2].SetActive (true);
					}
					yield return new WaitForSeconds (3.3f);
					GameObject.Find ("Petrol_Particles1").GetComponent<ParticleSystem>().Play();
					yield return new WaitForSeconds (6f);
					if (PlayerPrefs.GetInt ("levelConditions") == 3) {
						cams [1].SetActive (false);
					}
					if (PlayerPrefs.GetInt ("levelConditions") == 7) {
						cams [2].SetActive (false);
					}
					anims [1].SetActive (false);
					StartCoroutine (WaitForLevelComplete ());
				}
			}


			// Level 4 has one stage. After a 0.8 s fade the truck is set to a fixed pose, and
			// anims[2] plays for 9 s, so completion starts 10 s after entry.
			if (PlayerPrefs.GetInt("levelConditions") == 4)
			{
				GameObject.Find ("Player_Truck").GetComponent<Rigidbody> ().isKinematic = true;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToZero ();
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().onetime = true;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
				StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
				yield return new WaitForSeconds (0.8f);
				// Kinematic is switched off only around moveDeliveryPoint and back on right after,
				// all within one frame, since no yield comes between.
				GameObject.Find ("Player_Truck").GetComponent<Rigidbody> ().isKinematic = false;
				moveDeliveryPoint ("Player_Truck", new Vector3 (1442.15f, 57.56f, 1164.59f), new Vector3(-1.8f,270f,0f));
				GameObject.Find ("Player_Truck").GetComponent<Rigidbody> ().isKinematic =true;
				yield return new WaitForSeconds (0.2f);
				anims [2].SetActive (true);
				yield return new WaitForSeconds (9f);
				anims [2].SetActive (false);
				StartCoroutine (WaitForLevelComplete ());
			}

			// Levels 5 and 8 both use anims[1] in each stage. Stage one picks cams[1] or cams[0]
			// and moves only the delivery point, to a level-specific pose.
			if (PlayerPrefs.GetInt ("levelConditions") == 5||PlayerPrefs.GetInt ("levelConditions") == 8) {
				GameObject.Find ("Player_Truck").GetComponent<Rigidbody> ().isKinematic = true;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToZero ();

				if (GameManager.Instance.Counter == 1) {
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
					StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
					yield return new WaitForSeconds (1f);
					anims [1].SetActive (true);
					if (PlayerPrefs.GetInt ("levelConditions") == 5) {
						cams [1].SetActive (true);
					}
					if (PlayerPrefs.GetInt ("levelConditions")==8) {
						cams [0].SetActive (true);
					}
					yield return new WaitForSeconds (3.3f);
					GameObject.Find ("Petrol_Particles1").GetComponent<ParticleSystem>().Play();
					yield return new WaitForSeconds (4f);
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;

					StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
					if (PlayerPrefs.GetInt ("levelConditions") == 5) {
						moveDeliveryPoint ("DeliveryPoint", new Vector3 (-131.29f, -22.23f, 2080.1f), new  Vector3(0,270,0));
					}
					if (PlayerPrefs.GetInt ("levelConditions")==8) {
					moveDeliveryPoint ("DeliveryPoint", new Vector3 (1595.7f, 29.65f, 1035.9f), new  Vector3(0,90,0));
					}
					yield return new WaitForSeconds (1f);
					if (PlayerPrefs.GetInt ("levelConditions") == 5) {
						cams [1].SetActive (false);
					}
					if (PlayerPrefs.GetInt ("levelConditions")==8) {
						cams [0].SetActive (false);
					}
					anims [1].SetActive (false);
					yield return new WaitForSeconds (1f);
					// Stage one holds the truck for 10.3 s of waits; its physics come back 1.5 s
					// after this call, while the re-arm below happens at once.
					Invoke ("do_Kinematic_Truck", 1.5f);
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToOne ();
					GameObject.Find ("Player_Truck").GetComponent<DeliveryPointScript> ().onetime = false;

				}
				// Stage two uses cams[2] for both levels and a 5 s particle hold, so completion
				// starts 9.3 s after the second entry.
				if (GameManager.Instance.Counter == 2) {
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().onetime = true;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
					StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
					yield return new WaitForSeconds (1f);
					anims [1].SetActive (true);
					cams [2].SetActive (true);
					yield return new WaitForSeconds (3.3f);
					GameObject.Find ("Petrol_Particles1").GetComponent<ParticleSystem>().Play();
					yield return new WaitForSeconds (5f);
					cams [2].SetActive (false);
					anims [1].SetActive (false);
					StartCoroutine (WaitForLevelComplete ());

				}
			}
			// Level 6 freezes the Ambulance instead of Player_Truck and uses anims[3]. Stage one
			// moves only the delivery point and re-arms the ambulance's script.
			if (PlayerPrefs.GetInt ("levelConditions") == 6) {
				GameObject.Find ("Ambulance").GetComponent<Rigidbody> ().isKinematic = true;
				GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToZero ();
				if (GameManager.Instance.Counter == 1) {
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
					StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());
					yield return new WaitForSeconds (1f);
					anims [3].SetActive (true);
					yield return new WaitForSeconds (2.5f);
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy = 0;
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().tranparancy1 = 1;
					StartCoroutine (GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().fadeOut ());

					moveDeliveryPoint ("DeliveryPoint", new Vector3 (-194.1f, 41.47f, 1011.1f), new Vector3(0f,270f,0f));
					yield return new WaitForSeconds (1f);
					anims [3].SetActive (false);


					yield return new WaitForSeconds (1f);
					Invoke ("do_Ambulance", 0.8f);


					GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToOne ();
					GameObject.Find ("Ambulance").GetComponent<DeliveryPointScript> ().onetime = false;
				}
				// The second delivery in level 6 has no cutscene: the point is moved once more and
				// completion starts at once. The Ambulance stays kinematic from the freeze above.
				if (GameManager.Instance.Counter == 2) {
					moveDeliveryPoint ("DeliveryPoint", new Vector3 (777.2f, 12.18f, 877.4f), new Vector3(-4.25f,270f,0f));
					GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().onetime = true;
					StartCoroutine (WaitForLevelComplete ());
				}
			}

		}
	}

	/// <summary>
	/// Called by name through Invoke, so renaming this method silently stops the delayed physics
	/// release in levels 3, 5, 7 and 8.
	/// </summary>
	private void do_Kinematic_Truck ()
	{
		GameObject.Find ("Player_Truck").GetComponent<Rigidbody> ().isKinematic = false;
	}

	/// <summary>
	/// Called by name through Invoke in level 6 to give the Ambulance its physics back.
	/// </summary>
	private void do_Ambulance ()
	{
		GameObject.Find ("Ambulance").GetComponent<Rigidbody> ().isKinematic = false;
	}

	/// <summary>
	/// Advances the saved Level only when the level just played equals the stored Level, then shows
	/// the result panel.
	/// </summary>
	private IEnumerator WaitForLevelComplete ()
	{
		// Example: with Level 3 and levelConditions 3, Level becomes 4; replaying level 2 while
		// Level is 3 changes nothing. No branch handles Level 8, so it stays 8.
		if (PlayerPrefs.GetInt("levelConditions") == PlayerPrefs.GetInt("Level")) {

			if (PlayerPrefs.GetInt("Level")==1) {
				print ("L1");
				PlayerPrefs.SetInt("Level",2);
			} else if (PlayerPrefs.GetInt("Level")==2) {
				print ("L2");
				PlayerPrefs.SetInt("Level",3);
			}
			else if (PlayerPrefs.GetInt("Level")==3) {
				print ("L3");
				PlayerPrefs.SetInt("Level",4);
			}
			else if (PlayerPrefs.GetInt("Level")==4) {
				print ("L4");
				PlayerPrefs.SetInt("Level",5);
			}
			else if (PlayerPrefs.GetInt("Level")==5) {
				print ("L5");
				PlayerPrefs.SetInt("Level",6);
			}
			else if (PlayerPrefs.GetInt("Level")==6) {
				print ("L6");
				PlayerPrefs.SetInt("Level",7);
			}
			else if (PlayerPrefs.GetInt("Level")==7) {
				print ("L7");
				PlayerPrefs.SetInt("Level",8);
			}
				}
		// After a 0.1 s pause the win flag is set, and AudioListener.pause pauses all game audio
		// globally.
		yield return new WaitForSeconds (.1f);
		GameManager.Instance.win = true;
		AudioListener.pause = true;
		GameObject.Find ("TimerBg").GetComponent<GamePlayScript> ().ColorChangeToZero ();
		GameObject.Find ("TimerBg").GetComponent<GamePlayScript>().onetime = true;
		// Level 8 slides in the Win panel instead of LevelComplete. Either panel moves to local
		// (0,0) over 2 s with an easeOutBack overshoot.
		if (PlayerPrefs.GetInt ("levelConditions") == 8) {
			iTween.MoveTo (GameObject.Find ("Win"), iTween.Hash("x",0f, "y",0f, "time",2f, "islocal",true, "easetype",iTween.EaseType.easeOutBack));
		} else {
			iTween.MoveTo (GameObject.Find ("LevelComplete"), iTween.Hash("x",0f, "y",0f, "time",2f, "islocal",true, "easetype",iTween.EaseType.easeOutBack));
		}
	}

	/// <summary>
	/// Moves any object found by name. The position is set in local space, but the rotation is
	/// written as world euler angles.
	/// </summary>
	private void moveDeliveryPoint (string name, Vector3 pos, Vector3 rot)
	{
		GameObject.Find (name).transform.localPosition = pos;
		GameObject.Find (name).transform.eulerAngles = rot;
	}

	/// <summary>
	/// Same as moveDeliveryPoint, except the rotation is applied in local space, relative to the
	/// parent.
	/// </summary>
	private void rotate_Trailer_Vehicles (string name, Vector3 pos, Vector3 rot)
	{
		GameObject.Find (name).transform.localPosition = pos;
		GameObject.Find (name).transform.localEulerAngles = rot;
	}
}
