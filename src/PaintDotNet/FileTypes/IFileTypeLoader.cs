using System.IO;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Reads a file into a new document.
/// </summary>
public interface IFileTypeLoader
    : IObjectRef,
      IInternalImpl
{
    IFileType FileType { get; }

    IFileTypeDocument Load(Stream input);

    IFileTypeDocument Load(IFileTypeLoadContext context);
}
