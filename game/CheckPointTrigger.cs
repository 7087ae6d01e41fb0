using UnityEngine;

/// <summary>
/// Updates the player's checkpoint once when the tagged object enters the trigger
/// </summary>
public class CheckPointTrigger : MonoBehaviour {

    public string TriggerTag = "Player";
    
    private bool hasBeenTriggered;

	// Use this for initialization
	void Start () {
        hasBeenTriggered = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other) {
        // An empty or null tag disables the trigger, so CompareTag is never called with it.
        if (TriggerTag != string.Empty && TriggerTag != null)
				if (other.CompareTag(TriggerTag)) {
                PlayerController player;

                // Each trigger fires once per scene load, and never while the player is dead, so a
                // checkpoint cannot record a death state.
                if ((player = getPlayer()) != null && !hasBeenTriggered && !GameManager.Singleton.player.IsDead) {
                    hasBeenTriggered = true;
                    player.updateCheckpoint();
                }
            }
    }

    private PlayerController getPlayer() {
        // Finds the player through the main camera's follow target, not through the collider that
        // entered.
        return ((CameraController)Camera.mainCamera.GetComponent("CameraController")).target.GetComponent("PlayerController") as PlayerController;
    }
}
