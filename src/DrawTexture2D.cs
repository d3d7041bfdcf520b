using UnityEngine;

/// <summary>
/// Draws into a Texture2D: Begin takes the texture's pixels, Clear and DrawLine change them, End writes
/// them back and applies.
/// </summary>
public class DrawTexture2D
{
	private Texture2D _tex;
	private Color[] _pixels;
	private int _width;
	private int _height;

	public void Begin(Texture2D tex)
	{
		_tex = tex;
		_width = tex.width;
		_height = tex.height;
		_pixels = tex.GetPixels();
	}

	public void Clear(Color color)
	{
		for (int i = 0; i < _pixels.Length; i++) {
			_pixels[i] = color;
		}
	}

	/// <summary>
	/// Bresenham line from (x0, y0) to (x1, y1), both ends included; points off the texture are skipped.
	/// </summary>
	public void DrawLine(int x0, int y0, int x1, int y1, Color color)
	{
		int dx = System.Math.Abs(x1 - x0);
		int dy = -System.Math.Abs(y1 - y0);
		int sx = x0 < x1 ? 1 : -1;
		int sy = y0 < y1 ? 1 : -1;
		int err = dx + dy;
		while (true) {
			if (x0 >= 0 && x0 < _width && y0 >= 0 && y0 < _height) {
				_pixels[y0 * _width + x0] = color;
			}
			if (x0 == x1 && y0 == y1) break;
			int e2 = 2 * err;
			if (e2 >= dy) { err += dy; x0 += sx; }
			if (e2 <= dx) { err += dx; y0 += sy; }
		}
	}

	public void End()
	{
		_tex.SetPixels(_pixels);
		_tex.Apply();
	}
}
