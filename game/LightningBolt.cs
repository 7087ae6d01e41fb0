using UnityEngine;

/// <summary>
/// Lays the particles of its emitter along a jagged line from its position to target, each frame
/// while particlesEnabled.
/// </summary>
public class LightningBolt : MonoBehaviour {

	public Vector3 target;
	public bool particlesEnabled;
	public int zigs = 20;
	public float jaggedness = 0.3f;

	void Start () {
		particleEmitter.Emit(zigs);
	}

	void Update () {
		if (particlesEnabled) {
			Particle[] particles = particleEmitter.particles;
			for (int i = 0; i < particles.Length; i++) {
				// The two ends stay on the line, the points between are scattered off it.
				float along = particles.Length > 1 ? (float)i / (particles.Length - 1) : 1f;
				Vector3 offset = (i == 0 || i == particles.Length - 1) ? Vector3.zero : Random.insideUnitSphere * jaggedness;
				particles[i].position = Vector3.Lerp(transform.position, target, along) + offset;
			}
			particleEmitter.particles = particles;
		}
	}
}
