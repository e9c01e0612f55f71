/*
 * Exception tied to DxgiError.NameAlreadyExists. All four constructors give DxgiException this
 * fixed code, optionally with a message, an inner exception, or both.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiNameAlreadyExistsException
    : DxgiException
{
    public DxgiNameAlreadyExistsException()
        : base(DxgiError.NameAlreadyExists)
    {
    }

    public DxgiNameAlreadyExistsException(string? message)
        : base(DxgiError.NameAlreadyExists, message)
    {
    }

    public DxgiNameAlreadyExistsException(Exception? innerException)
        : base(DxgiError.NameAlreadyExists, innerException)
    {
    }

    public DxgiNameAlreadyExistsException(string? message, Exception? innerException)
        : base(DxgiError.NameAlreadyExists, message, innerException)
    {
    }
}
