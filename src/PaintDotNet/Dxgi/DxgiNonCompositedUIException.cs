/*
 * Sealed exception for DxgiError.NonCompositedUI. Each constructor sends that code to the
 * DxgiException base, with or without a message and an inner exception.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiNonCompositedUIException
    : DxgiException
{
    public DxgiNonCompositedUIException()
        : base(DxgiError.NonCompositedUI)
    {
    }

    public DxgiNonCompositedUIException(string? message)
        : base(DxgiError.NonCompositedUI, message)
    {
    }

    public DxgiNonCompositedUIException(Exception? innerException)
        : base(DxgiError.NonCompositedUI, innerException)
    {
    }

    public DxgiNonCompositedUIException(string? message, Exception? innerException)
        : base(DxgiError.NonCompositedUI, message, innerException)
    {
    }
}
