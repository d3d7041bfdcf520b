/*
 * Applies a vortex distortion on each rendered frame through the shared routine, with a default
 * radius of 0.4 and the same angle and center parameters as the twirl.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Displacement/Vortex")]
public class VortexEffect : ImageEffectBase
{
    public Vector2 radius = new Vector2(0.4f, 0.4f);
    public float angle = 50;
    public Vector2 center = new Vector2(0.5f, 0.5f);

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }
}
