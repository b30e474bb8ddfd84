// Stand-in for the Unity engine's assets: textures keep their bytes (a blank texture encodes to a
// blank PNG of its size), audio clips and sources keep their state; nothing is drawn or heard.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		byte[] png;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Keeps the bytes; a PNG's size is read from its header.</summary>
		public bool LoadImage(byte[] data)
		{
			png = data;
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		public void Apply() { }
		/// <summary>Nothing is rendered: the screen reads back as a blank image of this texture's size.</summary>
		public void ReadPixels(Rect source, int destX, int destY) => png = null;
		public byte[] EncodeToPNG() => png != null && png.Length > 0 ? png : Blank(width, height);

		static byte[] Blank(int w, int h)
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < h; y++) z.Write(new byte[1 + w * 4], 0, 1 + w * 4);
			var file = new MemoryStream();
			file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(file, "IHDR", BigEndian(w, h, 0x08060000, 0), 13);
			Chunk(file, "IDAT", raw.ToArray(), (int)raw.Length);
			Chunk(file, "IEND", new byte[0], 0);
			return file.ToArray();
		}
		static byte[] BigEndian(params int[] values)
		{
			var b = new byte[values.Length * 4];
			for (int i = 0; i < b.Length; i++) b[i] = (byte)(values[i / 4] >> (24 - 8 * (i % 4)));
			return b;
		}
		static void Chunk(Stream s, string type, byte[] data, int length)
		{
			var body = new byte[4 + length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, length);
			s.Write(BigEndian(length), 0, 4);
			s.Write(body, 0, body.Length);
			uint c = 0xFFFFFFFF;
			foreach (byte x in body)
			{
				c ^= x;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			s.Write(BigEndian((int)~c), 0, 4);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		/// <summary>The last clip played as a one-shot.</summary>
		public AudioClip lastShot { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		public void PlayOneShot(AudioClip shot) => lastShot = shot;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
}
