/*
 * Exception bound to DxgiError.WaitTimeout. All four constructors hand that fixed code to
 * DxgiException and forward an optional message, an optional inner exception, or both.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiWaitTimeoutException
    : DxgiException
{
    public DxgiWaitTimeoutException()
        : base(DxgiError.WaitTimeout)
    {
    }

    public DxgiWaitTimeoutException(string? message)
        : base(DxgiError.WaitTimeout, message)
    {
    }

    public DxgiWaitTimeoutException(Exception? innerException)
        : base(DxgiError.WaitTimeout, innerException)
    {
    }

    public DxgiWaitTimeoutException(string? message, Exception? innerException)
        : base(DxgiError.WaitTimeout, message, innerException)
    {
    }
}
