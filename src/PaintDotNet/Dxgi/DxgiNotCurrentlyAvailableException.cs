/*
 * Sealed exception for DxgiError.NotCurrentlyAvailable. All four constructors hand this code to
 * the DxgiException base, adding a message, an inner exception, both, or neither.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiNotCurrentlyAvailableException
    : DxgiException
{
    public DxgiNotCurrentlyAvailableException()
        : base(DxgiError.NotCurrentlyAvailable)
    {
    }

    public DxgiNotCurrentlyAvailableException(string? message)
        : base(DxgiError.NotCurrentlyAvailable, message)
    {
    }

    public DxgiNotCurrentlyAvailableException(Exception? innerException)
        : base(DxgiError.NotCurrentlyAvailable, innerException)
    {
    }

    public DxgiNotCurrentlyAvailableException(string? message, Exception? innerException)
        : base(DxgiError.NotCurrentlyAvailable, message, innerException)
    {
    }
}
