/*
 * Declares the queries a text renderer answers about its drawing target: the current transform,
 * pixels per DIP, and whether pixel snapping is disabled.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
namespace PaintDotNet.DirectWrite
{
    [NativeInterfaceID("eaf3a2da-ecf4-4d24-b644-b34f6842024b")]
    public interface IPixelSnapping
        : IDirectWriteObject,
          IObjectRef
    {
        MatrixFloat GetCurrentTransform(System.IntPtr clientDrawingContext);
        float GetPixelsPerDip(System.IntPtr clientDrawingContext);
        bool IsPixelSnappingDisabled(System.IntPtr clientDrawingContext);
    }
}
