/*
 * Exception whose error is DxgiError.SessionDisconnected in each of its four constructors, which
 * differ only in passing an optional, nullable message and inner exception to DxgiException.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiSessionDisconnectedException
    : DxgiException
{
    public DxgiSessionDisconnectedException()
        : base(DxgiError.SessionDisconnected)
    {
    }

    public DxgiSessionDisconnectedException(string? message)
        : base(DxgiError.SessionDisconnected, message)
    {
    }

    public DxgiSessionDisconnectedException(Exception? innerException)
        : base(DxgiError.SessionDisconnected, innerException)
    {
    }

    public DxgiSessionDisconnectedException(string? message, Exception? innerException)
        : base(DxgiError.SessionDisconnected, message, innerException)
    {
    }
}
