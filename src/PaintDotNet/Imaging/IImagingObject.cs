using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

// Members as forwarded by ImagingObjectProxy.cs.
public interface IImagingObject
    : IObjectRef
{
}
