/*
 * Holds the listed GravityObjects frozen (kinematic, no gravity, trigger-only) from Start, and
 * each time a collider with TriggerTag enters, plays the optional sound and calls triggerActivated
 * on every listed object and its descendants that have a GravityObject.
 */
using UnityEngine;

/// <summary>
/// grabity trigger.
/// 
/// only works with GAMEOBJECT - not with tags
/// </summary>
public class EnableGrabityTrigger : MonoBehaviour {

    public AudioSource audioSrc;
    public AudioClip soundOnEnablage;

    public string TriggerTag;
    public GameObject[] GrabityObjects;

      

    // Use this for initialization
    void Start () {
        foreach (GameObject obj in GrabityObjects) {
            GravityObject grav = obj.GetComponent<GravityObject>();
            if (grav != null) {
                grav.CanOnlyBeEnabledByTrigger = true;
                grav.rigidbody.isKinematic = true;
                grav.rigidbody.useGravity = false;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other) {
        // An empty or null TriggerTag makes the trigger do nothing.
        if (TriggerTag != string.Empty && TriggerTag != null)
            if (other.CompareTag(TriggerTag)) {
                if (audioSrc != null && soundOnEnablage != null)
                    audioSrc.PlayOneShot(soundOnEnablage);
                foreach (GameObject obj in GrabityObjects) {
                    EnableGrabity(obj);
                }
            }
    }

    private void EnableGrabity(GameObject go) {
        // Start freezes only the listed objects themselves, but activation walks their whole child
        // hierarchy depth-first, reaching children even of objects without a GravityObject.
        SetGrabity(go, true);
        // iterate through all children recursively
        foreach (Transform child in go.transform)
            EnableGrabity(child.gameObject);
    }

    private void SetGrabity(GameObject go, bool value) {
        GravityObject grav = go.GetComponent<GravityObject>();
        if (grav != null) {
            grav.triggerActivated();
        }
    }

}
