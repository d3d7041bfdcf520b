/*
 * Runs the camera's rendered image through a material each frame, passing the screen size once at
 * start and the blur strength every frame.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]

public class csEffectBlur01 : MonoBehaviour {
	public Material postProcessMaterial;
	public float blurPower = 1;

	void Start () {
		postProcessMaterial.SetFloat ("_ScreenWidth", Screen.width);
		postProcessMaterial.SetFloat ("_ScreenHeight", Screen.height);
	}

	void OnRenderImage (RenderTexture src, RenderTexture dest) {
		postProcessMaterial.SetFloat ("_BlurAmt", blurPower);
		Graphics.Blit(src, dest, postProcessMaterial);
	}
}
