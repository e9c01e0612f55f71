using System.Collections.Generic;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The file types that the program has, built in and from plugins.
/// </summary>
public interface IFileTypesService1
{
    IReadOnlyList<IFileTypeInfo> Infos { get; }
}
