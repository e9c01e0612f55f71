using System;
using System.Collections.Generic;

namespace PaintDotNet;

/// <summary>
/// A classic file type's options: the extensions it loads and saves (with the leading '.') and
/// what its saver can do. Set once with an object initializer; ToFrozen gives the copy a file type
/// keeps, which no later change to the caller's lists can reach.
/// </summary>
public sealed class FileTypeOptions
{
    private static readonly IReadOnlyList<string> noExtensions = Array.Empty<string>();

    public IReadOnlyList<string> LoadExtensions { get; init; } = noExtensions;

    public IReadOnlyList<string> SaveExtensions { get; init; } = noExtensions;

    public bool SupportsLayers { get; init; }

    public bool SupportsCancellation { get; init; }

    public bool IsFrozen { get; private init; }

    public FileTypeOptions ToFrozen()
    {
        if (this.IsFrozen)
        {
            return this;
        }

        return new FileTypeOptions()
        {
            LoadExtensions = [.. this.LoadExtensions],
            SaveExtensions = [.. this.SaveExtensions],
            SupportsLayers = this.SupportsLayers,
            SupportsCancellation = this.SupportsCancellation,
            IsFrozen = true,
        };
    }

    /// <summary>
    /// Whether the extension (with its leading '.') is one of the load extensions; case is ignored.
    /// </summary>
    public bool CanLoadExtension(string ext)
    {
        return IsExtensionListed(ext, this.LoadExtensions);
    }

    public bool CanSaveExtension(string ext)
    {
        return IsExtensionListed(ext, this.SaveExtensions);
    }

    private static bool IsExtensionListed(string? ext, IReadOnlyList<string> extensions)
    {
        if (string.IsNullOrEmpty(ext))
        {
            return false;
        }

        foreach (string listedExt in extensions)
        {
            if (string.Equals(ext, listedExt, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }
}
