/*
 * Exception bound to DxgiError.InvalidCall. Every constructor fixes that code in the DxgiException
 * base, and they vary only by optional message and inner exception.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiInvalidCallException
    : DxgiException
{
    public DxgiInvalidCallException()
        : base(DxgiError.InvalidCall)
    {
    }

    public DxgiInvalidCallException(string? message)
        : base(DxgiError.InvalidCall, message)
    {
    }

    public DxgiInvalidCallException(Exception? innerException)
        : base(DxgiError.InvalidCall, innerException)
    {
    }

    public DxgiInvalidCallException(string? message, Exception? innerException)
        : base(DxgiError.InvalidCall, message, innerException)
    {
    }
}
