using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop;

/// <summary>
/// The outcome of a native call made by a Try method: the HRESULT, plus what the native error-info
/// object carried (an extended error code and the managed exception it captured, if any). Failure is
/// reported through this value instead of being thrown; <see cref="ThrowIfError"/> turns it into an
/// exception where the caller wants one.
/// </summary>
public readonly struct InteropErrorInfo
{
    private readonly int hResult;
    private readonly long errorCode;
    private readonly Exception? exception;

    /// <summary>
    /// The HRESULT the native call returned.
    /// </summary>
    public int HResult => this.hResult;

    /// <summary>
    /// The extended error code that the native error-info object carried; 0 when there was none.
    /// </summary>
    public long ErrorCode => this.errorCode;

    /// <summary>
    /// The exception that the native error-info object carried, if any.
    /// </summary>
    public Exception? Exception => this.exception;

    /// <summary>
    /// A failing HRESULT is an error, and so is an error-info object with an exception even when the
    /// HRESULT reports success, since that object carries the failure.
    /// </summary>
    public bool IsError => (this.hResult < 0) || (this.exception is not null);

    public bool IsSuccess => !this.IsError;

    public InteropErrorInfo(int hResult, long errorCode, Exception? exception = null)
    {
        this.hResult = hResult;
        this.errorCode = errorCode;
        this.exception = exception;
    }

    /// <summary>
    /// Throws the carried exception (keeping its stack trace), or else the exception that the
    /// failing HRESULT maps to; does nothing on success.
    /// </summary>
    public void ThrowIfError()
    {
        if (this.exception is not null)
        {
            ExceptionDispatchInfo.Throw(this.exception);
        }

        if (this.hResult < 0)
        {
            throw Marshal.GetExceptionForHR(this.hResult)!;
        }
    }

    /// <summary>
    /// Callers that only ask whether a Try call worked test the value as a bool: true on success.
    /// </summary>
    public static implicit operator bool(InteropErrorInfo errorInfo) => errorInfo.IsSuccess;

    /// <summary>
    /// A bare HRESULT (0 for S_OK, 1 for S_FALSE), with no error-info object.
    /// </summary>
    public static explicit operator InteropErrorInfo(int hResult) => new(hResult, 0);

    public override string ToString() =>
        this.IsError ? $"0x{this.hResult:X8} ({this.exception?.Message ?? "error"})" : $"0x{this.hResult:X8}";
}
