/*
 * Exception for DxgiError.NotFound. Each constructor fixes that code in DxgiException, with an
 * optional message and an optional inner exception.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiNotFoundException
    : DxgiException
{
    public DxgiNotFoundException()
        : base(DxgiError.NotFound)
    {
    }

    public DxgiNotFoundException(string? message)
        : base(DxgiError.NotFound, message)
    {
    }

    public DxgiNotFoundException(Exception? innerException)
        : base(DxgiError.NotFound, innerException)
    {
    }

    public DxgiNotFoundException(string? message, Exception? innerException)
        : base(DxgiError.NotFound, message, innerException)
    {
    }
}
