/*
 * Exception type tied to Direct2D1Error.InvalidProperty. All four public constructors forward that
 * fixed error value to Direct2D1Exception, differing only in message and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class InvalidPropertyException
    : Direct2D1Exception
{
    public InvalidPropertyException()
        : base(Direct2D1Error.InvalidProperty)
    {
    }

    public InvalidPropertyException(string message)
        : base(Direct2D1Error.InvalidProperty, message)
    {
    }

    public InvalidPropertyException(Exception innerException)
        : base(Direct2D1Error.InvalidProperty, innerException)
    {
    }

    public InvalidPropertyException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidProperty, message, innerException)
    {
    }

    /// <summary>
    /// Deserialization path: info and context go straight to the base.
    /// </summary>
    protected InvalidPropertyException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
