using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Creates the software surface: a system-memory bitmap of the target size and pixel format,
    /// and a Direct2D device context that renders into it on the CPU.
    /// </summary>
    internal sealed partial class WarpDeviceContextHandler
    {
        private void CreateOrRecreate()
        {
            using var trace = Systrace.BeginEvent($"{nameof(WarpDeviceContextHandler)}::{nameof(CreateOrRecreate)}");

            Destroy();

            PixelFormat pixelFormat = this.targetPixelFormat.GetPixelFormat();
            if (!PixelFormats.IsSupported(in pixelFormat))
            {
                throw new NotSupportedException($"the target pixel format {this.targetPixelFormat} has no software bitmap format");
            }

            using (IImagingFactory imagingFactory = ImagingFactory.CreateRef())
            {
                this.targetBitmap = imagingFactory.CreateBitmap(this.targetSize, in pixelFormat);
            }

            this.deviceContext = PaintDotNet.Direct2D1.DeviceContext.FromBitmap(this.direct2DFactory, this.targetBitmap);

            this.targetDeviceBitmap = this.deviceContext.GetTarget().CastOrTransferRef<IDeviceBitmap>();
        }
    }
}
