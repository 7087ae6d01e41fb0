/*
 * Shows an animated 16x16 crosshair near screen centre while the player is outside rotation mode
 * and has the gravity ray power, and on releasing Anchor casts a ray through it to toggle
 * anchoring of the AnchorableObject it hits.
 */
using UnityEngine;

public class Crosshair2d : MonoBehaviour
{
    public Texture2D[] animated;
    private int lastFrameIndex;
    /// <summary>
    /// tick is the Time.time at which the next animation frame is shown.
    /// </summary>
    private float tick;
    public float tickTime;

    private float crosshairScreenX = 0.0f;
    private float crosshairScreenY = 0.0f;

    private PlayerController playerController;

    public float yOffset;

    Ray ray;

    //Start is called before the first frame update
    void Start()
    {
        // Update reads this PlayerController every frame, so one must exist when Start runs.
        playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;
        lastFrameIndex = 0;
        tick = Time.time + tickTime;
        Screen.lockCursor = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!playerController.isInRotationMode && GameManager.Singleton.hasGravityRayPower) {
            guiTexture.enabled = true;
            crosshairScreenX = Camera.mainCamera.GetScreenWidth() / 2;
            crosshairScreenY = Camera.mainCamera.GetScreenHeight() / 2 + yOffset;
            guiTexture.pixelInset = new Rect(crosshairScreenX, crosshairScreenY, 16, 16);
            if (tick <= Time.time) {
                // The modulo keeps the ever-growing index inside animated, cycling its frames in
                // order.
                guiTexture.texture = animated[lastFrameIndex % animated.Length];
                lastFrameIndex++;
                tick = Time.time + tickTime;
            }

            if (Input.GetButtonUp("Anchor") && !playerController.isInRotationMode) {

                crosshairScreenX = Camera.mainCamera.GetScreenWidth()/2;
                crosshairScreenY = Camera.mainCamera.GetScreenHeight()/2;
                // The ray goes through the centre of the texture, not its lower-left corner: on a
                // 1024x768 screen with yOffset 20 the inset starts at (512, 404) and the ray
                // passes (520, 412).
                ray = Camera.mainCamera.ScreenPointToRay(new Vector3(guiTexture.pixelInset.x + guiTexture.pixelInset.width/2, guiTexture.pixelInset.y + guiTexture.pixelInset.height/2, 0));
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit)) {
                    if (hit.transform.gameObject.GetComponent<AnchorableObject>() != null) {
                        onAnchorableObjectHit(hit.point, hit.transform.gameObject);
                    }
                }
            }
        }
        else {
            guiTexture.enabled = false;
        }
    }

    void onAnchorableObjectHit (Vector3 point, GameObject gameObject) {
        AnchorableObject currentObject = gameObject.GetComponent<AnchorableObject>();
        if (!gameObject.CompareTag("nonGravityRayAffected") && !gameObject.CompareTag("Spikey")) {

            // Toggles: an object that is not the current AnchorableObject.AnchoredObject gets
            // anchored, while hitting the anchored one again releases it.
            if (AnchorableObject.AnchoredObject != currentObject && currentObject != null) {
                currentObject.anchor();
            } else if (currentObject != null) {
                currentObject.unAnchor();
            }
        }
    }}
