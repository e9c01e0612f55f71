/*
 * Exception type for Direct2D1Error.OutstandingBitmapReferences. Every public constructor passes
 * that fixed error value to Direct2D1Exception, varying only in whether a message or inner
 * exception is given.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class OutstandingBitmapReferencesException
    : Direct2D1Exception
{
    public OutstandingBitmapReferencesException()
        : base(Direct2D1Error.OutstandingBitmapReferences)
    {
    }

    public OutstandingBitmapReferencesException(string message)
        : base(Direct2D1Error.OutstandingBitmapReferences, message)
    {
    }

    public OutstandingBitmapReferencesException(Exception innerException)
        : base(Direct2D1Error.OutstandingBitmapReferences, innerException)
    {
    }

    public OutstandingBitmapReferencesException(string message, Exception innerException)
        : base(Direct2D1Error.OutstandingBitmapReferences, message, innerException)
    {
    }

    /// <summary>
    /// Deserialization constructor: the base receives info and context unchanged, and this level
    /// names no error value.
    /// </summary>
    protected OutstandingBitmapReferencesException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
