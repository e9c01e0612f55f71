/*
 * Provides an abstract base for DirectWrite errors that keeps the error code in Exception.HResult.
 */
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.DirectWrite;

public abstract class DirectWriteException
    : InteropException
{
    /// <summary>
    /// Casts HResult back to the enum, so the value passed to the constructor can be read again as
    /// a DirectWriteError.
    /// </summary>
    public DirectWriteError Error => (DirectWriteError)HResult;

    internal DirectWriteException(DirectWriteError error)
        : this(error, null, null)
    {
    }

    internal DirectWriteException(DirectWriteError error, string? message)
        : this(error, message, null)
    {
    }

    internal DirectWriteException(DirectWriteError error, Exception? innerException)
        : this(error, null, innerException)
    {
    }

    /// <summary>
    /// The other three constructors chain here. Error is passed as an int and becomes the HResult.
    /// </summary>
    internal DirectWriteException(DirectWriteError error, string? message, Exception? innerException)
        : base(message, innerException, (int)error)
    {
    }
}
