using System.Collections.Generic;

namespace PaintDotNet.FileTypes;

/// <summary>
/// What a file type says of itself: the extensions it loads and saves (with the leading dot; the
/// first save extension is the default), and what its saver can do.
/// </summary>
public interface IFileTypeInfoOptionsCommon1
{
    IReadOnlyList<string> LoadExtensions { get; }

    IReadOnlyList<string> SaveExtensions { get; }

    /// <summary>
    /// Whether saving has options that the user can set.
    /// </summary>
    bool IsSavingConfigurable { get; }

    /// <summary>
    /// Whether the saver keeps the layers; if not, the document is flattened before it is saved.
    /// </summary>
    bool SupportsSavingLayers { get; }

    /// <summary>
    /// Whether the file type's loader and saver stop with an OperationCanceledException when
    /// asked to cancel.
    /// </summary>
    bool SupportsCancellationExceptions { get; }
}
