using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The built-in BMP file type, so that it can be found among the file types by its interface.
/// </summary>
internal interface IBmpFileType
    : IFileType,
      IObjectRef,
      IInternalImpl
{
}
