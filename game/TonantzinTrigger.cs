using UnityEngine;

/// <summary>
/// Starts its dialogue once, when the player enters while the trigger is enabled or enabledOverride
/// is set.
/// </summary>
public class TonantzinTrigger : MonoBehaviour {

	public SubtitleSystem subtitle;
	public bool enabledOverride;

	private bool hasStarted;

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player") && (enabled || enabledOverride) && !hasStarted) {
			hasStarted = true;
			subtitle.enabled = true;
			enabled = false;
		}
	}

	/// <summary>
	/// Re-arms the trigger, so the dialogue can start again.
	/// </summary>
	public void Reset() {
		hasStarted = false;
	}
}
