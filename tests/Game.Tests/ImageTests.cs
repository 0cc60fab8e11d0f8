/*
 * Checks image decoding on hand-built byte data: zlib inflation from an offset, format detection
 * for JPEG, PNG and the container format with an optional mask, and decoding into textures. Two
 * helpers build the inputs. Pif wraps any bytes as RGB data with an optional mask, a header and a
 * tail that points back to the header. The decode test corrupts these inputs to see each one
 * rejected.
 */
using System;
using System.IO;
using System.IO.Compression;
using ResourceManager;
using UnityEngine;
using Xunit;

public class ImageTests
{
	private const int MAGIC = ('P' << 24) | ('R' << 16) | ('R' << 8) | '1';

	/// <summary>A PNG signature and IHDR chunk: size and colour type, no pixel data.</summary>
	private static byte[] Png(int _Width, int _Height, byte _ColourType)
	{
		byte[] _B = new byte[33];
		new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(_B, 0);
		// PNG stores the size big-endian at offsets 16 to 23; only the low two bytes of each value
		// are written, so sizes stay below 65536.
		_B[18] = (byte)(_Width >> 8); _B[19] = (byte)_Width;
		_B[22] = (byte)(_Height >> 8); _B[23] = (byte)_Height;
		// Bit depth 8, then the colour type: 2 gives RGB24 and 6 gives ARGB32 in the asserts
		// below.
		_B[24] = 8; _B[25] = _ColourType;
		return _B;
	}

	/// <summary>RGB data, optional mask, header, one image-list entry, tail.</summary>
	private static byte[] Pif(byte[] _Rgb, byte[] _Mask, short _Width, short _Height, int _ImageSize = -1)
	{
		MemoryStream _S = new MemoryStream();
		BinaryWriter _W = new BinaryWriter(_S);
		_W.Write(_Rgb);
		// The mask offset is where the mask starts after the RGB data, or 0 when there is none.
		int _MaskOffs = _Mask == null ? 0 : (int)_S.Position;
		if (_Mask != null) _W.Write(_Mask);
		while (_S.Position % 4 != 0) _W.Write((byte)0);
		// The header starts on a 4-byte boundary after zero padding; a 33-byte PNG is padded to
		// 36.
		int _Header = (int)_S.Position;
		// _Header + 12 points past these three 4-byte fields to the image-list entry.
		_W.Write(MAGIC); _W.Write(0); _W.Write(_Header + 12);
		_W.Write(0); _W.Write(_Width); _W.Write(_Height); _W.Write(0); _W.Write(0); _W.Write(_ImageSize < 0 ? _Rgb.Length : _ImageSize);
		_W.Write(_MaskOffs); _W.Write(_Mask == null ? 0 : _Mask.Length);
		// The tail holds the header's offset followed by the tag again.
		_W.Write(_Header); _W.Write(MAGIC);
		return _S.ToArray();
	}

	[Fact]
	public void CompressorInflatesZlibData()
	{
		byte[] _Data = new byte[10000];
		for (int i = 0; i < _Data.Length; i++) _Data[i] = (byte)(i % 7);
		MemoryStream _Out = new MemoryStream();
		// Two extra bytes precede the zlib stream: decompressing from offset 2 gives the data
		// back, while from 0 it gives null.
		_Out.Write(new byte[] { 9, 9 });
		// leaveOpen keeps _Out usable after the zlib stream is disposed and flushed.
		using (ZLibStream _Z = new ZLibStream(_Out, CompressionLevel.Optimal, true)) _Z.Write(_Data);
		byte[] _Packed = _Out.ToArray();
		Assert.Equal(_Data, Compressor.Decompress(_Packed, 2, _Packed.Length - 2));
		Assert.Null(Compressor.Decompress(_Packed, 0, _Packed.Length));
	}

	[Fact]
	public void FormatsAreDetected()
	{
		byte[] _Jpg = { 0xff, 0xd8, 0xff, 0xe0 };
		Assert.True(ImageUtility.IsValid(_Jpg) && ImageUtility.IsJPG(_Jpg));
		Assert.Equal(TextureFormat.RGB24, ImageUtility.GetFormat(_Jpg));
		Assert.Equal(TextureFormat.RGB24, ImageUtility.GetFormat(Png(4, 4, 2)));
		Assert.Equal(TextureFormat.ARGB32, ImageUtility.GetFormat(Png(4, 4, 6)));
		Assert.False(ImageUtility.IsValid(new byte[] { 1, 2, 3, 4 }) || ImageUtility.IsValid(null));
		Assert.True(ImageUtility.IsPIF(Pif(Png(2, 2, 2), null, 2, 2)));
		Assert.Equal(TextureFormat.ARGB32, ImageUtility.GetFormat(Pif(Png(2, 2, 2), Png(2, 2, 0), 2, 2)));
	}

	[Fact]
	public void ImagesDecodeToTextures()
	{
		TestSetup.StartGame();
		Assert.True(ImageUtility.Decode(Png(16, 8, 6), true, out TexturePtr _Png));
		Assert.Equal((16, 8, TextureFormat.ARGB32), (_Png.Texture.width, _Png.Texture.height, _Png.Format));

		Assert.True(ImageUtility.Decode(Pif(Png(20, 10, 2), null, 20, 10), true, out TexturePtr _Rgb));
		Assert.Equal((20, 10, TextureFormat.RGB24), (_Rgb.Texture.width, _Rgb.Texture.height, _Rgb.Format));

		// The entry's 64 by 32 size wins over the 20 by 10 image inside, and the mask makes the
		// result ARGB32.
		Assert.True(ImageUtility.Decode(Pif(Png(20, 10, 2), Png(20, 10, 0), 64, 32), false, out TexturePtr _Masked));
		Assert.Equal((64, 32, TextureFormat.ARGB32), (_Masked.Texture.width, _Masked.Texture.height, _Masked.Format));
		Texture2D _Texture = _Masked.Texture;
		_Masked.Destroy();
		EngineDriver.Step();
		// Unity's overloaded == reports the destroyed texture as null after the frame.
		Assert.True(_Texture == null);

		// An image size one more than 2^24 is refused.
		Assert.False(PifImageDecoder.Decode(Pif(Png(20, 10, 2), null, 20, 10, 16777217), true, out _));
		byte[] _BadHeader = Pif(Png(20, 10, 2), null, 20, 10);
		// The header begins at 36, so this flips the lowest byte of its leading tag, which is
		// written little-endian.
		_BadHeader[36] ^= 1;
		Assert.False(PifImageDecoder.Decode(_BadHeader, true, out _));
		// Zeroed bytes in place of the PNG are refused.
		Assert.False(PifImageDecoder.Decode(Pif(new byte[33], null, 20, 10), true, out _));
		Assert.False(ImageUtility.Decode(new byte[] { 1, 2, 3 }, true, out TexturePtr _None));
		// A failed decode leaves the out texture null.
		Assert.Null(_None);
	}
}
