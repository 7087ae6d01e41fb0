/*
 * On left click, casts a ray from the camera through the cursor and spawns a splat just off the
 * hit surface for two seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class splatterCast : MonoBehaviour 
{
	public GameObject splat;
	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			var ray = camera.ScreenPointToRay(Input.mousePosition);
			var hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
			{
				Destroy(Instantiate(splat, hit.point + hit.normal * 2.5f, Quaternion.identity), 2);
			}
		}
	}
}
