/*
 * Chooses the boy's animation clip each frame from the player's movement, grounded state and
 * gravity-rotation mode. Public methods such as turnWorldUp or startJump start coroutines that set
 * a flag for a fixed time. LateUpdate reads those flags to pick the clip. Landing after a fast
 * fall also triggers a short land clip and a landing sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the player and both hand-ray lightning objects by tag in Start, so objects tagged Player,
/// LeftHandRay and RightHandRay must exist when it runs.
/// </summary>
public class BoyAnimation : MonoBehaviour {

    private CharacterController boy;
    private PlayerController playerController;
    private bool isJumping = false;
    private bool startRotationMode = false;
    private bool leaveRotation = false;
    private bool twUp = false;
    private bool twDown = false;
    private bool twRight = false;
    private bool twLeft = false;

    /// <summary>
    /// Set while airborne above the speed threshold and cleared on touchdown; while set, the
    /// grounded idle clip is held back so the land clip can play first.
    /// </summary>
    private bool falledBefore = false;
    private bool landing = false;

    private LightningBolt leftLight;
    private LightningBolt rightLight;

    private BoySound boySound;

	// Use this for initialization
	void Start () {
        
        boy = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController>();
        playerController = boy.gameObject.GetComponent<PlayerController>();

        // Every clip loops by default; only "stop" is set to play once.
        animation.wrapMode = WrapMode.Loop;
        animation["stop"].wrapMode = WrapMode.Once;
        animation.Stop();

        leftLight = GameObject.FindGameObjectWithTag("LeftHandRay").GetComponent<LightningBolt>();
        rightLight = GameObject.FindGameObjectWithTag("RightHandRay").GetComponent<LightningBolt>();

	    boySound = playerController.GetComponent<BoySound>();
	}

    void LateUpdate()
    {
        // Outside rotation mode, the branches run in priority order: jump float, landing, run,
        // fast fall, fast rise, then idle. Being grounded with any nonzero velocity always wins
        // over the fall checks.
        if (!playerController.isInRotationMode)
        {
            if (isJumping)
            {
                animation.CrossFade("floatidle");
            }
            else if (landing)
            {
                animation.CrossFade("land");
            }
            else if (boy.velocity.sqrMagnitude > 0 && playerController.isGrounded())
                animation.CrossFade("run");
            else if (!playerController.isGrounded() && boy.velocity.magnitude > 10.0f && boy.velocity.normalized.y < 0)
            {
                // Falling needs a speed above 10 with a downward direction. For example, velocity
                // (0, -12, 0) gives magnitude 12 and a normalized y of -1, so it qualifies.
                animation.CrossFade("falling");
                falledBefore = true;
            }
            else if (!playerController.isGrounded() && boy.velocity.magnitude > 10.0f && boy.velocity.normalized.y > 0)
            {
                animation.CrossFade("floatidle");
                falledBefore = true;
            }
            else if (playerController.isGrounded() && !falledBefore)
                animation.CrossFade("idle");
        }

        // Runs on the first grounded frame after a fast fall, which turns on the landing state for
        // 0.2 seconds.
        if (falledBefore && playerController.isGrounded())
        {
            falledBefore = false;
            StartCoroutine(callbackWhenLand(0.2f));
        }

        if (startRotationMode)
        {
            animation.CrossFade("jumpfloat");
        }
        else if (Input.GetButtonUp("GravityRotate") && playerController.isInRotationMode)
            StartCoroutine(callbackStartRotationMode(1f));
        else if (playerController.isInRotationMode)
        {
            animation.CrossFade("floatidle");

        }
        // The twist flags are checked after the rotation-mode block, so their CrossFade calls are
        // issued last in the frame.
        if (playerController.isInRotationMode)
        {
            if (twUp)
                animation.CrossFade("twup");
            if (twDown)
                animation.CrossFade("twdown");
            if (twRight)
                animation.CrossFade("twright");
            if (twLeft)
                animation.CrossFade("twleft");
        }

        if (leaveRotation)
        {
            animation.CrossFade("stopfloat");
        }
    }

    IEnumerator callbackWhenLand(float time)
    {
        landing = true;
        // The landing sound plays only after the land window has ended.
        yield return new WaitForSeconds(time);
        landing = false;

        //Sound
        boySound.onBoyLand();
    }

    IEnumerator callbackWhenFinishedJump(float time)
    {
        isJumping = true;
        yield return new WaitForSeconds(time);
        isJumping = false;
    }

    IEnumerator callbackStartRotationMode(float time)
    {
        startRotationMode = true;
        yield return new WaitForSeconds(time);
        startRotationMode = false;
    }

    IEnumerator callbackTwUp(float time)
    {
        twUp = true;
        yield return new WaitForSeconds(time);
        twUp = false;
    }

    IEnumerator callbackTwDown(float time)
    {
        twDown = true;
        yield return new WaitForSeconds(time);
        twDown = false;
    }

    IEnumerator callbackTwRight(float time)
    {
        twRight = true;
        yield return new WaitForSeconds(time);
        twRight = false;
    }

    IEnumerator callbackTwLeft(float time)
    {
        twLeft = true;
        yield return new WaitForSeconds(time);
        twLeft = false;
    }

    /// <summary>
    /// Keeps "stopfloat" showing for the whole window. After 0.4 seconds it turns off both hand
    /// particles and applies gravity strength 5. Gravity is set back to 0 after a further wait of
    /// time minus 1.4 seconds. For a 2-second clip, that second wait is 0.6 seconds.
    /// </summary>
    IEnumerator callbackLeaveRotation(float time)
    {
        leaveRotation = true;
        yield return new WaitForSeconds(0.4f);
        rightLight.particlesEnabled = false;
        leftLight.particlesEnabled = false;
        playerController.affectBoyByGravity(5.0f);
        yield return new WaitForSeconds(time - 0.6f - 0.8f);
        playerController.affectBoyByGravity(0.0f);
        leaveRotation = false;
    }

    IEnumerator startJumpRoutine()
    {
        // Starts the 0.3-second float window before jumping, so floatidle takes priority over the
        // grounded run and idle checks.
        StartCoroutine(callbackWhenFinishedJump(0.3f));
        playerController.jump();
        yield return 0;
    }

    public void turnWorldUp()
    {
        // Holds the twist flag for exactly the clip's own length.
        StartCoroutine(callbackTwUp(animation["twup"].length));
    }

    public void turnWorldDown()
    {
        StartCoroutine(callbackTwDown(animation["twdown"].length));
    }

    public void turnWorldRight()
    {
        StartCoroutine(callbackTwRight(animation["twright"].length));
    }

    public void turnWorldLeft()
    {
        StartCoroutine(callbackTwLeft(animation["twleft"].length));
    }

    public void leaveRotationMode()
    {
        StartCoroutine(callbackLeaveRotation(animation["stopfloat"].length));
    }

    public void startJump()
    {
        StartCoroutine(startJumpRoutine());
    }

    /// <summary>
    /// Clears every timing flag, so the next LateUpdate chooses a clip from movement alone.
    /// </summary>
    public void reset()
    {
        isJumping = false;
        startRotationMode = false;
        leaveRotation = false;
        twUp = false;
        twDown = false;
        twRight = false;
        twLeft = false;

        falledBefore = false;
        landing = false;
    }
}
