using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Rigidbody))]
[RequireComponent (typeof(Collider))]

public class Gravity : MonoBehaviour {
	/**
	 * Data members
	 **/
	public float gravityMin;
	private static float gravFloor;
	private float gravRadius;
	private static float gravFalloff;
	private static float gravConst;
	private Rigidbody[] bodies;
	
	//Begin accessors/mutators

	public static float gravityFloor{
		get{return Gravity.gravFloor;}
		set{gravFloor = value;}
	}

	public static float gravityFalloff{
		get{ return Gravity.gravFalloff;}
		set{
			// Falloff is floored at 0.1, which keeps the 1/falloff exponent used for the radius
			// finite.
			if(value<.1f)
				gravFalloff = .1f;
			else
				gravFalloff = value;
		}
	}

	public static float gravityConstant{
		get{ return Gravity.gravConst;}
		set{ gravConst = value;}
	}

	//End accessors/mutators

	public void Start () {
		SetInfluenceRadius ();
	}

	public void FixedUpdate () 
	{
		//If there are multiple gravity objects, they should all do individual searches	
		FindRigidbodies ();
		ApplyGravity ();
	}

	/**
	 * This is a workaround for the possibility of having multiple gravity objects
	 * that also need to be updated when Gravity.gravFloor gets changed. If as of now there is
	 * only one gravity object, put the contents of this method in Start() to reduce 
	 * overhead slightly.
	 **/
	public void SetInfluenceRadius ()
	{
		// gravityMin never stays below the shared static floor.
		if(gravityMin < Gravity.gravFloor)
			gravityMin = Gravity.gravFloor;
		// gravConst/gravityMin is raised to the power 1/falloff and scaled by mass, e.g. const
		// 100, min 1, falloff 2, mass 3 gives 30.
		gravRadius = Mathf.Pow (Mathf.Abs(Gravity.gravConst / gravityMin), 1 / Gravity.gravFalloff) * rigidbody.mass;
	}

	public void SetInfluenceRadius(float newMin)
	{
		gravityMin = newMin;
		if(gravityMin < Gravity.gravFloor)
			gravityMin = Gravity.gravFloor;
		gravRadius = Mathf.Pow (Mathf.Abs(Gravity.gravConst / gravityMin), 1 / Gravity.gravFalloff) * rigidbody.mass;
	}
	
	private void FindRigidbodies ()
	{		
		//Find all colliders in the object's influence radius, add the rigidbodies of them to this object
		Collider[] cols = Physics.OverlapSphere(transform.position, gravRadius);
		// The list is rebuilt every physics step, so bodies entering or leaving the sphere are
		// tracked. This object's own collider is skipped.
		System.Collections.ArrayList rbs = new System.Collections.ArrayList();
		foreach(Collider col in cols)
		{
			if(col != this.collider && col.rigidbody != null)
				rbs.Add (col.rigidbody);
		}
		this.bodies = (Rigidbody[])rbs.ToArray(typeof(Rigidbody));
	}

	private void ApplyGravity () 
	{
		foreach(Rigidbody other in bodies)
		{
			// For example, const 1, masses 2 and 3, distance 2 and falloff 2 give a force of 1.5
			// toward this object.
			float force = (Gravity.gravConst * rigidbody.mass * other.mass) / 
				Mathf.Pow(Vector3.Distance(transform.position, other.transform.position), Gravity.gravFalloff);
			Vector3 direction = transform.position - other.transform.position;
			other.AddForce(direction.normalized * force);
		}
	}
	
	public void OnDrawGizmos ()
	{
		//Draw a wire sphere to show gravitational influence radius
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere (transform.position, gravRadius);
	}
}
