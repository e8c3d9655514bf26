using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The HUD on "TimerBg": it counts the level's time down, fades the screen and hides or shows
/// the HUD's own image.
/// </summary>
public class GamePlayScript : MonoBehaviour
{
	// Seconds the level allows before the game is over.
	public float levelTime = 120f;
	// The full-screen black image that fadeOut fades.
	public Image fadeImage;
	// Set once the level is over; it stops the timer.
	public bool onetime;
	public float tranparancy;
	public float tranparancy1;

	private void Update ()
	{
		if (onetime == false && GameManager.Instance.gameover == false) {
			levelTime -= Time.deltaTime;
			if (levelTime <= 0) {
				GameManager.Instance.gameover = true;
			}
		}
	}

	/// <summary>
	/// Fades the screen to black, from tranparancy to 1, then back, from tranparancy1 to 0, half a
	/// second each way.
	/// </summary>
	public IEnumerator fadeOut ()
	{
		while (tranparancy < 1) {
			tranparancy += Time.deltaTime * 2;
			SetAlpha (fadeImage, Mathf.Clamp01 (tranparancy));
			yield return null;
		}
		while (tranparancy1 > 0) {
			tranparancy1 -= Time.deltaTime * 2;
			SetAlpha (fadeImage, Mathf.Clamp01 (tranparancy1));
			yield return null;
		}
	}

	public void ColorChangeToZero ()
	{
		SetAlpha (GetComponent<Image> (), 0);
	}

	public void ColorChangeToOne ()
	{
		SetAlpha (GetComponent<Image> (), 1);
	}

	private void SetAlpha (Image image, float alpha)
	{
		Color color = image.color;
		color.a = alpha;
		image.color = color;
	}
}
