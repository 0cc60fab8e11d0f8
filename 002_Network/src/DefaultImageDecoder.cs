/*
 * Decodes PNG or JPG bytes into a texture wrapped in a TexturePtr.
 */
using UnityEngine;

using ResourceManager;

public class DefaultImageDecoder
{
	#region DecodeFunctions
	public static bool Decode(byte[] _Bytes, bool _Readable, out TexturePtr _Result)
	{
		_Result = null;
		if (!_Bytes.IsPNG() && !_Bytes.IsJPG())
		{
			return false;
		}
		// LoadImage resizes this 2×2 placeholder; it is destroyed if decoding fails.
		Texture2D image = new Texture2D(2, 2, TextureFormat.RGB24, false);
		// Passing !_Readable marks the texture non-readable when CPU access is not needed.
		if (!image.LoadImage(_Bytes, !_Readable))
		{
			Object.Destroy(image);
			return false;
		}
		_Result = new TexturePtr(image, _Bytes.GetFormat(), TexturePtr.DestroyCallback);
		return true;
	}
	#endregion
}
