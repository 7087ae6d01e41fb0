using UnityEngine;

/// <summary>
/// Debug helper: on releasing F it logs the nearest bounds point of each collider close to the
/// player.
/// </summary>
public class PlayerCollisionHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyUp(KeyCode.F)){

			// The sphere has radius 4 and its centre 4 units above the object's position, so it
			// reaches from the object's position up to 8 units above it; the player's own collider
			// can be in the results.
			Collider[] hitColliders = Physics.OverlapSphere(transform.position+new Vector3(0,4,0), 4);

			foreach (Collider eachCollider in hitColliders) {
				Debug.Log (eachCollider.ClosestPointOnBounds(transform.position+new Vector3(0,4,0)));
			}
		}	
	}
}
