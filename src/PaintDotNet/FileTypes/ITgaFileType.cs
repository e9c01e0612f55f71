using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The built-in TGA file type, so that it can be found among the file types by its interface.
/// </summary>
internal interface ITgaFileType
    : IFileType,
      IObjectRef,
      IInternalImpl
{
}
