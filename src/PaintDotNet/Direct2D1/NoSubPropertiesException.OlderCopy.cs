/*
 * Exception type for Direct2D1Error.NoSubProperties. Each public constructor forwards that fixed
 * error value, plus an optional message and inner exception, to Direct2D1Exception.
 */
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Direct2D1;

[Serializable]
public class NoSubPropertiesException
    : Direct2D1Exception
{
    public NoSubPropertiesException()
        : base(Direct2D1Error.NoSubProperties)
    {
    }

    public NoSubPropertiesException(string message)
        : base(Direct2D1Error.NoSubProperties, message)
    {
    }

    public NoSubPropertiesException(Exception innerException)
        : base(Direct2D1Error.NoSubProperties, innerException)
    {
    }

    public NoSubPropertiesException(string message, Exception innerException)
        : base(Direct2D1Error.NoSubProperties, message, innerException)
    {
    }

    /// <summary>
    /// Deserialization constructor that leaves all restoring to the base.
    /// </summary>
    protected NoSubPropertiesException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
