/*
 * Exception type for Direct2D1Error.PrintJobClosed. All four public constructors forward that
 * fixed error value to Direct2D1Exception, adding an optional message and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class PrintJobClosedException
    : Direct2D1Exception
{
    public PrintJobClosedException()
        : base(Direct2D1Error.PrintJobClosed)
    {
    }

    public PrintJobClosedException(string message)
        : base(Direct2D1Error.PrintJobClosed, message)
    {
    }

    public PrintJobClosedException(Exception innerException)
        : base(Direct2D1Error.PrintJobClosed, innerException)
    {
    }

    public PrintJobClosedException(string message, Exception innerException)
        : base(Direct2D1Error.PrintJobClosed, message, innerException)
    {
    }

    /// <summary>
    /// Deserialization passes info and context straight to the base.
    /// </summary>
    protected PrintJobClosedException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
