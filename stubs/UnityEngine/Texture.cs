// Stand-in for the Unity engine's textures (Texture, Texture2D, RenderTexture, TextureFormat): sizes and image bytes are kept, no pixels are drawn or read.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] imageData;

		// A blank 64 x 64 placeholder (the game's art is not shipped).
		public Texture2D() : this(64, 64)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		// Copies from the active render texture; nothing is rendered, so the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			imageData = null;
		}

		public void Apply()
		{
		}

		// The PNG bytes last loaded, else a blank (black) PNG of this texture's size.
		public byte[] EncodeToPNG()
		{
			if (imageData != null) return (byte[])imageData.Clone();
			int w = Math.Max(1, width), h = Math.Max(1, height);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * 3];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			putInt(header, 0, w);
			putInt(header, 4, h);
			header[8] = 8;
			header[9] = 2;
			writeChunk(png, "IHDR", header);
			writeChunk(png, "IDAT", raw.ToArray());
			writeChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Keeps the bytes; a PNG gives the texture its size. False if the bytes are not a PNG.
		public bool LoadImage(byte[] data)
		{
			imageData = data;
			if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
			width = getInt(data, 16);
			height = getInt(data, 20);
			return true;
		}

		static void putInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static int getInt(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		static void writeChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			putInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			putInt(crc, 0, (int)crc32(body));
			s.Write(crc, 0, 4);
		}

		static uint crc32(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
	}
}
