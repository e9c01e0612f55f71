/*
 * Declares a layer resource, which exposes only its size in device-independent units.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd9069b-12e2-11dc-9fed-001143a055f9")]
    public interface ILayer
        : IResource
    {
        SizeFloat Size { get; }
    }
}
