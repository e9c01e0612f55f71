/*
 * Wraps the bundled AVIF file type loaded from AvifFileType.dll, giving it a display name of "AV1
 * (AVIF)" and an AVIF-specific host. The constructors chain in order: wrap the host, build the
 * loader collection, create the inner file type, then derive options from its info.
 */
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.FileTypes.Avif;

namespace PaintDotNet.FileTypes;

internal sealed class AvifFileType : BundledFileType<AvifFileType>, IAvifFileType
{
    internal AvifFileType(IFileTypeHost host)
        : this(new BundledFileTypeCollection(new AvifFileTypeHost(host), "AvifFileType", "AvifFileType.dll"))
    {
    }

    private AvifFileType(BundledFileTypeCollection loader)
        : this(loader.CreateFileType())
    {
    }

    private AvifFileType(IFileType innerFileType)
        : base(innerFileType, "AV1 (AVIF)", CreateOptions(innerFileType.Info))
    {
    }

    private static FileTypeOptions CreateOptions(IFileTypeInfo info)
    {
        // Make '.avif' the first extension for both loading and saving.
        List<string> loadExtensions = [.. info.LoadExtensions];
        // Remove followed by Insert(0) moves ".avif" to the front, or adds it if it was absent;
        // for example [".heif", ".avif"] becomes [".avif", ".heif"]. The match is exact, so
        // ".AVIF" would not be moved.
        loadExtensions.Remove(".avif");
        loadExtensions.Insert(0, ".avif");
        List<string> saveExtensions = [.. info.SaveExtensions];
        saveExtensions.Remove(".avif");
        saveExtensions.Insert(0, ".avif");

        return info.CreateFileTypeOptions() with
        {
            LoadExtensions = loadExtensions,
            SaveExtensions = saveExtensions,
        };
    }
}
