/*
 * Exception for the DxgiError.DeviceHung code: each constructor passes that fixed code to
 * DxgiException, where it becomes the HResult, along with any message and inner exception.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiDeviceHungException
    : DxgiException
{
    public DxgiDeviceHungException()
        : base(DxgiError.DeviceHung)
    {
    }

    public DxgiDeviceHungException(string? message)
        : base(DxgiError.DeviceHung, message)
    {
    }

    public DxgiDeviceHungException(Exception innerException)
        : base(DxgiError.DeviceHung, innerException)
    {
    }

    public DxgiDeviceHungException(string? message, Exception innerException)
        : base(DxgiError.DeviceHung, message, innerException)
    {
    }
}
