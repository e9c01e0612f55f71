/*
 * Version-1 device bitmap: adds its creation options, color context and DXGI surface, plus a
 * map/unmap pair for direct pixel access.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("a898a84c-3873-4588-b08b-ebbf978df041")]
    public interface IDeviceBitmap1
        : IDeviceBitmap
    {
        BitmapOptions Options { get; }
        IColorContext GetColorContext();
        IDxgiSurface GetSurface();
        /// <summary>
        /// Each UnsafeMap is to be matched by Unmap; the mapped rect's memory is valid only between
        /// the two calls.
        /// </summary>
        UnsafeMappedRect UnsafeMap(BitmapMapOptions options);
        void Unmap();
    }
}
