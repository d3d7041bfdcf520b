/*
 * Twirls the camera image on each rendered frame by passing angle, center and radius to the shared
 * distortion routine, which starts at the screen middle by default.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Displacement/Twirl")]
[ExecuteInEditMode]
public class TwirlEffect : ImageEffectBase
{
    public Vector2 radius = new Vector2(0.3f, 0.3f);
    public float angle = 50;
    public Vector2 center = new Vector2(0.5f, 0.5f);

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
	}
}
