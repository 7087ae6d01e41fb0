using UnityEngine;

public class GravityRay : MonoBehaviour
{
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update () {		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		// Only a release of the left mouse button tries an anchor.
		if(Input.GetMouseButtonUp(0)) {
			RaycastHit hit;
			int layerMask = 1 << LayerMask.NameToLayer("AnchorObjects");

			if(Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) {
				onAnchoredObject(hit.transform);
			}
		}
	}

	private void onAnchoredObject(Transform anchoredObject) {
		GravityObject go = anchoredObject.GetComponent<GravityObject>();

		// Objects tagged nonGravityRayAffected are never anchored by the ray.
		if(
			( !anchoredObject.CompareTag("nonGravityRayAffected") ) && 
			( go != null )
		) {
			Screen.lockCursor = true;
			go.anchor();
		}
	}
}
