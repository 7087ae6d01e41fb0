using UnityEngine;

/// <summary>
/// A kind of decal: its material and the side of its square, in world units.
/// </summary>
public class DecalType : MonoBehaviour {

	public Material i_material;
	public float i_size = 1f;
}
