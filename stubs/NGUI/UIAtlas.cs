// Stands in for NGUI (the UI toolkit): UIAtlas (a texture holding many sprites, with their material) and
// UISpriteData (one sprite's place in it). Written for this project from its callers.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] float mPixelSize = 1f;

	public Material spriteMaterial { get { return material; } }

	public List<UISpriteData> spriteList { get { return mSprites; } }

	public float pixelSize { get { return mPixelSize; } }

	/// Whether the material's shader expects premultiplied alpha (its name says so).
	public bool premultipliedAlpha
	{
		get { return material != null && material.shader != null && material.shader.name.Contains("Premultiplied"); }
	}

	/// The sprite of that name, or null.
	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sp in mSprites)
			if (sp.name == name) return sp;
		return null;
	}
}

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
	public int borderLeft = 0;
	public int borderRight = 0;
	public int borderTop = 0;
	public int borderBottom = 0;
	public int paddingLeft = 0;
	public int paddingRight = 0;
	public int paddingTop = 0;
	public int paddingBottom = 0;
}
