using UnityEngine;

public class TriggerTutorial : MonoBehaviour {
	// For specifing textures
	public Texture Left;
	public Texture Right;
	// For the height of the textures from the top and texture size
	public float heightPercentage;
	public int minimumWidthNotToScale;
	
	// Stores the position and size of the tutorials
	private int height;
	private int tutorialSize;
	private bool activated;	
	private Rect leftPos;
	private Rect rightPos;

	void Start () {}
	void Update () {}
	
	// Checks if the player has entered the trigger
	void OnTriggerEnter (Collider other) {
		if(other.CompareTag("Player")) {
			// Sizes are recomputed on each entry, so a resize while inside only applies on the
			// next entry.
			Initialise();
			activated = true;
		}
	}
	
	// Checks if the player has left the trigger
	void OnTriggerExit (Collider other) {
		if(other.CompareTag("Player")) {
			activated = false;
		}
	}
	
	// Displays the UI
	void OnGUI () {
		if(activated) {
			// Si la imagen de la izquierda no está vacía
			if(Left != null) {
				// Drawing Left
				GUI.DrawTexture(leftPos, Left);
			}
			// Si la imagen de la derecha no está vacía
			if(Right != null) {
				// Drawing Right
				GUI.DrawTexture(rightPos, Right);
			}
		}
	}
	
	// Initialises variables
	private void Initialise() {
		// Stores either the width of the left or right image
		int textureWidth = (Left != null) ? Left.width : Right.width;
		
		// Resizes the tutorial textures
		if(Screen.width >= minimumWidthNotToScale) {
			// At or above the threshold the side is fixed at 512 whatever the texture's own width.
			tutorialSize = 512;
		} else {
			// Below the threshold the side scales with screen width, e.g. width 800, threshold
			// 1024, texture 512 gives 400. The width comes from Left, or Right when Left is unset,
			// so both unset fails here.
			tutorialSize = Mathf.RoundToInt((float) Screen.width / minimumWidthNotToScale * textureWidth);
		}
		
		// Calculates the height of the textures
		height = Mathf.RoundToInt(Screen.height * heightPercentage / 100);
		
		// Stores the left and right positions and sizes
		leftPos = new Rect(0, height, tutorialSize, tutorialSize);
		// Right is flush with the screen's right edge; both are square.
		rightPos = new Rect(Screen.width - tutorialSize, height, tutorialSize, tutorialSize);
	}
}
