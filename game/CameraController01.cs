/*
 * Orbits this camera around a target player from mouse input, zooms with the scroll wheel and
 * pulls in when geometry blocks the view. It runs in LateUpdate, so it acts after Update scripts
 * such as the player controller have moved the target this frame. The camera reads the target's
 * PlayerController01.isInRotationMode flag. Outside that mode, a WASD press turns the player to a
 * heading relative to the camera's yaw. Inside it, releasing WASD tips the target by 90 degrees
 * and snaps the camera to match.
 */
using UnityEngine;

public class CameraController01 : MonoBehaviour 
{
	
	/// <summary>
	/// Start reads target without a null check, while LateUpdate returns early when it is unset, so
	/// it must be assigned before the scene starts.
	/// </summary>
	public Transform target;
	public float targetHeight = 2f;
	public float distance = 2.8f;
	public float maxDistance = 10;
	public float minDistance = .5f;
	public int xSpeed = 250;
	public int ySpeed = 120;
	public int yMinLimit = -40;
	public int yMaxLimit = 80;
	public int zoomRate = 20;
	public float rotationDampening = 3.0f;
	
	/// <summary>
	/// x is yaw and y is pitch in degrees, passed as Quaternion.Euler(y, x, z); z only changes when
	/// copied back from the camera after a world turn.
	/// </summary>
	private float x = 0f;	
	private float y = 0f;
	private float z = 0f;

	private float targetY = 0;
	private bool rotatePlayer = false;	
	private float currentRotationAngle;
	private float targetRotationAngle;
	private bool rotatingWorld = false;

	private Vector3 position = Vector3.zero;
	private Quaternion rotation = Quaternion.identity;


	// Use this for initialization
	void Start ()
	{
		// Seeding the orbit angles from the camera's current angles keeps the first frame from
		// snapping to zero.
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		targetY = target.transform.eulerAngles.y;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if (!target)
			return;
		
		// Mouse deltas are scaled by speed times 0.02; for example Mouse X of 1 with xSpeed 250
		// adds 5 degrees of yaw.
		x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
		y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

		if(!target.GetComponent<PlayerController01>().isInRotationMode)
		{
			// GetKeyDown is true only on the press frame, so the heading is chosen once per press
			// relative to camera yaw; for example camera yaw 30 with only S held gives -150.
			if(Input.GetKeyDown("w") || Input.GetKeyDown("a") || Input.GetKeyDown("s") || Input.GetKeyDown("d") )
			{
				currentRotationAngle = target.transform.eulerAngles.y;
				//NOW CHECK IF MORE THAN ONE KEY IS HELD DOWN
				if(Input.GetKey("w") && Input.GetKey("a"))
				{
					//handle movement for 2 keys is held DOWN
					targetRotationAngle = transform.eulerAngles.y - 45f;
				}
				else if(Input.GetKey("a") && Input.GetKey("s"))
				{
					targetRotationAngle = transform.eulerAngles.y - 135f;
				}
				else if(Input.GetKey("s") && Input.GetKey("d"))
				{
					targetRotationAngle = transform.eulerAngles.y - 225f;
				}
				else if(Input.GetKey("d") && Input.GetKey("w"))
				{
					targetRotationAngle = transform.eulerAngles.y - 315f;
				}
				else if(Input.GetKey("w"))
				{
					targetRotationAngle = transform.eulerAngles.y;
				}
				else if(Input.GetKey("a"))
				{
					targetRotationAngle = transform.eulerAngles.y - 90f;
				}
				else if(Input.GetKey("s"))
				{
					targetRotationAngle = transform.eulerAngles.y - 180f;
				}
				else if(Input.GetKey("d"))
				{
					targetRotationAngle = transform.eulerAngles.y - 270f;
				}
				targetY = targetRotationAngle;
				rotatePlayer = true;
			}
			else
			{
				// rotatePlayer falls back to false on every frame without a new press, so the lerp
				// below only runs on the press frame.
				rotatePlayer= false;
			}
		}
		//check for zoom
		distance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(distance);
		
		//constraint the current distance
		distance = Mathf.Clamp(distance, minDistance, maxDistance);
		
		//constrain up and down movement 
		y = ClampAngle(y, yMinLimit, yMaxLimit);

		//handle world rotating
		if(target.GetComponent<PlayerController01>().isInRotationMode)
		{
			// On release, the target turns 90 degrees about its right axis for W/S or its forward
			// axis for A/D, the camera takes the target's orientation and sits distance back along
			// world -Z and targetHeight above.
			if(Input.GetKeyUp("w"))
			{
				target.transform.Rotate(target.transform.right, 90);
				camera.transform.position = target.transform.position;
				camera.transform.rotation = target.transform.rotation;
				camera.transform.position = target.position - (Vector3.forward * distance + new Vector3(0,-targetHeight,0));
				rotatingWorld = true;

			}
			else if(Input.GetKeyUp("s"))
			{
				target.transform.Rotate(target.transform.right, -90);
				camera.transform.position = target.transform.position;
				camera.transform.rotation = target.transform.rotation;
				camera.transform.position = target.position - (Vector3.forward * distance + new Vector3(0,-targetHeight,0));
				rotatingWorld = true;
			}
			else if(Input.GetKeyUp("a"))
			{
				target.transform.Rotate(target.transform.forward, -90);
				camera.transform.position = target.transform.position;
				camera.transform.rotation = target.transform.rotation;
				camera.transform.position = target.position - (Vector3.forward * distance + new Vector3(0,-targetHeight,0));
				rotatingWorld = true;
			}
			else if(Input.GetKeyUp("d"))
			{
				target.transform.Rotate(target.transform.forward, 90);
				camera.transform.position = target.transform.position;
				camera.transform.rotation = target.transform.rotation;
				camera.transform.position = target.position - (Vector3.forward * distance + new Vector3(0,-targetHeight,0));
				rotatingWorld = true;
			}
		}
		else if(rotatePlayer)
		{
			//lerp the angle
			targetY = Mathf.LerpAngle(currentRotationAngle, targetRotationAngle, .2f*Time.time);
			Quaternion targetRotation = Quaternion.Euler(0, targetY, 0);
			target.transform.rotation = targetRotation;
		}
		if(rotatingWorld)
		{
			rotatingWorld = false;
			// After a world turn, the orbit angles are re-read from the camera, so the next frame
			// continues from the new orientation instead of snapping back.
			x = camera.transform.rotation.eulerAngles.y;
			y = camera.transform.rotation.eulerAngles.x;
			z = camera.transform.rotation.eulerAngles.z;
		}
		else
		{
			rotation = Quaternion.Euler(y, x, z);
			transform.rotation = rotation;
			// Subtracting (0,-targetHeight,0) raises the camera; for example identity rotation,
			// distance 2.8 and height 2 put it at target + (0, 2, -2.8).
			position = target.position - (rotation * Vector3.forward * distance + new Vector3(0,-targetHeight,0));
			transform.position = position;
		}
		RaycastHit hit;
		// This pivot is targetHeight above the target, and the line cast runs from it to the
		// camera.
		Vector3 tp = target.transform.position - new Vector3(0, -targetHeight, 0);
		if (Physics.Linecast(tp, transform.position,out hit))
		{
			// The camera is pulled to 0.28 units short of the hit point along the same rotation,
			// so geometry between pivot and camera does not hide the player.
			float tempDistance = Vector3.Distance(tp, hit.point)-0.28f;
			position = target.position - (rotation * Vector3.forward * tempDistance + new Vector3(0,-targetHeight,0));
			transform.position = position;
			Debug.Log("5" + camera.transform.rotation.eulerAngles);
		}
	}
	
	/// <summary>
	/// Wraps by at most one 360 step, then clamps; for example 370 becomes 10, and -400 becomes
	/// -40.
	/// </summary>
	static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
