using UnityEngine;

/// <summary>
/// An anchorable object moved by physics. Anchoring freezes its body; a trigger-only object stays
/// frozen and can't be anchored until its trigger has fired.
/// </summary>
[RequireComponent (typeof(Rigidbody))]
public class GravityObject : AnchorableObject {

	public bool CanOnlyBeEnabledByTrigger;

	private bool hasBeenTriggered;
	public bool HasBeenTriggered { get { return hasBeenTriggered; } }

	private Vector3 savedVelocity;

	void Start () {
		initParticle();
		if (CanOnlyBeEnabledByTrigger && !hasBeenTriggered) {
			freezeBody();
		}
	}

	public override bool canBeAnchored {
		get { return !CanOnlyBeEnabledByTrigger || hasBeenTriggered; }
	}

	public void triggerActivated() {
		hasBeenTriggered = true;
		freeBody();
	}

	protected override void onAnchor() {
		savedVelocity = saveVelocityWhenAnchor ? rigidbody.velocity : Vector3.zero;
		freezeBody();
	}

	protected override void onUnAnchor() {
		freeBody();
		rigidbody.velocity = savedVelocity;
	}

	/// <summary>
	/// Takes back the triggered state stored at a checkpoint; an object whose trigger had not fired
	/// then is frozen again.
	/// </summary>
	public void restoreFromCheckpoint(bool triggered) {
		if (isAnchored) {
			unAnchor();
		}
		hasBeenTriggered = triggered;
		if (CanOnlyBeEnabledByTrigger && !triggered) {
			freezeBody();
		}
	}

	private void freezeBody() {
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
	}

	private void freeBody() {
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		rigidbody.WakeUp();
	}
}
