// Stand-in for the image effects' base class (ImageEffectBase), written for this project from the effects in
// src that derive from it (SepiaToneEffect, TwirlEffect, VortexEffect). Nothing is drawn: the effect only
// holds its shader and the material made from it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material _material;

	/// The material of this effect's shader, made on first use.
	protected Material material
	{
		get
		{
			if (_material == null) _material = new Material(shader);
			return _material;
		}
	}
}
