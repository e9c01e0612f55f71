/*
 * Exception for DxgiError.DriverInternalError: the constructors pass that fixed code to
 * DxgiException, which stores it as the HResult, and forward an optional message and inner
 * exception.
 */
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiDriverInternalErrorException
    : DxgiException
{
    public DxgiDriverInternalErrorException()
        : base(DxgiError.DriverInternalError)
    {
    }

    public DxgiDriverInternalErrorException(string? message)
        : base(DxgiError.DriverInternalError, message)
    {
    }

    public DxgiDriverInternalErrorException(Exception innerException)
        : base(DxgiError.DriverInternalError, innerException)
    {
    }

    public DxgiDriverInternalErrorException(string? message, Exception innerException)
        : base(DxgiError.DriverInternalError, message, innerException)
    {
    }
}
