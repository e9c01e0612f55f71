/*
 * Exception for interop failures tagged InteropError.UnexpectedFailure; every constructor chains
 * to the two-argument one, so the message and the inner exception may each be null.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;
public sealed class UnexpectedFailureException
    : InteropException
{
    public UnexpectedFailureException()
        : this(null, null)
    {
    }

    public UnexpectedFailureException(string? message)
        : this(message, null)
    {
    }

    public UnexpectedFailureException(Exception? innerException)
        : this(null, innerException)
    {
    }

    public UnexpectedFailureException(string? message, Exception? innerException)
        : base(message, innerException, InteropError.UnexpectedFailure)
    {
    }
}
