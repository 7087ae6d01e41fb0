using UnityEngine;

public class GrabityScript : MonoBehaviour {
	public bool InvertYAxis;
	public Camera gameCamera;
	public GameObject player;
	public bool gravityRotateMode;
	
	public float floatyScaleFactor;
	
	private float oldGravity;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetButtonUp("GravityRotate")){
			gravityRotateMode = !gravityRotateMode;
			
			// Entering rotate mode lifts the player by floatyScaleFactor and zeroes its gravity.
			// Leaving it restores the saved value.
			if (gravityRotateMode){
				player.transform.Translate(Vector3.up*floatyScaleFactor);
				oldGravity = player.GetComponent<PlayerController>().gravity;
				player.GetComponent<PlayerController>().gravity = 0.0f;
			} else {
				player.GetComponent<PlayerController>().gravity = oldGravity;
			}
 		}
		
		if (gravityRotateMode){
			switch (pollKeys()){
			case Rotate.PitchUp:
				rotateWorld(0,0, 90);
				break;
			case Rotate.PitchDown:
				rotateWorld(0,0, -90);
				break;
			case Rotate.RollLeft:
				rotateWorld(-90,0,0);
				break;
			case Rotate.RollRight:
				rotateWorld(90,0, 0);
				break;
			case Rotate.None:
				break;
			}
		}
	}
	
	/// <summary>
	/// Buttons are checked in a fixed order, so only one counts per frame. InvertYAxis swaps which
	/// vertical button pitches up.
	/// </summary>
	private Rotate pollKeys(){		
		if (Input.GetButtonDown("Up")){
			return InvertYAxis ? Rotate.PitchUp : Rotate.PitchDown;
		} else if (Input.GetButtonDown("Down")){
			return InvertYAxis ? Rotate.PitchDown : Rotate.PitchUp;
		} else if (Input.GetButtonDown("Left")){
			return Rotate.RollLeft;
		} else if (Input.GetButtonDown("Right")){
			return Rotate.RollRight;
		} else {
			return Rotate.None;
		}
	}
	
	/*
	 * Method to rotate the game's environment objects, rather than the player.
	 */ 
	public void rotateWorld(float x,float y, float z){
		// Each active root GameObject except the player and the camera turns about its own axes,
		// carrying its children along, while the player stays put.
		GameObject[] environmentObjects = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));  
		foreach( GameObject o in environmentObjects ){
			if (o.transform.parent == null && o != player && o != gameCamera.gameObject){
				o.transform.Rotate(x,y,z, Space.Self);
			}
		}
	}
}
