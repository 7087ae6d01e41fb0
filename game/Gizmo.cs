using UnityEngine;

/// <summary>
/// Gizmo.
/// 
/// Draws a selectable gizmo, if the gameobject has no mesh
/// </summary>
public class Gizmo : MonoBehaviour {

    /// <summary>
    /// Radius 1 wire sphere so an object without a mesh can be seen and clicked in the scene view.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.DrawWireSphere(transform.position, 1f);
    }
}
