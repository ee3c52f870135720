/*
 * Stand-in for Unity's textures and sprites: Texture, Texture2D, RenderTexture, Sprite,
 * WebCamTexture and their enums. Texture2D keeps its pixels (row 0 at the bottom, as in Unity) and
 * writes them as a PNG; nothing is rendered, so ReadPixels leaves them as they are. Only the members
 * the game calls.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Texture types that keep their pixels only in memory: Texture2D holds a Color array indexed y
	/// * width + x, GetPixel clamps to the edge, SetPixel drops writes outside, and EncodeToPNG
	/// turns the array into PNG bytes.
	/// </summary>
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;

		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture
	{
		int w;
		int h;
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public Color GetPixel(int x, int y)
		{
			x = Math.Clamp(x, 0, w - 1);
			y = Math.Clamp(y, 0, h - 1);
			return pixels[y * w + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h)
				pixels[y * w + x] = color;
		}

		/// <summary>
		/// This stub always clamps samples past the edge to the border pixels, whatever the wrap
		/// mode, while Unity's GetPixelBilinear follows the texture's wrapMode, which repeats by
		/// default.
		/// </summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * w - 0.5f;
			float y = v * h - 0.5f;
			int x0 = (int)Math.Floor(x);
			int y0 = (int)Math.Floor(y);
			float fx = x - x0;
			float fy = y - y0;
			Color bottom = GetPixel(x0, y0) * (1f - fx) + GetPixel(x0 + 1, y0) * fx;
			Color top = GetPixel(x0, y0 + 1) * (1f - fx) + GetPixel(x0 + 1, y0 + 1) * fx;
			return bottom * (1f - fy) + top * fy;
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		// The pixels are cleared, as Unity leaves them undefined.
		public bool Resize(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
			return true;
		}

		// Nothing is rendered, so there is nothing to read back from the active render texture.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		public void Compress(bool highQuality)
		{
		}

		// Takes the size from a PNG's header; the picture itself is not decoded (pixels stay clear).
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is taken: JPEG bytes give false here, while Unity's LoadImage also
			// loads JPEG.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			pixels = new Color[w * h];
			return true;
		}

		// An 8-bit RGBA PNG, rows from the top, unfiltered.
		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[h * (w * 4 + 1)];
			int n = 0;
			for (int y = h - 1; y >= 0; y--)
			{
				raw[n++] = 0;
				for (int x = 0; x < w; x++)
				{
					Color c = pixels[y * w + x];
					raw[n++] = ToByte(c.r);
					raw[n++] = ToByte(c.g);
					raw[n++] = ToByte(c.b);
					raw[n++] = ToByte(c.a);
				}
			}
			MemoryStream idat = new MemoryStream();
			using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Fastest, true))
				z.Write(raw, 0, raw.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, w);
			WriteInt(header, 4, h);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", idat.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Clamp((int)Math.Round(f * 255f), 0, 255);
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			WriteInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
				chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(chunk, data.Length + 8, (int)~crc);
			s.Write(chunk, 0, chunk.Length);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		int w;
		int h;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			w = width;
			h = height;
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public bool Create()
		{
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		// The pivot is not kept.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public struct WebCamDevice
	{
		public string name;
		public bool isFrontFacing;
	}

	// No cameras here.
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices
		{
			get { return new WebCamDevice[0]; }
		}
	}
}
