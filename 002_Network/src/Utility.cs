using System;
using System.Runtime.InteropServices;

/// <summary>
/// (members are added as the files that call them come into the build)
/// </summary>
public static class Utility
{
	#region Binary
	/// <summary>
	/// Reads a struct of sequential layout from the bytes at the offset; throws when it does not fit.
	/// </summary>
	public static T StructFromBytes<T>(byte[] _Bytes, int _Offset) where T : struct
	{
		int _Size = Marshal.SizeOf(typeof(T));
		if (_Offset < 0 || _Offset + _Size > _Bytes.Length)
		{
			throw new ArgumentOutOfRangeException("_Offset", "No " + typeof(T).Name + " at offset " + _Offset);
		}
		GCHandle _Handle = GCHandle.Alloc(_Bytes, GCHandleType.Pinned);
		try
		{
			return (T)Marshal.PtrToStructure(_Handle.AddrOfPinnedObject() + _Offset, typeof(T));
		}
		finally
		{
			_Handle.Free();
		}
	}
	#endregion
}
