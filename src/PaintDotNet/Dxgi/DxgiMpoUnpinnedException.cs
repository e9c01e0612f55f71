/*
 * Sealed, internal exception for DxgiError.MpoUnpinned. Its four constructors hand that single
 * code to DxgiException and differ only in the message and inner exception passed along.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiMpoUnpinnedException
    : DxgiException
{
    public DxgiMpoUnpinnedException()
        : base(DxgiError.MpoUnpinned)
    {
    }

    public DxgiMpoUnpinnedException(string? message)
        : base(DxgiError.MpoUnpinned, message)
    {
    }

    public DxgiMpoUnpinnedException(Exception? innerException)
        : base(DxgiError.MpoUnpinned, innerException)
    {
    }

    public DxgiMpoUnpinnedException(string? message, Exception? innerException)
        : base(DxgiError.MpoUnpinned, message, innerException)
    {
    }
}
