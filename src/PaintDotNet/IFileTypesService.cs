using System.Collections.Generic;

namespace PaintDotNet;

/// <summary>
/// The classic file types service: the file types in the program's order, and the first of them
/// that loads (or saves) a given extension, or null when none does.
/// </summary>
internal interface IFileTypesService
{
    IReadOnlyList<IFileTypeInfo> FileTypes { get; }

    IFileTypeInfo? FindFileTypeForLoadingExtension(string ext);

    IFileTypeInfo? FindFileTypeForSavingExtension(string ext);
}
