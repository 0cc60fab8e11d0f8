/*
 * Drives CacheManager's cache in a fresh temporary folder with its file limit lowered to 3 through
 * private static fields. The test pushes four files, pumps the main-thread queue until each hash
 * is indexed, checks that the oldest two are trimmed, then reads a file back and checks that a
 * missing file fails.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

public class CacheTests
{
	/// <summary>Runs the main thread's cache updates until the condition holds.</summary>
	private static void Pump(Func<bool> _Condition)
	{
		// Gives up to 500 rounds of 5 ms, about 2.5 s of sleep, before the final assert fails the
		// test.
		for (int i = 0; i < 500 && !_Condition(); i++)
		{
			CacheManager.UpdateCacheQueue();
			Thread.Sleep(5);
		}
		Assert.True(_Condition());
	}

	[Fact]
	public void FilesAreCachedIndexedTrimmedAndLoadedBack()
	{
		string _Dir = Path.Combine(Path.GetTempPath(), "cache-test-" + Guid.NewGuid().ToString("N"));
		// The folder field is static, so it stays set for any later test in the same process.
		typeof(CacheManager).GetField("m_TemporaryCacheData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, _Dir);
		typeof(CacheManager).GetField("CACHE_FILES_LIMIT", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 3);
		try
		{
			foreach (string _Name in new[] { "a", "b", "c", "d" })
			{
				CacheManager.PushCacheInQueue(_Name, new byte[] { (byte)_Name[0], 1, 2 }, "hash-" + _Name);
				Pump(() => CacheManager.GetCachedFileDataHash(_Name) == "hash-" + _Name);
				Thread.Sleep(20);
			}
			// Past the limit the older half goes: a and b, files and index entries.
			Pump(() => CacheManager.GetCachedFileUrl("a") == null && CacheManager.GetCachedFileUrl("b") == null);
			Assert.False(File.Exists(Path.Combine(_Dir, "imgcache", "a.png")));

			// Drops the in-memory index, so the next two lookups check what the cache kept beyond
			// it: c still indexed, a trimmed.
			typeof(CacheManager).GetField("m_LocalCache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Assert.Equal("hash-c", CacheManager.GetCachedFileDataHash("c"));
			Assert.Null(CacheManager.GetCachedFileDataHash("a"));

			CacheManager.LoadFileRequest _Request = new CacheManager.LoadFileRequest(CacheManager.GetCachedFileUrl("d"));
			CacheManager.LoadCachedImageData(_Request);
			Pump(() => _Request.Ready);
			Assert.True(_Request.Result);
			Assert.Equal(new byte[] { (byte)'d', 1, 2 }, _Request.Data);

			CacheManager.LoadFileRequest _Missing = new CacheManager.LoadFileRequest(Path.Combine(_Dir, "none.png"));
			CacheManager.LoadCachedImageData(_Missing);
			Pump(() => _Missing.Ready);
			Assert.False(_Missing.Result);
		}
		finally
		{
			Directory.Delete(_Dir, true);
		}
	}
}
