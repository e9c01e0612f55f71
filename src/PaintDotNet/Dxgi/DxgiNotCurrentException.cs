/*
 * Exception bound to DxgiError.NotCurrent. Every constructor passes that code to DxgiException,
 * with optional message and inner exception arguments.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiNotCurrentException
    : DxgiException
{
    public DxgiNotCurrentException()
        : base(DxgiError.NotCurrent)
    {
    }

    public DxgiNotCurrentException(string? message)
        : base(DxgiError.NotCurrent, message)
    {
    }

    public DxgiNotCurrentException(Exception? innerException)
        : base(DxgiError.NotCurrent, innerException)
    {
    }

    public DxgiNotCurrentException(string? message, Exception? innerException)
        : base(DxgiError.NotCurrent, message, innerException)
    {
    }
}
