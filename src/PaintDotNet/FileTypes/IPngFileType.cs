using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The built-in PNG file type, whose loader and saver are typed.
/// </summary>
public interface IPngFileType
    : IFileType,
      IObjectRef,
      IInternalImpl
{
    new IPngFileTypeLoader CreateLoader();

    new IPngFileTypeSaver CreateSaver();
}
