/*
 * DxgiException fixed to DxgiError.RemoteOutOfMemory by every constructor; the overloads only add
 * an optional message, an optional inner exception or both, each of which may be null.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiRemoteOutOfMemoryException
    : DxgiException
{
    public DxgiRemoteOutOfMemoryException()
        : base(DxgiError.RemoteOutOfMemory)
    {
    }

    public DxgiRemoteOutOfMemoryException(string? message)
        : base(DxgiError.RemoteOutOfMemory, message)
    {
    }

    public DxgiRemoteOutOfMemoryException(Exception? innerException)
        : base(DxgiError.RemoteOutOfMemory, innerException)
    {
    }

    public DxgiRemoteOutOfMemoryException(string? message, Exception? innerException)
        : base(DxgiError.RemoteOutOfMemory, message, innerException)
    {
    }
}
