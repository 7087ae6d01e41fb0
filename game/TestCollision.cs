/*
 * Logs the root object's name whenever this body hits a collider tagged ragDoll.
 */
using UnityEngine;

public class TestCollision : MonoBehaviour
{
	void OnCollisionEnter(Collision collision) {
		if(collision.collider.gameObject.CompareTag("ragDoll")) {
			Debug.Log (collision.collider.transform.root.gameObject.name);
		}
	}
}
