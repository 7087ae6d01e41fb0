/*
 * On awake, casts random rays up to 10 units from this object and places a randomly scaled and
 * spun drip on each surface hit, removed after five seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class splatterCore : MonoBehaviour 
{
	public GameObject drip;
	public RaycastHit hit;
	public virtual void Awake()
	{
		int i = -1;
		float time = 40 + UnityEngine.Random.Range(0,40);
		// The post-increment test runs time + 2 passes, so 42 to 81 rays.
		while ( i++ <= time)		{
			var randomDir = transform.TransformDirection(UnityEngine.Random.onUnitSphere * 5);
			if (Physics.Raycast(transform.position,randomDir,out hit, 10)) {
				var currentDrip = (GameObject) Instantiate(drip, hit.point + hit.normal * 0.1f, Quaternion.FromToRotation(Vector3.up, hit.normal));
				var dripSize = UnityEngine.Random.value;
				Vector3 dripScale = currentDrip.transform.localScale;
				// Only x and z shrink, leaving height unchanged.
				dripScale.x *= dripSize;
				dripScale.z *= dripSize;
				currentDrip.transform.localScale = dripScale;
				int randomAngle = UnityEngine.Random.Range(0,359);
				currentDrip.transform.RotateAround(hit.point, hit.normal, randomAngle);
				Destroy(currentDrip, 5);
			}
		}
	}
}
