// Stand-in for the engine's rendering types (Shader, Material, Texture, Texture2D, RenderTexture, Renderer,
// MeshRenderer, Mesh, MeshFilter, GUITexture, Light, Font, Graphics and their enums), written for this
// project from its callers. Nothing is drawn: each keeps the values set on it. A Texture2D holds its pixels,
// and LoadImage takes the size from a PNG or JPEG header (the pixels are not decoded and read as clear).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum RenderTextureFormat { ARGB32 = 0 }
	public enum FilterMode { Bilinear = 1 }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		/// The shader of that name (one per name: the stand-in has every shader the game names).
		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s)) { s = new Shader(); s.name = name; found[name] = s; }
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;

		/// The stand-in's shaders declare every property that the game asks about.
		public bool HasProperty(string propertyName) { return true; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
	}

	public class Texture : Object
	{
		internal int w, h;

		public int width { get { return w; } }
		public int height { get { return h; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) {}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			Resize(width, height);
		}

		void Resize(int width, int height)
		{
			w = width; h = height;
			pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1);
			return pixels[y * w + x];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color;
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = pixels[(y + j) * w + x + i];
			return block;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

		public void Apply() {}
		public void Compress(bool highQuality) {}

		/// Reads the screen into the texture: there is no screen, so the area reads as clear.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, Color.clear);
		}

		/// Takes the image size from a PNG or JPEG header; false (and the size kept) for other data.
		public bool LoadImage(byte[] data)
		{
			int width, height;
			if (!ImageSize(data, out width, out height)) return false;
			Resize(width, height);
			return true;
		}

		static bool ImageSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				width = BigEndian(d, 16, 4); height = BigEndian(d, 20, 4);
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int p = 2;
				while (p + 9 < d.Length && d[p] == 0xFF)
				{
					byte marker = d[p + 1];
					int length = BigEndian(d, p + 2, 2);
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = BigEndian(d, p + 5, 2); width = BigEndian(d, p + 7, 2);
						return true;
					}
					p += 2 + length;
				}
			}
			return false;
		}

		static int BigEndian(byte[] d, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) v = (v << 8) | d[at + i];
			return v;
		}

		/// The pixels as a PNG file (8-bit RGBA, rows from the top as PNG stores them).
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[y * w + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			var idat = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);

			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13];
			PutBigEndian(ihdr, 0, w); PutBigEndian(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", idat.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutBigEndian(byte[] d, int at, int v)
		{
			d[at] = (byte)(v >> 24); d[at + 1] = (byte)(v >> 16); d[at + 2] = (byte)(v >> 8); d[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			var tail = new byte[4];
			PutBigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { w = width; h = height; }
	}

	public static class Graphics
	{
		/// Copies source to dest through a material's shader: nothing is drawn.
		public static void Blit(Texture source, RenderTexture dest, Material mat) {}
	}

	public class Renderer : Component
	{
		Material _material;

		public bool enabled { get; set; } = true;

		/// This renderer's own material (made on first use, as the engine does).
		public Material material
		{
			get { if (_material == null) _material = new Material(null); return _material; }
			set { _material = value; }
		}
	}

	public class MeshRenderer : Renderer {}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public void RecalculateNormals() {}
		public void RecalculateBounds() {}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	/// A texture drawn flat on the screen (legacy GUI element).
	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public class Font : Object {}
}
