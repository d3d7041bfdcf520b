// Stand-in for the image effects' helper class (ImageEffects), written for this project from its callers in
// src (TwirlEffect, VortexEffect). A renderer's part: it draws nothing.
using UnityEngine;

public static class ImageEffects
{
	/// Renders source into destination twisted by angle around center within radius: nothing is drawn.
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius) {}
}
