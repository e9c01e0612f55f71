using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception that occurs as a result of an error in the Direct2D1 API.
/// </summary>
public abstract class Direct2D1Exception
    : InteropException
{
    /// <summary>
    /// The <see cref="Direct2D1Error" /> that immediately preceded this exception.
    /// </summary>
    public Direct2D1Error Error => (Direct2D1Error)this.HResult;

    // The error type is not public because no one should
    // be constructing these exceptions outside our interop boundary.

    internal Direct2D1Exception(Direct2D1Error error)
        : this(error, null, null)
    {
    }

    /// <summary>
    /// All constructors chain to the full one, so the error is always stored as the HResult that
    /// Error reads back.
    /// </summary>
    internal Direct2D1Exception(Direct2D1Error error, string? message)
        : this(error, message, null)
    {
    }

    internal Direct2D1Exception(Direct2D1Error error, Exception? innerException)
        : this(error, null, innerException)
    {
    }

    /// <summary>
    /// The error code is kept only as the base HResult; Error casts it back, so the two never
    /// disagree.
    /// </summary>
    internal Direct2D1Exception(Direct2D1Error error, string? message, Exception? innerException)
        : base(message, innerException, (int)error)
    {
    }
}
