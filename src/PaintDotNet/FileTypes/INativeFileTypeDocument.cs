using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A read-only document in a pixel format that the program handles natively, whose colour
/// profile always exists.
/// </summary>
internal interface INativeFileTypeDocument
    : IReadOnlyFileTypeDocument,
      IObjectRef,
      IInternalImpl
{
    IColorProfile GetColorProfile();
}
