using UnityEngine;

/// <summary>
/// Swaps pixels of one exact colour in a texture; the texture must be readable.
/// </summary>
public class csColorChange
{
	/// <summary>
	/// ビットマップ画像の「 RGBAのいずれか」を変更する。
	/// </summary>
	/// <param name="f">Texture2D Image Data</param>
	/// <param name="cfrom">x Color</param>
	/// <param name="cto">y Color</param>
	public static void ChangeColor(Texture2D f, Color cfrom, Color cto)
	{
		Color[] pixels = f.GetPixels();
		
		for (int i=0; i<pixels.Length; ++i)
		{
			// Colour equality here is exact, so nearly matching pixels are left unchanged.
			if (pixels[i] == cfrom)
				pixels[i] = cto;
		}
		
		f.SetPixels(pixels);
		// Apply uploads the changed pixels; without it the rendered texture stays as before.
		f.Apply();
	}
}
