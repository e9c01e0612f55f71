/*
 * Requirements for creating a device context: permission to use hardware, a preferred adapter,
 * creation flags, a minimum feature level, the required features, precisions and DXGI formats as
 * flag masks, and the target pixel format. Consumers read these through the getter-only view,
 * while the Init view sets the same values.
 */
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;

namespace PaintDotNet.Direct2D1
{
    internal interface IDeviceContextParameters
    {
        bool AllowHardwareDevice { get; }
        IDxgiAdapter? PreferredHardwareAdapter { get; }
        D3D11CreateDeviceFlag CreateDeviceFlag { get; }
        D3DFeatureLevel MinFeatureLevel { get; }
        DeviceFeatureMask RequiredDeviceFeatures { get; }
        DeviceContextOptions DeviceContextOptions { get; }
        BufferPrecisionMask RequiredBufferPrecisions { get; }
        DxgiFormatMask RequiredDxgiFormats { get; }
        DevicePixelFormat TargetPixelFormat { get; }
    }

    /// <summary>
    /// Re-declares each property with a setter, hiding the getter-only members, so code holding
    /// this view can fill in every requirement before a consumer reads them.
    /// </summary>
    internal interface IDeviceContextParametersInit
        : IDeviceContextParameters
    {
        bool AllowHardwareDevice { get; set; }
        IDxgiAdapter? PreferredHardwareAdapter { get; set; }
        D3D11CreateDeviceFlag CreateDeviceFlag { get; set; }
        D3DFeatureLevel MinFeatureLevel { get; set; }
        DeviceFeatureMask RequiredDeviceFeatures { get; set; }
        DeviceContextOptions DeviceContextOptions { get; set; }
        BufferPrecisionMask RequiredBufferPrecisions { get; set; }
        DxgiFormatMask RequiredDxgiFormats { get; set; }
        DevicePixelFormat TargetPixelFormat { get; set; }
    }
}
