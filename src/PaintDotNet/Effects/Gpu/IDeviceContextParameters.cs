/*
 * Lists what a device context must meet: whether hardware is allowed, minimum feature level,
 * options, required precisions and DXGI formats, and target pixel format.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct3D;

namespace PaintDotNet.Effects.Gpu
{
    internal interface IDeviceContextParameters
    {
        bool AllowHardwareDevice { get; }
        FeatureLevel MinFeatureLevel { get; }
        DeviceContextOptions DeviceContextOptions { get; }
        BufferPrecisionMask RequiredBufferPrecisions { get; }
        DxgiFormatMask RequiredDxgiFormats { get; }
        TargetPixelFormat TargetPixelFormat { get; }
    }
}
