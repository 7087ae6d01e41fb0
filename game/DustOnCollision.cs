using UnityEngine;
using System.Collections;

/// <summary>
/// spawns dust on collision
/// </summary>
public class DustOnCollision : MonoBehaviour {
    public GameObject[] particles;
    public float dustyTime;
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider collider) {
        // The player never raises dust, only other colliders.
        if (!collider.gameObject.CompareTag("Player")) {
            // Each entry starts its own coroutine, and the first to end stops emission for all
            // particles.
            StartCoroutine(SpewDust(dustyTime));

        }
    }

    private IEnumerator SpewDust(float length) {
        foreach (GameObject particle in particles) {
            particle.particleEmitter.emit = true;
        }
        yield return new WaitForSeconds(length);
        foreach (GameObject particle in particles) {
            particle.particleEmitter.emit = false;
        }
    }
}
