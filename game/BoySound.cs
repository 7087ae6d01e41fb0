using UnityEngine;

/// <summary>
/// The boy's sounds, played on the player's AudioSource.
/// </summary>
public class BoySound : MonoBehaviour {

	public AudioClip landingSound;

	public void onBoyLand() {
		audio.PlayOneShot(landingSound);
	}
}
