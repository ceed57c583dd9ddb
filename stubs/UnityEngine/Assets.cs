// Stand-in for UnityEngine (Unity 4 engine): assets (textures, materials, clips, text assets) as plain holders; no rendering or sound.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width { get; private set; }
		public int height { get; private set; }
		readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		internal Texture2D() : this(8, 8) { }

		/// <summary>
		/// No pixels can be set in this stub, so the PNG holds only default-valued pixels of the
		/// texture's size, while Unity encodes the texture's real contents.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp01(f) * 255f));
				}
			}
			MemoryStream idat = new MemoryStream();
			using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", idat.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4];
			BigEndian(len, 0, (uint)data.Length);
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			uint c = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			BigEndian(crc, 0, c ^ 0xFFFFFFFF);
			s.Write(len);
			s.Write(body);
			s.Write(crc);
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		internal float lengthValue = 1f;
		public float length { get { return lengthValue; } }
		/// <summary>
		/// Fills data with zeros and ignores offsetSamples, where Unity copies the clip's samples
		/// from that offset.
		/// </summary>
		public bool GetData(float[] data, int offsetSamples)
		{
			Array.Clear(data, 0, data.Length);
			return true;
		}
	}

	public class AnimationClip : Object
	{
		internal float lengthValue = 1f;
		public float length { get { return lengthValue; } }
	}

	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Microphone
	{
		public static string[] devices { get { return new string[0]; } }
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			Debug.LogError("Microphone.Start: no microphone device " + deviceName);
			return null;
		}
		public static int GetPosition(string deviceName) { return 0; }
		public static void End(string deviceName) { }
	}
}
