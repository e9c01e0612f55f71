/*
 * Caches byte arrays derived from plugin files, both in memory per path and on disk in a "Plugins"
 * folder under the per-version app cache. GetOrCreateRawData keeps one lazy result per path,
 * compared case-insensitively. On its first evaluation it checks whether caching is allowed and
 * names a cache file from the source's identity, length and CRC-32. It then either writes freshly
 * created data behind a CRC header or reads and verifies an existing file. A critical section
 * keyed by the cache file name serializes that work. Damaged files are deleted, with at most three
 * cache attempts before the callback is used directly.
 */
using System.Collections.Concurrent;
using System.Reflection;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.IO;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;
using PaintDotNet.Threading;

namespace PaintDotNet.AppModel;

internal sealed class PluginRawDataCache
{
    /// <summary>
    /// 100L &lt;&lt; 20 is 104,857,600 bytes. The limit covers the whole cache file, including the
    /// 4-byte CRC header.
    /// </summary>
    private const long maxRawLength = 100L << 20; // 100MB

    public static PluginRawDataCache Instance { get; } = new PluginRawDataCache();

    private readonly string cacheDir = GetCacheDir();
    /// <summary>
    /// Entries are keyed by path alone, so the data type and callback of the first caller for a
    /// path decide the result for every later caller.
    /// </summary>
    private readonly ConcurrentDictionary<string, LazyResult<byte[]>> pathToLazyRawDataMap = ConcurrentDictionaryUtil.Create<string, LazyResult<byte[]>>(StringComparer.OrdinalIgnoreCase, ConcurrencyLevel.Loadtime);

    private PluginRawDataCache()
    {
    }

    private static string GetCacheDir()
    {
        return Path.Combine(FileSystemService.Instance.PerVersionAppCacheDir, "Plugins");
    }

    public byte[] GetOrCreateRawData(
        PluginRawDataType rawDataType,
        string filePath,
        Func<byte[]> createRawDataFn)
    {
        // GetOrAdd may run its factory more than once under contention, but only the stored
        // LazyResult has its Value read, so the work runs once per path.
        var lazyResult = pathToLazyRawDataMap.GetOrAdd(
            filePath,
            filePath => LazyResult.New(() => GetOrCreateRawDataImpl(rawDataType, filePath, createRawDataFn)));

        return lazyResult.Value;
    }

    private byte[] GetOrCreateRawDataImpl(
        PluginRawDataType rawDataType,
        string filePath,
        Func<byte[]> createRawDataFn)
    {
        using var activity = Systrace.BeginEvent($"{nameof(PluginRawDataCache)}::{nameof(GetOrCreateRawData)}({filePath})");
        return GetRawDataFromDiskCacheOrCreate(rawDataType, filePath, createRawDataFn, 3);
    }

    private byte[] GetRawDataFromDiskCacheOrCreate(
        PluginRawDataType rawDataType,
        string filePath,
        Func<byte[]> createRawDataFn,
        int retries)
    {
        // Retries count down from 3. At zero the cache is skipped entirely.
        if (retries == 0)
        {
            return createRawDataFn();
        }

        if (!CanUseCacheForFile(rawDataType, filePath))
        {
            return createRawDataFn();
        }

        if (Path.GetFileName(filePath) is not string fileName)
        {
            throw new ArgumentException($@"'{filePath}' does not have a file name", nameof(filePath));
        }

        // When TryCreate yields null, the data is created directly without touching the cache.
        using var fileStream = FileStreamUtil.TryCreate(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);

        if (fileStream is null)
        {
            return createRawDataFn();
        }

        long rawFileLength = fileStream.Length;
        string fileNameWithoutExtension;

        switch (rawDataType)
        {
            case PluginRawDataType.Assembly:

                AssemblyName assemblyName = AssemblyName.GetAssemblyName(filePath);
                fileNameWithoutExtension = $@"{assemblyName.Name}_{assemblyName.Version}";
                break;

            case PluginRawDataType.Other:

                fileNameWithoutExtension = Path.GetFileName(filePath);
                break;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(rawDataType, nameof(rawDataType));
        }

        var rawFileCrc = Crc32Util.FromStream(fileStream);
        string cacheFileName = FormattableString.Invariant($@"{fileNameWithoutExtension}_{rawFileLength}_{rawFileCrc:X8}.bin");

        // The name joins the type's full name and the cache file name, so only work on the same
        // cache file contends. The lock is held until the method returns, covering both the write
        // and the read paths.
        using var mutexCriticalsection = new MutexCriticalSection(false, GetType().FullName + "." + cacheFileName);

        using var _ = mutexCriticalsection.UseLock();

        string cacheDir = this.cacheDir;
        Directory.CreateDirectory(cacheDir);

        string cacheFilePath = Path.Combine(cacheDir, cacheFileName);

        if (!File.Exists(cacheFilePath))
        {
            var rawData = createRawDataFn();
            // Data that would exceed the limit once the 4-byte header is added is returned without
            // being cached.
            if (rawData.Length + sizeof(uint) > maxRawLength)
            {
                return rawData;
            }

            // The CRC of the data, not of the source file, is stored so that a later read can
            // detect a truncated or damaged cache file.
            using var rawDataStream = new MemoryStream(rawData, false);
            var rawDataCrc = Crc32Util.FromStream(rawDataStream);

            using var cacheFileStream = FileStreamUtil.TryCreate(cacheFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);

            if (cacheFileStream is null)
            {
                return createRawDataFn();
            }

            // The file layout is a 4-byte CRC followed by the raw bytes.
            cacheFileStream.WriteUInt32(rawDataCrc);
            cacheFileStream.Write(rawData, 0, rawData.Length);

            return rawData;
        }
        else
        {
            using var cacheFileStream = new FileStream(cacheFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

            if (cacheFileStream is null)
            {
                return createRawDataFn();
            }

            // An oversize file is deleted, and the data is built without caching.
            if (cacheFileStream.Length > maxRawLength)
            {
                cacheFileStream.Close();
                FileSystem.TryDeleteFile(cacheFilePath);
                return createRawDataFn();
            }

            // This length still includes the 4-byte header, which is subtracted when the array is
            // sized below.
            int rawDataLength = (int)cacheFileStream.Length;

            // A file shorter than the header is deleted, and the lookup is retried with one fewer
            // attempt.
            uint? recordRawDataCrc = cacheFileStream.TryReadUInt32();
            if (recordRawDataCrc is null)
            {
                cacheFileStream.Close();
                FileSystem.TryDeleteFile(cacheFilePath);
                return GetRawDataFromDiskCacheOrCreate(rawDataType, filePath, createRawDataFn, retries - 1);
            }

            // The position just past the header is saved so the stream can rewind to the payload
            // after the CRC pass has read to the end.
            long offset = cacheFileStream.Position;
            var computedRawDataCrc = Crc32Util.FromStream(cacheFileStream);
            if (recordRawDataCrc != computedRawDataCrc)
            {
                cacheFileStream.Close();
                FileSystem.TryDeleteFile(cacheFilePath);
                return GetRawDataFromDiskCacheOrCreate(rawDataType, filePath, createRawDataFn, retries - 1);
            }

            cacheFileStream.Position = offset;

            // For a 1004-byte file the position is 4, so a 1000-byte array is filled.
            var rawData = new byte[rawDataLength - (int)cacheFileStream.Position];
            cacheFileStream.ReadExactly(rawData);
            return rawData;
        }
    }

    /// <summary>
    /// Non-assembly files are always cacheable. Assemblies inside the application directory are
    /// cacheable only when EnablePatchedAssemblyCache is on, and assemblies elsewhere always are. A
    /// path that fails the directory check is never cached.
    /// </summary>
    private static bool CanUseCacheForFile(PluginRawDataType rawDataType, string filePath)
    {
        if (rawDataType == PluginRawDataType.Other)
        {
            // if this is an auxiliary file -- i.e., not an assembly file -- then we can always use the cache
            return true;
        }

        string appDirPath = PdnInfo.ApplicationDir;
        string filePathFull = Path.GetFullPath(filePath);

        bool isInAppDir;
        try 
        {
            isInAppDir = PathUtil.IsPathInDirectory(appDirPath, filePathFull, true);
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            // path totally invalid. don't cache over it?
            return false;
        }

        if (isInAppDir)
        {
            return AppSettings.Instance.Plugins.EnablePatchedAssemblyCache.Value;
        }
        else
        {
            return true;
        }
    }
}
