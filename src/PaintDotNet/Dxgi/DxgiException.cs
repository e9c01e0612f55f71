/*
 * Abstract base for the DXGI exceptions: InteropException stores the DxgiError as the HResult, and
 * Error reads it back by casting. Each shorter constructor chains to the four-argument one,
 * passing null for any missing message or inner exception.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Dxgi;

internal abstract partial class DxgiException
    : InteropException
{
    public DxgiError Error => (DxgiError)HResult;

    internal DxgiException(DxgiError error)
        : this(error, null, null)
    { 
    }

    internal DxgiException(DxgiError error, string? message)
        : this(error, message, null)
    {
    }

    internal DxgiException(DxgiError error, Exception? innerException)
        : this(error, null, innerException)
    {
    }

    internal DxgiException(DxgiError error, string? message, Exception? innerException)
        : base(message, innerException, (int)error)
    {
    }
}
