using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// Implements IImagingObject by relaying to the wrapped reference, so it can stand wherever an
/// IImagingObject is expected.
/// </summary>
public interface IImagingObject
    : IObjectRef
{
}
