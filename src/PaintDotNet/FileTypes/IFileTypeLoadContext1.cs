using System.IO;

namespace PaintDotNet.FileTypes;

/// <summary>
/// What a loader works with: the stream to read, the factory to make the document with, and a bag
/// for the save options it finds in the file.
/// </summary>
public interface IFileTypeLoadContext1
{
    IFileTypeDocumentFactory Factory { get; }

    Stream Input { get; }

    IFileTypePropertyBag MetadataForSaveOptions { get; }
}
