/*
 * Exception type for Direct2D1Error.InvalidTarget. Every public constructor gives
 * Direct2D1Exception that same fixed error value, so catching by type picks out this case.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class InvalidTargetException
    : Direct2D1Exception
{
    public InvalidTargetException()
        : base(Direct2D1Error.InvalidTarget)
    {
    }

    public InvalidTargetException(string message)
        : base(Direct2D1Error.InvalidTarget, message)
    {
    }

    public InvalidTargetException(Exception innerException)
        : base(Direct2D1Error.InvalidTarget, innerException)
    {
    }

    public InvalidTargetException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidTarget, message, innerException)
    {
    }

    /// <summary>
    /// Passes serialized state to the base; no error value is named here.
    /// </summary>
    protected InvalidTargetException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
