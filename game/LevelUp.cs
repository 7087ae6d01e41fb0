using UnityEngine;

/// <summary>
/// Once enabled, the object's particle emitter emits for emitLength seconds, then LevelUp switches
/// itself off.
/// </summary>
public class LevelUp : MonoBehaviour {

	public float emitLength = 2f;

	private bool playing;
	private float endTime;

	void Update () {
		if (!playing) {
			playing = true;
			endTime = Time.time + emitLength;
			particleEmitter.emit = true;
		}
		else if (Time.time >= endTime) {
			playing = false;
			particleEmitter.emit = false;
			enabled = false;
		}
	}
}
