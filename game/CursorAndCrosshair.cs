/*
 * Keeps the mouse cursor locked and hidden unless the backquote key toggles it free, and, when the
 * 3D crosshair is on and the player is outside rotation mode, casts a ray each frame from above
 * screen centre and anchors a GravityObject it hits when Anchor is released.
 */
using UnityEngine;

public class CursorAndCrosshair : MonoBehaviour
{
    private Transform mCurrentlyAnchoredObject;
    private Color mOldColor;

    private float crosshairScreenX = 0.0f;
    private float crosshairScreenY = 0.0f;

    private PlayerController playerController;

    public bool crosshair3d;
    public int crosshairHeight = 150; // has to be higher than the player bottom

    private bool lockState = true;

    //Start is called before the first frame update
    void Start()
    {
        playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;
    }

    // Update is called once per frame
    void Update()
    {
        if (!playerController.isInRotationMode && crosshair3d) {
            crosshairScreenX = Camera.mainCamera.GetScreenWidth() / 2;
            // Screen y grows upward, so on a 1024x768 screen with crosshairHeight 150 the ray
            // passes through (512, 534).
            crosshairScreenY = Camera.mainCamera.GetScreenHeight() / 2 + crosshairHeight;
            Ray ray = Camera.mainCamera.ScreenPointToRay(new Vector3(crosshairScreenX, crosshairScreenY, 0));
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit)) {
                if (hit.transform.gameObject.GetComponent<GravityObject>() != null) {
                    onGravityObjectHit(hit.point, hit.transform.gameObject);
                } else {
                    onNonGravityObjectHit(hit.point, hit.transform.gameObject);
                }
            }
        }

        // While lockState is set, any unlock coming from elsewhere is undone on the next frame.
        if (!Screen.lockCursor && lockState) {
            Screen.lockCursor = true;
            Screen.showCursor = false;
        }
        // lockState records the player's choice so the check above stops relocking while the
        // cursor is freed.
        if (Input.GetKeyUp("`")) {
            if (lockState) {
                lockState = false;
                Screen.lockCursor = false;
                Screen.showCursor = true;
            } else {
                lockState = true;
                Screen.lockCursor = true;
                Screen.showCursor = false;
            }
        }
    }

    void onGravityObjectHit (Vector3 point, GameObject gameObject) {
        // Objects tagged nonGravityRayAffected or Spikey are never anchored, and anchoring needs
        // the Anchor button to be released on the same frame the ray hits.
        if (!gameObject.CompareTag("nonGravityRayAffected") && !gameObject.CompareTag("Spikey")) {

            if (Input.GetButtonUp("Anchor")) {
                Screen.lockCursor = true;
                GravityObject currentObject = gameObject.GetComponent<GravityObject>();
                if (!gameObject.CompareTag("nonGravityRayAffected") && !gameObject.CompareTag("Spikey") && currentObject != null) {
                    Screen.lockCursor = true;
                    currentObject.anchor();
                }
            }
        }
    }

    void onNonGravityObjectHit (Vector3 point, GameObject gameObject) {
    }

}
