/*
 * Exception for DxgiError.DeviceReset: each constructor fixes that code as the HResult in
 * DxgiException and forwards any message and inner exception.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiDeviceResetException
    : DxgiException
{
    public DxgiDeviceResetException()
        : base(DxgiError.DeviceReset)
    {
    }

    public DxgiDeviceResetException(string? message)
        : base(DxgiError.DeviceReset, message)
    {
    } 

    public DxgiDeviceResetException(Exception innerException)
        : base(DxgiError.DeviceReset, innerException)
    {
    }

    public DxgiDeviceResetException(string? message, Exception innerException)
        : base(DxgiError.DeviceReset, message, innerException)
    {
    }
}
