/*
 * Inflates a slice of a byte array with SharpZipLib's InflaterInputStream and returns the expanded
 * bytes, or logs the error and returns null if decompression throws.
 */
using UnityEngine;

using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

public class Compressor
{
    public static byte[] Decompress(byte[] _Bytes, int _Offset, int _Count)
    {
        try
        {
            using (var Stream = new InflaterInputStream(new MemoryStream(_Bytes, _Offset, _Count)))
            {
                MemoryStream memoryStream = new MemoryStream();
                // The output length is not known in advance, so the stream is drained in 4096-byte
                // chunks into a growing MemoryStream until Read returns 0.
                byte[] Buffer = new byte[4096];
                while (true)
                {
                    int bytesRead = Stream.Read(Buffer, 0, Buffer.Length);
                    if (bytesRead > 0)
                    {
                        memoryStream.Write(Buffer, 0, bytesRead);
                    }
                    else
                    {
                        break;
                    }
                }
                return memoryStream.ToArray();
            }
        }
        catch (System.Exception Exception)
        {
            Print.LogError("Exception while decompressing:\n" + Exception.ToString());
        }

        // Reached only through the catch block, so callers must handle a null result.
        return null;
    }
}
