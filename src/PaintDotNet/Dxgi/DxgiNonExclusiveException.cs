/*
 * Exception for DxgiError.NonExclusive. The four constructors forward that fixed code to
 * DxgiException and differ only in the optional message and inner exception.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiNonExclusiveException
    : DxgiException
{
    public DxgiNonExclusiveException()
        : base(DxgiError.NonExclusive)
    {
    }

    public DxgiNonExclusiveException(string? message)
        : base(DxgiError.NonExclusive, message)
    {
    }

    public DxgiNonExclusiveException(Exception? innerException)
        : base(DxgiError.NonExclusive, innerException)
    {
    }

    public DxgiNonExclusiveException(string? message, Exception? innerException)
        : base(DxgiError.NonExclusive, message, innerException)
    {
    }
}
