// Stand-in for the Unity engine: UnityEngine.Texture, Texture2D (real pixels, real PNG encoding), RenderTexture and Graphics (nothing is drawn).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Texture2D keeps its pixels in a flat array with row 0 at the bottom, reads them with clamp
	/// or repeat wrapping, and encodes them as a zlib-compressed RGBA PNG whose chunks each end in
	/// a CRC. RenderTexture only tracks a created flag, and Graphics copies nothing.
	/// </summary>
	public class Texture : Object
	{
		public Texture()
		{
		}

		public int width { get; internal set; }
		public int height { get; internal set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		// A blank 1x1 placeholder.
		public Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		/// <summary>
		/// The mipmap argument is ignored in this stub, unlike Unity, which builds a mip chain for
		/// the texture when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
		}

		public TextureFormat format { get; private set; }

		// Coordinates outside the texture clamp or repeat by wrapMode; y = 0 is the bottom row.
		public Color GetPixel(int x, int y)
		{
			if (width <= 0 || height <= 0)
				return Color.clear;
			if (wrapMode == TextureWrapMode.Clamp)
			{
				x = Math.Clamp(x, 0, width - 1);
				y = Math.Clamp(y, 0, height - 1);
			}
			else
			{
				x = ((x % width) + width) % width;
				y = ((y % height) + height) % height;
			}
			return pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			pixels = (Color[])colors.Clone();
		}

		// The pixels are kept as set; there is no GPU copy to upload.
		public void Apply()
		{
		}

		// Nothing was drawn into RenderTexture.active, so there is nothing to read.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		// An RGBA PNG of the pixels, top row first.
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, width), h = Math.Max(1, height);
			byte[] raw = new byte[h * (w * 4 + 1)];
			int o = 0;
			for (int row = 0; row < h; row++)
			{
				raw[o++] = 0;
				for (int x = 0; x < w; x++)
				{
					Color c = GetPixel(x, h - 1 - row);
					raw[o++] = ToByte(c.r);
					raw[o++] = ToByte(c.g);
					raw[o++] = ToByte(c.b);
					raw[o++] = ToByte(c.a);
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				z.Write(raw, 0, raw.Length);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)w);
			BigEndian(header, 4, (uint)h);
			header[8] = 8;	// bits per channel
			header[9] = 6;	// RGBA
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float v) { return (byte)Math.Clamp((int)Math.Round(v * 255f), 0, 255); }

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[4];
			byte[] t = Encoding.ASCII.GetBytes(type);
			BigEndian(b, 0, (uint)data.Length);
			s.Write(b, 0, 4);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			BigEndian(b, 0, Crc(Crc(0xFFFFFFFFu, t), data) ^ 0xFFFFFFFFu);
			s.Write(b, 0, 4);
		}

		static uint Crc(uint c, byte[] data)
		{
			foreach (byte d in data)
			{
				c ^= d;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
			}
			return c;
		}
	}

	public class RenderTexture : Texture
	{
		bool created;

		// A blank placeholder, of Unity's default render texture size.
		public RenderTexture() : this(256, 256, 0)
		{
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture active { get; set; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public bool useMipMap { get; set; }
		public bool generateMips { get; set; } = true;

		public bool Create() { created = true; return true; }
		public bool IsCreated() { return created; }
		public void Release() { created = false; }

		/// <summary>
		/// Each call makes a new texture in this stub, unlike Unity, which reuses textures from a
		/// pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null)
				temp.Release();
		}
	}

	// Nothing is drawn: the copies and filters do nothing.
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets)
		{
		}
	}
}
