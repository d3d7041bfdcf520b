// Stands in for NGUI (the UI toolkit): UISprite, a widget showing one sprite of an atlas.
// Written for this project from its callers. Drawing does nothing; the atlas and sprite name are kept.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// Sizes the widget to its sprite's pixels, padding included, when the atlas has the sprite.
	public override void MakePixelPerfect()
	{
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp == null) return;
		width = sp.width + sp.paddingLeft + sp.paddingRight;
		height = sp.height + sp.paddingTop + sp.paddingBottom;
	}
}
