/*
 * Exception that always carries DxgiError.RemoteClientDisconnected; the four constructors differ
 * only in whether a message and an inner exception are passed on to DxgiException, and either may
 * be null.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiRemoteClientDisconnectedException
    : DxgiException
{
    public DxgiRemoteClientDisconnectedException()
        : base(DxgiError.RemoteClientDisconnected)
    {
    }

    public DxgiRemoteClientDisconnectedException(string? message)
        : base(DxgiError.RemoteClientDisconnected, message)
    {
    }

    public DxgiRemoteClientDisconnectedException(Exception? innerException)
        : base(DxgiError.RemoteClientDisconnected, innerException)
    {
    }

    public DxgiRemoteClientDisconnectedException(string? message, Exception? innerException)
        : base(DxgiError.RemoteClientDisconnected, message, innerException)
    {
    }
}
