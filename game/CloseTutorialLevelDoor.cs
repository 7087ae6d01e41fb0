/*
 * Slides a door by distance along its local up axis once the level starts, playing a sliding clip
 * and then a closed clip, and lets checkpoint code snap it to the open or closed position through
 * IDoorState.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Moves an object up or down.
/// </summary>
public class CloseTutorialLevelDoor : MonoBehaviour, IDoorState {

    public AudioClip closingSound;
    public AudioClip closedSound;
    public float distance; // Distance to elevate/lower
    public float speed; // Elevating/Lowering speed

    /// <summary>
    /// openPosition is where the object stands at Start; closePosition is that point raised by
    /// distance on the world y axis.
    /// </summary>
    private Vector3 openPosition;
    private Vector3 closePosition;

    private bool isMoving;

    public float slideSoundVolume;

    private bool isDoorOpened = true;

    public bool IsDoorOpened {
        get { return isDoorOpened; }
    }

    // Use this for initialization
    void Start() {
        openPosition = transform.position;
        if (!isDoorOpened) {
            openPosition.y -= distance;
        }
        closePosition = openPosition;
        closePosition.y = openPosition.y + distance;
        if (isDoorOpened) CloseDoor();

        // The coroutine first puts the door back at openPosition, so the slide starts from there.
        StartCoroutine("MoveDoor");
    }

    // Update is called once per frame
    void Update () {
	
	}
 
    /// <summary>
    /// Snaps without animating and leaves isDoorOpened unchanged, so IsDoorOpened still reports the
    /// state MoveDoor set.
    /// </summary>
    public void CloseDoor() {
        if (isMoving) {
            StopCoroutine("MoveDoor");
            audio.Stop();
        }
        transform.position = closePosition;
    }
    public void OpenDoor() {
        if (isMoving) {
            StopCoroutine("MoveDoor");
            audio.Stop();
        }
        transform.position = openPosition;
    }

    IEnumerator MoveDoor() {
        transform.position = isDoorOpened ? openPosition : closePosition;
        isDoorOpened = !IsDoorOpened;
        audio.clip = closingSound;
        audio.volume = slideSoundVolume;
        audio.Play();
        float travel = 0.0f;
        isMoving = true;
        while (travel < distance) {
            Vector3 change = Vector3.zero;
            // Each frame moves speed*distance*deltaTime, so the slide lasts about 1/speed seconds
            // whatever the distance: distance 4 and speed 0.5 move 2 units per second and finish
            // in 2 seconds.
            change.y = speed*distance * Time.deltaTime;
            travel += change.y;
            transform.position += transform.rotation*change;
            yield return new WaitForEndOfFrame();
        }
        audio.Stop();
        audio.volume = 1f;
        audio.PlayOneShot(closedSound);
        isMoving = false;

        
    }
}
