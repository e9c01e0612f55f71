/*
 * Internal imaging factory operations for buffering a bitmap source and wrapping an existing pixel
 * buffer as a bitmap. The factory is disposable.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Imaging;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    internal interface IImagingFactoryInternal
        : IDisposable
    {
        IBitmapSource CreateBufferedBitmap(IBitmapSource source, IBitmap buffer, int maxBufferHeightLog2);
        /// <summary>
        /// The pixel memory is passed as a raw pointer with a stride, and keepAlive is the object
        /// passed alongside it. Both DPI values default to 96.
        /// </summary>
        unsafe IBitmap CreateSharedBitmap(
            object keepAlive,
            int width,
            int height,
            in PixelFormat pixelFormat,
            void* pBuffer,
            int bufferStride,
            double dpiX = 96.0,
            double dpiY = 96.0);
    }
}
