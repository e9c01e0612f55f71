using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The built-in JPEG file type, whose loader and saver are typed.
/// </summary>
public interface IJpegFileType
    : IFileType,
      IObjectRef,
      IInternalImpl
{
    new IJpegFileTypeLoader CreateLoader();

    new IJpegFileTypeSaver CreateSaver();
}
