/*
 * Opens and closes a door built from eight teeth transforms, each pair moving apart along its own
 * up axis. Opening shifts every tooth outward at once, and closing starts one coroutine per tooth
 * to slide it back over a set time. The isDoorOpened flag is shared state: it gates both
 * directions so repeated calls don't stack offsets. A player leaving the trigger closes an open
 * door.
 */
using UnityEngine;
using System.Collections;

public class TeethDoorBehaviour : MonoBehaviour, IDoorState {


		/// <summary>
		/// Distance in world units for the horizontal and vertical teeth; cross teeth use this plus
		/// 2. When closing, it is also the speed in units per second.
		/// </summary>
		public float translateFactor;

		/// <summary>
		/// Seconds each closing slide lasts, so a tooth moves back about its speed times this. With
		/// the Reset defaults of 35 and 1, it moves about 35 units in one second.
		/// </summary>
		public float time;

		public Transform teethVerticalBottom;
		public Transform teethVerticalTop;
		
		public Transform teethHorizontalBottom;
		public Transform teethHorizontalTop;
		
		public Transform teethCross1Bottom;
		public Transform teethCross1Top;
		
		public Transform teethCross2Bottom;
		public Transform teethCross2Top;

		public bool isDoorOpened = false;

		public bool IsDoorOpened{
			get { return isDoorOpened; }
		}

		// Use this for initialization
		void Start ()
		{
			// A door marked open in the inspector starts with its teeth already shifted outward.
			if (isDoorOpened) 
				openTeeth();
		}

		public void OpenDoor() {
			if(!isDoorOpened){
				openTeeth();
				isDoorOpened = true;
			}
		}

		private void openTeeth(){
			teethHorizontalTop.Translate(translateFactor * teethHorizontalTop.up, Space.World);
			
			teethHorizontalBottom.Translate(translateFactor * -teethHorizontalBottom.up, Space.World);
			
			teethVerticalTop.Translate(translateFactor * teethVerticalTop.up, Space.World);
			
			teethVerticalBottom.Translate(translateFactor * -teethVerticalBottom.up, Space.World);
			
			// Cross teeth travel 2 units farther than the others.
			teethCross1Bottom.Translate((translateFactor + 2) * -teethCross1Bottom.up, Space.World);
			
			teethCross1Top.Translate((translateFactor + 2)*teethCross1Top.up, Space.World);
			
			teethCross2Bottom.Translate((translateFactor + 2) * -teethCross2Bottom.up, Space.World);
			
			teethCross2Top.Translate((translateFactor + 2) * teethCross2Top.up, Space.World);
		}

    public void CloseDoor()
    {
			if (isDoorOpened) {
					// Each direction is the reverse of the one used in openTeeth, so the teeth
					// move back toward where they started.
					StartCoroutine (CloseDoor(this.teethHorizontalTop, -this.teethHorizontalTop.up, this.translateFactor));

					StartCoroutine (CloseDoor(this.teethHorizontalBottom, this.teethHorizontalBottom.up, this.translateFactor));

					StartCoroutine (CloseDoor(this.teethVerticalTop, -this.teethVerticalTop.up, this.translateFactor));

					StartCoroutine (CloseDoor(this.teethVerticalBottom, this.teethVerticalBottom.up, this.translateFactor));

					StartCoroutine (CloseDoor(this.teethCross1Bottom, this.teethCross1Bottom.up, this.translateFactor + 2));

					StartCoroutine (CloseDoor(this.teethCross1Top, -this.teethCross1Top.up, this.translateFactor + 2));

					StartCoroutine (CloseDoor(this.teethCross2Bottom, this.teethCross2Bottom.up, this.translateFactor + 2));

					StartCoroutine (CloseDoor(this.teethCross2Top, -this.teethCross2Top.up, this.translateFactor + 2));

					audio.Play ();
					isDoorOpened = false;
			}

    }

		void Reset(){
			this.translateFactor = 35f;
			this.time = 1f;
		}

		/// <summary>
		/// The door only closes while it is open and only for colliders tagged Player.
		/// </summary>
		void OnTriggerExit(Collider other){
			if(other.CompareTag("Player") && isDoorOpened) {
				CloseDoor ();
				audio.Play();
			}
		}

		private IEnumerator CloseDoor(Transform door, Vector3 direction, float translateFactor, float delay = 0f) {
			// First waits whole frames until the delay has passed; the default of zero skips this
			// wait.
			var endTime = Time.time + delay;
			while (endTime > Time.time) {
				yield return new WaitForEndOfFrame ();
			}
			endTime = Time.time + time;
			// Moves the tooth a bit each frame, scaled by deltaTime, so the total distance depends
			// on time and not on the frame rate.
			while (endTime > Time.time) {
				door.Translate (translateFactor * direction * Time.deltaTime, Space.World);
				yield return new WaitForEndOfFrame ();
			}
		}
}
