using UnityEngine;

public class RigidBodyController : MonoBehaviour
{
	public bool isInRotationMode = false;
	public float speed = 10.0f;
	public float gravity = 10.0f;
	public float flyingHeight = 20.0f;
	public float maxVelocityChange = 10.0f;
	private bool grounded = false;
	private float lastGravity;
	private bool spaceReleased;

	void Awake()
	{
		// Physics must not tip the body over, and built-in gravity is replaced by the manual force
		// below.
		rigidbody.freezeRotation = true;
		rigidbody.useGravity = false;
	}

	void Update()
	{
		// A release is kept for the next physics step, which a frame may not have, or have twice.
		if(Input.GetKeyUp(KeyCode.Space)) spaceReleased = true;
	}

	void FixedUpdate()
	{
		// Steering only while touching something; in the air the body keeps its velocity.
		if(grounded) {
			// Calculate how fast we should be moving
			Vector3 targetVelocity = Vector3.zero;

			if(Input.GetKey(KeyCode.W)) {
				targetVelocity = new Vector3(0, 0, 1);
				targetVelocity = transform.TransformDirection(targetVelocity);
				targetVelocity *= speed;
			}

			// Apply a force that attempts to reach our target velocity
			Vector3 velocity = rigidbody.velocity;
			Vector3 velocityChange = (targetVelocity - velocity);
			
			velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
			velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
			// Vertical velocity is left to gravity; x and z change by at most maxVelocityChange
			// per step.
			velocityChange.y = 0;
			rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
		}

		// We apply gravity manually for more tuning control
		rigidbody.AddForce(new Vector3 (0, -gravity * rigidbody.mass, 0));
		// Cleared each step; OnCollisionStay sets it again while contact lasts.
		grounded = false;

		// Entering rotation mode lifts the body by flyingHeight and saves then zeroes gravity;
		// leaving restores it.
		if(spaceReleased) {
			spaceReleased = false;
			isInRotationMode = !isInRotationMode;

			if(isInRotationMode) {
				transform.position = transform.position + new Vector3(0, flyingHeight, 0);
				lastGravity = gravity;
				gravity = 0;
			}
			else {
				gravity = lastGravity;
			}
		}
	}

	void OnCollisionStay(Collision collisionInfo)
	{
		grounded = true;
	}
}
