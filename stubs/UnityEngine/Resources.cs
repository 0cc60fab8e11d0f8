// Stand-in for the Unity engine's asset loading (Resources, TextAsset, Texture, Texture2D): reads the files under
// Resources/ in the output folder (002_Network/Resources in the repo). Text files load as TextAsset, PNG/JPEG as a
// Texture2D sized from its header, a ScriptableObject type from a JSON file of the same name.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public readonly byte[] bytes;
		public TextAsset(byte[] _Bytes) { bytes = _Bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0 }
	public enum ScaleMode { ScaleToFit }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		public Texture2D(int _Width, int _Height) : this(_Width, _Height, TextureFormat.RGBA32, true) { }
		public Texture2D(int _Width, int _Height, TextureFormat _Format, bool _Mipmap)
		{
			width = _Width; height = _Height; format = _Format;
		}

		/// <summary>Takes a PNG or JPEG; the size comes from its header. False when the data is neither.</summary>
		public bool LoadImage(byte[] _Data, bool _MarkNonReadable = false)
		{
			int w, h;
			if (!ImageHeader.TryGetSize(_Data, out w, out h)) return false;
			width = w; height = h;
			return true;
		}

		/// <summary>Copies from the active render texture (the renderer's work: the size is kept, no pixels).</summary>
		public void ReadPixels(Rect _Source, int _DestX, int _DestY) { }
		public void Apply(bool _UpdateMipmaps = true, bool _MakeNoLongerReadable = false) { }
	}

	internal static class ImageHeader
	{
		public static bool TryGetSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte m = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public static class Resources
	{
		/// <summary>The folder read; Resources/ beside the program unless set.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string _Path) { return Load(_Path, typeof(Object)); }
		public static T Load<T>(string _Path) where T : Object { return Load(_Path, typeof(T)) as T; }

		public static Object Load(string _Path, Type _Type)
		{
			string _Dir = Path.GetDirectoryName(Path.Combine(Root, _Path));
			if (!Directory.Exists(_Dir)) return null;
			string _Name = Path.GetFileName(_Path);
			string _File = Directory.GetFiles(_Dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == _Name);
			if (_File == null) return null;
			byte[] _Bytes = File.ReadAllBytes(_File);
			string _Ext = Path.GetExtension(_File).ToLowerInvariant();
			Object _Result;
			if (typeof(ScriptableObject).IsAssignableFrom(_Type) && _Type != typeof(ScriptableObject))
			{
				_Result = (Object)JsonSerializer.Deserialize(_Bytes, _Type, new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
			}
			else if (_Ext == ".png" || _Ext == ".jpg" || _Ext == ".jpeg")
			{
				Texture2D _Texture = new Texture2D(2, 2);
				_Texture.LoadImage(_Bytes);
				_Result = _Texture;
			}
			else
			{
				_Result = new TextAsset(_Bytes);
			}
			if (_Result != null) _Result.name = _Name;
			return _Type.IsInstanceOfType(_Result) ? _Result : null;
		}

		/// <summary>Every asset of the type in the folder, in file name order.</summary>
		public static T[] LoadAll<T>(string _Path) where T : Object
		{
			string _Dir = Path.Combine(Root, _Path);
			if (!Directory.Exists(_Dir)) return new T[0];
			return Directory.GetFiles(_Dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(Path.Combine(_Path, Path.GetFileNameWithoutExtension(f)), typeof(T)) as T).Where(a => a != null).ToArray();
		}

		public static void UnloadUnusedAssets() { GC.Collect(); }
		/// <summary>Does nothing: the stand-in's assets hold no engine-side data to free.</summary>
		public static void UnloadAsset(Object _Asset) { }
	}
}
