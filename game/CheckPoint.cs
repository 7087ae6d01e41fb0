using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Store and Restore Checkpoint. Based on last collision with checkpoint object
/// 
/// Remember worldOrientation
/// Remember if GameObject isTriggered, reset if is dead
/// Open/Close-Doors to the state they were at that checkpoint
/// remember if Player has Grabity after he died
/// </summary>
public class CheckPoint {
    /// <summary>
    /// Copied back into the GameManager on restore, so a ray picked up after this checkpoint is
    /// lost again on death.
    /// </summary>
    private bool hasGravRay;

    /// <summary>
    /// Keyed by component instance, so each door appears at most once however often update runs.
    /// </summary>
    private IDictionary<IDoorState, bool> doorStates;
    private IDictionary<GravityObject, bool> gravityStates;

    private IDictionary<CandyTrigger, bool> noms;
    private IDictionary<TonantzinTrigger, bool> lines;

    public WorldOrientation worldOrientation;
    public Vector3 playerPosition;
    private Quaternion playerRotation;
    private GameObject player;

    /// <summary>
    /// Initialize a new temporary checkpoint
    /// </summary>
    public CheckPoint(GameObject Player) {
        player = Player;
        worldOrientation = new WorldOrientation();

        gravityStates = new Dictionary<GravityObject, bool>();
        doorStates = new Dictionary<IDoorState, bool>();
        hasGravRay = GameManager.Singleton.hasGravityRayPower;
        
        noms = new Dictionary<CandyTrigger, bool>();
        lines = new Dictionary<TonantzinTrigger, bool>();

        // Captures the state at creation, so a restore right after construction returns to this
        // moment.
        update();
    }

    /// <summary>
    /// restore checkpoint
    /// 
    /// restore worldOrientation
    /// restore state of doors (open or close)
    /// restore position & rotation of player
    /// </summary>
    public void restore() {
        // Done before the world is turned back, so the ray power matches the restored state from
        // the first frame.
        GameManager.Singleton.hasGravityRayPower = hasGravRay;
        // restore orientation of world model
        worldOrientation.revert();
        
        // restore player position and rotation
        player.transform.position = playerPosition;
        player.transform.rotation = playerRotation;

        // reset GrabityObjects from their state at the last checkpoint
        foreach (KeyValuePair<GravityObject, bool> nextState in gravityStates) {
            // Only objects present at the last update are restored; objects spawned later are left
            // as they are.
            nextState.Key.restoreFromCheckpoint(nextState.Value);
        }

        // open/close doors
        foreach (KeyValuePair<IDoorState, bool> nextState in doorStates) {
            // True means the door was open when stored.
            if (nextState.Value) {
                nextState.Key.OpenDoor();
            }
            else {
                nextState.Key.CloseDoor();
            }
        }

        // Restore Candies and Murals
        foreach (KeyValuePair<CandyTrigger, bool> pair in noms) {
            pair.Key.HasBeenShown = pair.Value;
        }
        foreach(KeyValuePair<TonantzinTrigger, bool> pair in lines) {
            // Only lines not yet finished are re-armed; finished lines and triggers without a
            // subtitle are left alone.
            if (!pair.Value && pair.Key.subtitle != null) {
                pair.Key.enabled = true;
                pair.Key.Reset();
                pair.Key.subtitle.reset();
                pair.Key.subtitle.enabled = false;
            }
        }
    }

    /// <summary>
    /// Update checkpoint states from player position and GrabityObject/Door-States
    /// </summary>
    public void update() {
        // Update overwrites every stored value, so calling it twice at one spot keeps the latest
        // state.
        hasGravRay = GameManager.Singleton.hasGravityRayPower;
        // store orientation of world model
        worldOrientation.store();
        
        // store player position and rotation
        playerPosition = player.transform.position;
        playerRotation = player.transform.rotation;

        // save GrabityObjects isTriggered Value
        GravityObject[] gravs = (GravityObject[])GameObject.FindObjectsOfType(typeof(GravityObject));
        foreach (GravityObject nextGo in gravs) {
            gravityStates[nextGo] = nextGo.HasBeenTriggered;
        }

        

        // save doors
        TeethDoorBehaviour[] teeth = (TeethDoorBehaviour[])GameObject.FindObjectsOfType(typeof(TeethDoorBehaviour));
        // Only these two door types are stored; other IDoorState implementations are never reset.
        foreach (IDoorState door in teeth) {
            doorStates[door] = door.IsDoorOpened;
        }
        CloseTutorialLevelDoor[] tuto = (CloseTutorialLevelDoor[])GameObject.FindObjectsOfType(typeof(CloseTutorialLevelDoor));
        foreach (IDoorState door in tuto) {
            doorStates[door] = door.IsDoorOpened;
        }



        CandyTrigger[] candies = (CandyTrigger[])GameObject.FindObjectsOfType(typeof(CandyTrigger));
        foreach(CandyTrigger nextCandy in candies) {
            noms[nextCandy] = nextCandy.HasBeenShown;
        }
        TonantzinTrigger[] triggers = (TonantzinTrigger[])GameObject.FindObjectsOfType(typeof(TonantzinTrigger));
        foreach (TonantzinTrigger trigger in triggers) {
            // A trigger whose subtitle is absent or disabled counts as unfinished and is re-armed
            // on restore.
            if (trigger.subtitle != null && trigger.subtitle.enabled) {
                lines[trigger] = trigger.subtitle.isSubtitleFinished();
            }
            else {
                lines[trigger] = false;
            }
        }
    }
}
