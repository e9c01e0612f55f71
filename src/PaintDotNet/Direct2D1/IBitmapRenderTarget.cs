using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// A device-dependent resource that is an implementation of a render target
    /// for which you can retrieve the target bitmap object. 
    /// </summary>
    [NativeInterfaceID("2cd90695-12e2-11dc-9fed-001143a055f9")]
    public interface IBitmapRenderTarget
        : IRenderTarget
    {
        /// <summary>
        /// The bitmap this target draws into, which can then be drawn elsewhere.
        /// </summary>
        IDeviceBitmap Bitmap { get; }
    }
}
