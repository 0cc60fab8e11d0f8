/*
 * Identifies image byte arrays by their leading signature bytes or, for PIF, by a trailing magic
 * value. It uses that to pick a decoder and a texture format. Decode tries PifImageDecoder first
 * and DefaultImageDecoder second. GetFormat checks PIF, then PNG, then JPG, and falls back to
 * ARGB32. The PNG and JPG checks go through CompareSignature, a prefix match.
 */
using UnityEngine;

public static class ImageUtility
{
	static byte[] PNG_SIGNATURE = {137, 80, 78, 71, 13, 10, 26, 10};
	static byte[] JPG_SIGNATURE = {0xff, 0xd8, 0xff};
	static byte[] DEFAULT_UNITY_IMG_BYTES = {122, 120, 99, 122, 120, 99, 122, 120, 99};
	
	/// <summary>
	/// Returns true from the first decoder that succeeds. PifImageDecoder.Decode returns false at
	/// once when the trailer magic is absent, so non-PIF data falls through to DefaultImageDecoder;
	/// _Result stays null when both fail.
	/// </summary>
	public static bool Decode(byte[] _Bytes, bool _Readable, out ResourceManager.TexturePtr _Result)
	{
		_Result = null;
		if (PifImageDecoder.Decode(_Bytes, _Readable, out _Result))
		{
			return true;
		}
		if (DefaultImageDecoder.Decode(_Bytes, _Readable, out _Result))
		{
			return true;
		}
		return false;
	}
	public static bool IsPIF(byte[] _Source)
	{
		return PifImageDecoder.IsPIF(_Source);
	}
	public static bool IsJPG(this byte[] _Source) 
	{
		return CompareSignature(JPG_SIGNATURE, _Source);
	}
    public static bool IsPNG(this byte[] _Source) 
	{
		return CompareSignature(PNG_SIGNATURE, _Source);
	}
	
	public static bool IsValid(byte[] _Bytes) 
	{
		if (_Bytes == null)
		{
			return false;
		}
		return IsPNG(_Bytes) || IsJPG(_Bytes) || PifImageDecoder.IsPIF(_Bytes);
	}
	
	public static TextureFormat GetFormat(this byte[] _Bytes)
	{
		var _Def = TextureFormat.ARGB32;
		
		if (_Bytes == null)
			return _Def;

		if (IsPIF(_Bytes))
			return PifImageDecoder.GetFormat(_Bytes);
		
		if (IsPNG(_Bytes))
		{
			// Byte 25 is the PNG IHDR colour type: 8 signature bytes, 4 length, 4 chunk type, 4
			// width, 4 height and 1 bit depth come before it. Type 2 maps to RGB24 and 6 to
			// ARGB32; any other type, such as grayscale or palette, falls back to ARGB32.
			if (_Bytes.Length <= 25)
				return _Def;
			switch (_Bytes[25])
			{
			case (byte)PNG_FORMAT_MAP.RGB:	return TextureFormat.RGB24;
			case (byte)PNG_FORMAT_MAP.RGBA:	return TextureFormat.ARGB32;
			}
			return _Def;
		}
		
		if (IsJPG(_Bytes))
			return TextureFormat.RGB24;
		
		return _Def;
	}
	
	enum PNG_FORMAT_MAP : byte
	{
		RGB  = 2,
		RGBA = 6,
	}
	
	/// <summary>
	/// True only for an exact match of the whole array, so the length must equal that of
	/// DEFAULT_UNITY_IMG_BYTES.
	/// </summary>
	public static bool IsDefaultUnityImage(byte[] _Bytes)
	{
		if (_Bytes == null)
			return false;
		if (_Bytes.Length != DEFAULT_UNITY_IMG_BYTES.Length)
			return false;

		for (int i = 0; i < _Bytes.Length; ++i)
			if (_Bytes[i] != DEFAULT_UNITY_IMG_BYTES[i])
				return false;
		return true;
	}
	
	/// <summary>
	/// Matches the signature as a prefix: null input or input shorter than the signature returns
	/// false, and bytes after the signature are ignored.
	/// </summary>
	static bool CompareSignature(byte[] _Signature, byte[] _Source) 
	{
		if (_Source == null || _Source.Length < _Signature.Length)
		{
			return false;
		}
		
		for (int i= 0; i < _Signature.Length; ++i)
		{
			if (_Source[i] != _Signature[i]) 
			{
				return false;
			}
		}
		
		return true;
	}
	
	
}
