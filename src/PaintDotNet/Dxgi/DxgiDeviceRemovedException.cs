/*
 * Exception carrying DxgiError.DeviceRemoved: every constructor sends that one code to
 * DxgiException as the HResult, adding an optional message and inner exception.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiDeviceRemovedException
    : DxgiException
{
    public DxgiDeviceRemovedException()
        : base(DxgiError.DeviceRemoved)
    {
    }

    public DxgiDeviceRemovedException(string? message)
        : base(DxgiError.DeviceRemoved, message)
    {
    } 

    public DxgiDeviceRemovedException(Exception innerException)
        : base(DxgiError.DeviceRemoved, innerException)
    {
    }

    public DxgiDeviceRemovedException(string? message, Exception innerException)
        : base(DxgiError.DeviceRemoved, message, innerException)
    {
    }
}
