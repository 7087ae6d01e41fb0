/*
 * Spawns a Dust prefab from Resources at the bottom of the object's box when it lands hard on a
 * mostly upward-facing surface, stops its emission after dustyTime and destroys it a second later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// displays dust if object rests on a ground
/// </summary>
public class DustWhenAtRest : MonoBehaviour {

    public static string dustPrefab = "Dust";

    public float dustyTime;
    private float yAdjustment;
    public float straightnessThresshold;
    private float startTime;
    public float thresholdVelocity;

	// Use this for initialization
	void Start () {
        if (collider is BoxCollider) {
            // Half the box height scaled by localScale.y, negated: size.y 2 and scale 3 give -3.
            // Without a BoxCollider it stays 0 and dust appears at the transform position.
            yAdjustment = ((BoxCollider)collider).size.y / 2 * -1 * transform.localScale.y;
        }
        startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private bool isStraight(Vector3 v) {
        return (v.x > straightnessThresshold || v.x < -straightnessThresshold ||
            v.y > straightnessThresshold || v.y < -straightnessThresshold ||
            v.z > straightnessThresshold || v.z < -straightnessThresshold);
    }

    void OnCollisionEnter(Collision col) {
        if (!col.gameObject.CompareTag("Player")) {
            // The normal test keeps side hits out, and no dust is made during the first dustyTime
            // seconds after Start.
            if (col.contacts[0].normal.y > straightnessThresshold && Time.time > startTime + dustyTime) {
                // Squared speeds avoid a square root: thresholdVelocity 2 needs sqrMagnitude above
                // 4.
                if (col.relativeVelocity.sqrMagnitude > thresholdVelocity * thresholdVelocity) {
                    StartCoroutine(SpewDust(getBoxBottomCentre(col.contacts[0].point.y), dustyTime));

                }
            }
        }
    }

    private IEnumerator SpewDust(Vector3 pos, float length) {
        GameObject dust = (GameObject)Instantiate(Resources.Load(dustPrefab));
        dust.transform.position = pos;
        dust.particleEmitter.emit = true;
        yield return new WaitForSeconds(length);
        dust.particleEmitter.emit = false;
        yield return new WaitForSeconds(1f);
        DestroyObject(dust);
    }

    private Vector3 getBoxBottomCentre(float yCoord) {
        return new Vector3(transform.position.x, transform.position.y + yAdjustment, transform.position.z);
    }
}
