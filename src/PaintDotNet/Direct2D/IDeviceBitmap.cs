using System;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A bitmap on a render target's device (ID2D1Bitmap).
    /// </summary>
    [NativeInterfaceID("a2296057-ea42-4099-983b-539fb6505426")]
    public interface IDeviceBitmap
        : IDeviceResource
    {
        /// <summary>
        /// The size of the bitmap in device pixels.
        /// </summary>
        SizeInt32 PixelSize { get; }

        /// <summary>
        /// Copies pixels from memory into the bitmap: rows <paramref name="stride"/> bytes apart,
        /// starting at <paramref name="srcData"/>, into <paramref name="dstRect"/> (the whole bitmap
        /// when it is null).
        /// </summary>
        void CopyFromMemory(RectInt32? dstRect, IntPtr srcData, int stride);
    }
}
