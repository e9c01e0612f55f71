/*
 * Sealed exception tied to DxgiError.GraphicsVidpnSourceInUse. Its four constructors forward that
 * code to DxgiException, along with an optional message, an optional inner exception, or both.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiGraphicsVidpnSourceInUseException
    : DxgiException
{
    public DxgiGraphicsVidpnSourceInUseException()
        : base(DxgiError.GraphicsVidpnSourceInUse)
    {
    }

    public DxgiGraphicsVidpnSourceInUseException(string? message)
        : base(DxgiError.GraphicsVidpnSourceInUse, message)
    {
    }

    public DxgiGraphicsVidpnSourceInUseException(Exception? innerException)
        : base(DxgiError.GraphicsVidpnSourceInUse, innerException)
    {
    }

    public DxgiGraphicsVidpnSourceInUseException(string? message, Exception? innerException)
        : base(DxgiError.GraphicsVidpnSourceInUse, message, innerException)
    {
    }
}
