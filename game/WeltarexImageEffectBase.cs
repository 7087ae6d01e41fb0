using UnityEngine;

[RequireComponent (typeof(Camera))]
[AddComponentMenu("")]
public class WeltarexImageEffectBase : MonoBehaviour {
	public Material material;
	
	// Use this for initialization
	protected void Start ()
	{
	    // Disable if we don't support image effects
	    if (!SystemInfo.supportsImageEffects) {
	        // A disabled component gets no OnRenderImage, so the image passes unprocessed.
	        enabled = false;
	        return;
	    }
	}
}
