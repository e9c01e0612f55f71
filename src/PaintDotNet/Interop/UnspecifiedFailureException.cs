/*
 * Exception for interop failures tagged InteropError.Fail; every constructor chains to the
 * two-argument one, so the message and the inner exception may each be null.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;
public sealed class UnspecifiedFailureException
    : InteropException
{
    public UnspecifiedFailureException()
        : this(null, null)
    {
    }

    public UnspecifiedFailureException(string? message)
        : this(message, null)
    {
    }

    public UnspecifiedFailureException(Exception? innerException)
        : this(null, innerException)
    {
    }

    public UnspecifiedFailureException(string? message, Exception? innerException)
        : base(message, innerException, InteropError.Fail)
    {
    }
}
