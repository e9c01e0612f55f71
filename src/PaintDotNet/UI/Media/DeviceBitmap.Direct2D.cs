using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using PaintDotNet.Direct2D;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace PaintDotNet.UI.Media
{
    internal sealed partial class DeviceBitmap
    {
        /// <summary>
        /// Uploads the source in the form GetTargetFormat picks for it, at the source's resolution.
        /// A shareable bitmap that is already in that form is first offered to the device context
        /// as a shared bitmap over a read lock of its memory (which only a software context
        /// accepts); otherwise, or when the context refuses, the pixels are copied.
        /// </summary>
        protected override IDeviceImage CreateDirect2DResource(IServiceProvider services)
        {
            this.ReadPreamble();

            IDeviceContext deviceContext = services.GetRequiredService<IDeviceContext>();
            IBitmapSource bitmapSource = this.bitmapSourceRef
                ?? throw new InvalidOperationException($"{nameof(DeviceBitmap)} has no {nameof(BitmapSource)}");

            (PixelFormat pixelFormat, DxgiFormat dxgiFormat, AlphaMode alphaMode) = GetTargetFormat(bitmapSource.PixelFormat);
            DevicePixelFormat devicePixelFormat = new DevicePixelFormat(dxgiFormat, alphaMode);
            Vector2Double resolution = bitmapSource.Resolution;

            if (this.IsShareable
                && bitmapSource is IBitmap bitmap
                && bitmap.PixelFormat == pixelFormat)
            {
                try
                {
                    using IBitmapLock bitmapLock = bitmap.Lock(new RectInt32(Point2Int32.Zero, bitmap.Size), BitmapLockOptions.Read);
                    SharedBitmapProperties sharedProperties = new SharedBitmapProperties(
                        devicePixelFormat,
                        (float)resolution.X,
                        (float)resolution.Y);
                    return deviceContext.CreateSharedBitmap(bitmapLock, sharedProperties);
                }
                catch (Exception ex) when (ex is NotSupportedException or System.Runtime.InteropServices.COMException)
                {
                    // A hardware context cannot draw from system memory; the copy below serves it.
                }
            }

            BitmapProperties bitmapProperties = new BitmapProperties(
                devicePixelFormat,
                (float)resolution.X,
                (float)resolution.Y);

            if (bitmapSource.PixelFormat == pixelFormat)
            {
                return deviceContext.CreateBitmap(bitmapSource, bitmapProperties);
            }
            else
            {
                using IBitmapSource converted = bitmapSource.CreateFormatConverter(pixelFormat);
                return deviceContext.CreateBitmap(converted, bitmapProperties);
            }
        }
    }
}
