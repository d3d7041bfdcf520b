// Stands in for NGUI (the UI toolkit): UITexture, a widget showing a whole texture.
// Written for this project from its callers. Drawing does nothing; texture, material, shader and uvRect are kept.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : base.mainTexture; }
		set { mTexture = value; }
	}

	public Shader shader
	{
		get { return mShader; }
		set { mShader = value; }
	}

	/// The part of the texture shown, in texture coordinates.
	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	/// Sizes the widget to the shown part of its texture, in pixels.
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex == null) return;
		width = Mathf.RoundToInt(tex.width * mRect.width);
		height = Mathf.RoundToInt(tex.height * mRect.height);
	}
}
