/*
 * Decodes a PIF container into a Unity texture. The file is read from its tail: the last 8 bytes
 * hold the header offset and a magic value, the header gives the image list offset, and the first
 * list entry describes a compressed RGB blob and an optional mask blob. Both blobs are loaded with
 * Texture2D.LoadImage. Without a mask the RGB texture is returned directly. Otherwise the shared
 * PifBatch material blits both into a temporary render texture, which is read back into an ARGB32
 * Texture2D.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class PifImageDecoder
{
	/// <summary>
	/// Packs four characters into an int with the first in the high byte; IsPIF compares it with
	/// the file's last four bytes as read by BitConverter.
	/// </summary>
	private const int MAGIC = ('P' << 24)|('R' << 16)|('R' << 8)|'1';

	private const int PIF_IMAGE_GRAYSCALE_MASK = 1;

	private const int MAXIMUM_IMAGE_SIZE = 16777216;

	/// <summary>
	/// Pack = 1 keeps the marshalled layouts byte-exact: the header is 12 bytes, the image
	/// descriptor 24, a list entry 28 and the tail 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	private struct PifHeader
	{
		public int Magic;
		public int Reserved;
		public int ImageListOffset;
	};

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	private struct PifImageDesc
	{
		public short width;
		public short Height;
		public int Flags;
		public int ImageOffs;
		public int ImageSize;
		public int MaskOffs;
		public int MaskSize;
	};

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	private struct PifImageList
	{
		public int NextOffs;
		public PifImageDesc Image;	
	};

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	private struct PifTailDescriptor
	{
		public int HeaderOffs;
		public int Magic;
	};
	
	/// <summary>
	/// Shared by every Decode call; both of its texture slots are overwritten on each call before
	/// the blit.
	/// </summary>
	static Material m_BlitMaterial;
	
	static PifImageDecoder()
	{
		m_BlitMaterial = new Material(Shader.Find("PifBatch"));
	}
	
	static public bool Decode(byte[] _Bytes, bool _Readable, out ResourceManager.TexturePtr _Result)
	{
		_Result = null;
		if (!IsPIF(_Bytes))
		{
			return false;
		}

		Texture2D _TextureRGB = null;
		Texture2D _TextureMask = null;
		RenderTexture _TemporaryRT = null;
		try
		{
			var _PifImageList = GetPifImageList(_Bytes);

			// skip too big images
			if (_PifImageList.Image.ImageSize <= 0 || _PifImageList.Image.ImageSize > MAXIMUM_IMAGE_SIZE)
			{
				Print.LogError("Pif image is too big: " + _PifImageList.Image.ImageSize);
				return false;
			}
	
			// parsing rgb data
			var _RgbBytes = new byte[_PifImageList.Image.ImageSize];
			System.Buffer.BlockCopy(_Bytes, _PifImageList.Image.ImageOffs, _RgbBytes, 0, _PifImageList.Image.ImageSize);
		
			_TextureRGB = new Texture2D(2, 2, TextureFormat.RGB24, false);
			// The RGB texture is marked non-readable when a mask follows, since it then only
			// serves as a blit source, or when the caller did not ask for a readable result.
			if (!_TextureRGB.LoadImage(_RgbBytes, _PifImageList.Image.MaskSize!=0 || !_Readable))
			{
				Print.LogError("Cant parse pif image RGB data");
				UnityEngine.Object.Destroy( _TextureRGB );
				return false;	
			}

			// if no mask -> simply return rgb without mask
			if (_PifImageList.Image.MaskSize == 0)
			{
				_Result = new ResourceManager.TexturePtr(_TextureRGB, TextureFormat.RGB24, ResourceManager.TexturePtr.DestroyCallback);
				return true;		
			}

			// if have mask - parse it too
			var _MaskBytes = new byte[_PifImageList.Image.MaskSize];
			System.Buffer.BlockCopy(_Bytes, _PifImageList.Image.MaskOffs, _MaskBytes, 0, _PifImageList.Image.MaskSize);
		
			_TextureMask = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			if (!_TextureMask.LoadImage(_MaskBytes, true))
			{
				UnityEngine.Object.Destroy( _TextureRGB );
				UnityEngine.Object.Destroy( _TextureMask );
				return false;
			}

			// blitting it all together to ARGB32
			m_BlitMaterial.SetTexture("_TextureRGB", _TextureRGB);
			m_BlitMaterial.SetTexture("_TextureMask", _TextureMask);

			// The output size comes from the descriptor's width and Height, not from the
			// dimensions of the decoded blobs.
			_TemporaryRT = RenderTexture.GetTemporary(_PifImageList.Image.width, _PifImageList.Image.Height, 0, RenderTextureFormat.ARGB32);

			// finally blit it to temporary render texture
			Graphics.Blit(null, _TemporaryRT, m_BlitMaterial);
			
			// copying it from render texture to new texture2d and release render texture
			_Result = new ResourceManager.TexturePtr(ConvertRenderTextureToTexture2D(_TemporaryRT, _Readable), TextureFormat.ARGB32, ResourceManager.TexturePtr.DestroyCallback);
			// The render texture is released only after ConvertRenderTextureToTexture2D has copied
			// its pixels out.
			RenderTexture.ReleaseTemporary(_TemporaryRT);
			
			// cleanup
			UnityEngine.Object.Destroy( _TextureRGB );
			UnityEngine.Object.Destroy( _TextureMask );
			
			return true;
		}
		catch (Exception e)
		{
			Print.LogError("Pif parsing exception: " + e.Message);
			Print.LogError(e.StackTrace);
			if (_TemporaryRT != null)
				RenderTexture.ReleaseTemporary(_TemporaryRT);
			UnityEngine.Object.Destroy( _TextureRGB );
			UnityEngine.Object.Destroy( _TextureMask );
			return false;
		}
	}

	static public bool IsPIF(byte[] _Data)
	{
		// Rejects data whose length is not a multiple of four, then compares the last four bytes
		// with MAGIC.
		if (_Data == null || _Data.Length < 4 || _Data.Length % 4 != 0) 
		{
			return false;
		}
		
		return MAGIC == System.BitConverter.ToInt32(_Data, _Data.Length - 4);
	}
	
	static public TextureFormat GetFormat(byte[] _Data)
	{
		var _PifImageList = GetPifImageList(_Data);
		// A zero mask offset means no mask and gives RGB24; otherwise it gives ARGB32, the format
		// Decode produces after blitting the mask.
		return _PifImageList.Image.MaskOffs == 0 ? TextureFormat.RGB24 : TextureFormat.ARGB32;
	}
	
	static PifImageList GetPifImageList(byte[] _Data)
	{
		try
		{
			// get tail descriptor with header offset
			var _TailDesc = Utility.StructFromBytes<PifTailDescriptor>(_Data, _Data.Length - Marshal.SizeOf(typeof(PifTailDescriptor)));

			if (_TailDesc.Magic != MAGIC)

			{ 
				Print.LogError("Couldn't parse pif tail, magic: " + _TailDesc.Magic); 
				return new PifImageList(); 
			}

			// get header with image list offset
			var _Header = Utility.StructFromBytes<PifHeader>(_Data, _TailDesc.HeaderOffs);
			if (_Header.Magic != MAGIC)
			{
				Print.LogError("Couldn't parse pifHeader, magic: " + _Header.Magic); 
				return new PifImageList(); 
			}

			// get and return image list from offset in _Header
			return Utility.StructFromBytes<PifImageList>(_Data, _Header.ImageListOffset);
		}
		catch (Exception _Exception)
		{
			Print.LogError("Pif image list parsing exception: " + _Exception.Message);
			Print.LogError(_Exception.StackTrace);
			return new PifImageList();
		}
	}

	static Texture2D ConvertRenderTextureToTexture2D(RenderTexture _RenderTexture, bool _Readable)
	{
		Texture2D _Texture2D = new Texture2D(_RenderTexture.width, _RenderTexture.height, TextureFormat.ARGB32, false);
		
		// ReadPixels reads from RenderTexture.active, so the source is made active for the copy
		// and the previous target is restored afterwards.
		RenderTexture _PreviousRenderTexture = RenderTexture.active;
		
		RenderTexture.active = _RenderTexture;
		
		_Texture2D.ReadPixels(new Rect(0, 0, _Texture2D.width, _Texture2D.height), 0, 0);
		// Uploads without mipmaps; passing !_Readable as makeNoLongerReadable drops the CPU-side
		// copy unless the caller needs pixel access.
		_Texture2D.Apply(false, !_Readable);
		
		RenderTexture.active = _PreviousRenderTexture;
		
		return _Texture2D;
	}
}
