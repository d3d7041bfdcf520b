/*
 * Disables the camera's own rendering and renders it by hand each frame with a replacement shader,
 * then blends the result through a post-process material whose blur strength comes from blurPower.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class SelectiveBlurEffect : MonoBehaviour {
	public Shader blurReplacementShader;	// ぼかし処理の実装されたシェーダーへの参照.
	public Material postProcessMaterial;	// ブレンド処理の実装されたマテリアルへの参照.
	public float blurPower = 1;
	private RenderTexture backBuffer;
	private RenderTexture dstRender;

	void Start() {
		this.backBuffer = new RenderTexture(Screen.width, Screen.height, 1, RenderTextureFormat.ARGB32);
		// Disabled so the camera draws only through the RenderWithShader call in Update and not
		// automatically as well.
		camera.enabled = false;
		this.postProcessMaterial.SetFloat("_ScreenWidth", Screen.width);
		this.postProcessMaterial.SetFloat("_ScreenHeight", Screen.height);
	}

	/**
	 * ぼかしが不要な対象だけシェーダーを置き換えて表示します。
	 */
	void Update() {
		camera.RenderWithShader(this.blurReplacementShader, "RenderType");
	}

	/**
	 * ぼけた画像と通常の画像をブレンドして表示します。
	 */
	void OnRenderImage(RenderTexture src, RenderTexture dest) {
		this.postProcessMaterial.SetFloat("_BlurAmt", this.blurPower);
		Graphics.Blit(src, dest, this.postProcessMaterial);
		this.dstRender = dest;
	}
}
