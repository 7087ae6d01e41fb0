/*
 * Moves the player like PlayerController01, but toggles rotation mode with the GravityRotate
 * button. In rotation mode it turns the world instead of the player: a released direction button
 * starts a coroutine that rotates every root object except the player, main camera and the
 * player's children around the player's position. The turn is spread over rotationAnimationLength
 * seconds. The rotating flag blocks new turns until the current one ends.
 */
using UnityEngine;
using System.Collections; 

public class PlayerControllerHax : MonoBehaviour
{
    public bool isInRotationMode = false;
    public float gravity = 20;
    public float walkSpeed = 5;
    public float rotateSpeed = 150;
    public float flyingHeight = 20;
    private bool grounded = false;
    private float oldGravity;

    private Vector3 moveDirection = Vector3.zero;
    public bool InvertYAxis = false;

    public float rotationAnimationLength = 1f;
    private bool rotating = false;

    void Update()
    {
        if (grounded && !isInRotationMode)
        {
            if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
            {
                moveDirection = transform.forward;
                moveDirection *= walkSpeed;
            }
            else
            {
                moveDirection = Vector3.zero;
            }
        }

        if (Input.GetButtonUp("GravityRotate"))
        {
            isInRotationMode = !isInRotationMode;
            if (isInRotationMode)
            {
                // Translate works in local space by default, so the lift follows the player's
                // current up direction.
                gameObject.transform.Translate(Vector3.up * flyingHeight);
                oldGravity = gravity;
                gravity = 0f;
            }
            else
            {
                gravity = oldGravity;
            }
        }

        // A new turn starts only when none is running. The CharacterController move below runs
        // outside rotation mode and also during an animated turn, but not while idle in rotation
        // mode.
        if(isInRotationMode && !rotating)
        {
            switch (pollKeys())
            {
                case Rotate.PitchUp:
                    StartCoroutine(SlerpyWorldRotate(transform.right, 90));
                    break;
                case Rotate.PitchDown:
                    StartCoroutine(SlerpyWorldRotate(transform.right, -90));
                    break;
                case Rotate.RollLeft:
                    StartCoroutine(SlerpyWorldRotate(transform.forward, 90));
                    break;
                case Rotate.RollRight:
                    StartCoroutine(SlerpyWorldRotate(transform.forward, -90));
                    break;
                case Rotate.None:
                    break;
            }
        }
        else
        {
            moveDirection.y -= gravity * Time.deltaTime;
            CharacterController controller = GetComponent<CharacterController>();
            CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
            grounded = (flags & CollisionFlags.CollidedBelow) != 0;
        }
    }

    private Rotate pollKeys()
    {
        // The first released button wins, in the order Up, Down, Left, Right; InvertYAxis swaps
        // the two pitch directions.
        if (Input.GetButtonUp("Up"))
        {
            return InvertYAxis ? Rotate.PitchDown : Rotate.PitchUp;
        }
        else if (Input.GetButtonUp("Down"))
        {
            return InvertYAxis ? Rotate.PitchUp : Rotate.PitchDown;
        }
        else if (Input.GetButtonUp("Left"))
        {
            return Rotate.RollLeft;
        }
        else if (Input.GetButtonUp("Right"))
        {
            return Rotate.RollRight;
        }
        else
        {
            return Rotate.None;
        }
    }

    public void rotateWorld(Vector3 axis, float angle)
    {
        // Only root objects are turned, so children follow their parents and are not rotated
        // twice; the pivot is the player's position.
        GameObject[] gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
        foreach (GameObject go in gos)
        {
            if(go.transform.parent == null && shouldBeRotated(go))
                go.transform.RotateAround(transform.position, axis, angle);
        }
    }

    public bool shouldBeRotated(GameObject go)
    {
        // The player, the main camera and the player's direct children are left in place.
        if (gameObject == go || go == Camera.main.gameObject) return false;
        for (int i = 0; i < transform.childCount; i++)
            if (go == transform.GetChild(i).gameObject)
                return false;
        return true;
    }

    private IEnumerator SlerpyWorldRotate(Vector3 axis, float angle)
    {
        rotating = true;
        // The rotating flag set above stays true until the final correction, which keeps Update
        // from starting another turn.
        float endTime = Time.time + rotationAnimationLength;
        double degreesRotated = 0;
        while (Time.time < endTime)
        {
            foreach (GameObject go in (GameObject[])FindObjectsOfType(typeof(GameObject)))
            {
                if (go.transform.parent == null && shouldBeRotated(go))
                    go.transform.RotateAround(transform.position, axis, angle * Time.deltaTime / rotationAnimationLength);
            }
            degreesRotated += angle * Time.deltaTime / rotationAnimationLength;
            // Yielding resumes the loop on the next frame.
            yield return 0;
        }
        // The remainder makes the total exactly angle; for example 90 degrees over 1 s with 0.3 s
        // frames takes four steps of 27, adding 108, so -18 is applied.
        double degreesRemaining = angle - degreesRotated;
        rotateWorld(axis, (float)degreesRemaining);
        rotating = false;
    }

    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
