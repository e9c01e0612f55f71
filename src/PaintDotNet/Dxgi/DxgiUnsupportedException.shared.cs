/*
 * Exception bound to DxgiError.Unsupported. Each of its four constructors passes that fixed code
 * to DxgiException and forwards an optional message, an optional inner exception, or both.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiUnsupportedException
    : DxgiException
{
    public DxgiUnsupportedException()
        : base(DxgiError.Unsupported)
    {
    }

    public DxgiUnsupportedException(string? message)
        : base(DxgiError.Unsupported, message)
    {
    }

    public DxgiUnsupportedException(Exception? innerException)
        : base(DxgiError.Unsupported, innerException)
    {
    }

    public DxgiUnsupportedException(string? message, Exception? innerException)
        : base(DxgiError.Unsupported, message, innerException)
    {
    }
}
