/*
 * Carries the OutstandingBitmapReferences error as a sealed Direct2D1Exception. Each of the four
 * constructors hands that fixed code to the base class, plus whichever message or inner exception
 * the caller supplies.
 */
using System;

namespace PaintDotNet.Direct2D1;

public sealed class OutstandingBitmapReferencesException : Direct2D1Exception
{
    public OutstandingBitmapReferencesException()
        : base(Direct2D1Error.OutstandingBitmapReferences)
    {
    }

    public OutstandingBitmapReferencesException(string? message)
        : base(Direct2D1Error.OutstandingBitmapReferences, message)
    {
    }

    public OutstandingBitmapReferencesException(Exception? innerException)
        : base(Direct2D1Error.OutstandingBitmapReferences, innerException)
    {
    }

    public OutstandingBitmapReferencesException(string? message, Exception? innerException)
        : base(Direct2D1Error.OutstandingBitmapReferences, message, innerException)
    {
    }
}
