// Stands in for UIUnityRenderer, an NGUI add-on that puts an engine Renderer (here SpriteStudio's) into NGUI's
// depth order. Written for this project from its callers. Drawing does nothing: depth, alpha and the shader
// settings are kept, and the draw call's materials are made from the object's Renderer.
using UnityEngine;

public class UIUnityRenderer : UIWidget
{
	public bool allowSharedMaterial = true;
	public bool isOverrideShader = false;
	public string customShaderName;
	public Shader customShader;

	Material[] mMats;

	/// The materials of this renderer's draw call.
	public Material[] getMats()
	{
		if (mMats == null) resetDrawCall();
		return mMats;
	}

	/// Makes the draw call's materials again, from the Renderer's material and with the custom shader if set.
	public void resetDrawCall()
	{
		Renderer r = GetComponent<Renderer>();
		mMats = r != null ? new Material[] { r.material } : new Material[0];
		if (customShader != null)
			foreach (Material m in mMats) m.shader = customShader;
	}
}
