/*
 * Passes each rendered camera image through the inherited material into the destination texture.
 */
using UnityEngine;

[ExecuteInEditMode(), AddComponentMenu("Image Effects/Image Refraction")]
public class ImageRefractionEffect : WeltarexImageEffectBase {
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		ImageEffects.BlitWithMaterial (material, source, destination);
	}
}
