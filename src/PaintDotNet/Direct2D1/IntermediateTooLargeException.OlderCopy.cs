/*
 * Exception type for Direct2D1Error.IntermediateTooLarge. Each public overload passes that fixed
 * value to Direct2D1Exception, adding only an optional message and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class IntermediateTooLargeException
    : Direct2D1Exception
{
    public IntermediateTooLargeException()
        : base(Direct2D1Error.IntermediateTooLarge)
    {
    }

    public IntermediateTooLargeException(string message)
        : base(Direct2D1Error.IntermediateTooLarge, message)
    {
    }

    public IntermediateTooLargeException(Exception innerException)
        : base(Direct2D1Error.IntermediateTooLarge, innerException)
    {
    }

    public IntermediateTooLargeException(string message, Exception innerException)
        : base(Direct2D1Error.IntermediateTooLarge, message, innerException)
    {
    }

    /// <summary>
    /// Serialization constructor that passes info and context to the base without naming an error
    /// value.
    /// </summary>
    protected IntermediateTooLargeException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
