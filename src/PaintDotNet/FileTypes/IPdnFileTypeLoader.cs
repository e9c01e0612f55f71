using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The loader of the program's own format, which also reads the thumbnail stored in a file.
/// </summary>
internal interface IPdnFileTypeLoader
    : IFileTypeLoader,
      IFileTypeThumbnailLoader,
      IObjectRef,
      IInternalImpl
{
}
