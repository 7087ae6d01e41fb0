/*
 * Moves a CharacterController along its facing while grounded and applies accumulated gravity each
 * frame. Space toggles rotation mode, which lifts the player by flyingHeight and turns gravity off
 * until the mode is left. The camera controller reads isInRotationMode.
 */
using UnityEngine;

public class PlayerController01 : MonoBehaviour {

	public bool isInRotationMode = false;
	public float gravity = 20;
	public float walkSpeed = 5;
	public float rotateSpeed = 150;
	public float flyingHeight = 20;
	private bool grounded = false;
	private float lastGravity;

	private Vector3 moveDirection = Vector3.zero;

	void Update () 
	{
		//handle movement if player is NOT in rotate mode and is grounded
		if(grounded && !isInRotationMode)
		{
			//Check if movement keys moving
			if (Input.GetAxis("Horizontal") !=0 || Input.GetAxis("Vertical") != 0)
			{
				//move forward
				moveDirection = transform.forward;
				// The axis sign and size are ignored; any nonzero input moves at walkSpeed along
				// the current facing.
				moveDirection *= walkSpeed;

			}
			else
			{
				moveDirection = Vector3.zero;
			}
		}
		//state switching
		if(Input.GetKeyUp(KeyCode.Space))
		{
			isInRotationMode = !isInRotationMode;
			if(isInRotationMode)
			{
				//entering rotate mode
				transform.position += new Vector3(0,flyingHeight,0);
				// Gravity is saved so that leaving rotation mode restores the same value.
				lastGravity = gravity;
				gravity = 0f;
			}
			else
			{
				gravity = lastGravity;
			}
		}

		// moveDirection is rebuilt only on grounded frames outside rotation mode, so while
		// airborne the downward speed keeps growing.
		moveDirection.y -= gravity * Time.deltaTime;
		CharacterController controller = GetComponent<CharacterController> ();
		CollisionFlags flags = controller.Move (moveDirection*Time.deltaTime);
		// Grounded comes from this move's collision flags and decides whether the next frame
		// rebuilds movement.
		grounded = (flags & CollisionFlags.CollidedBelow) != 0;
	}

	static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
